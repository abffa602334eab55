/*
 * Runs the boot sequence before the main scene. It prepares and plays the intro video while an
 * overlay image fades in, waits for the player's end-of-clip event, and fades the video and
 * overlay out together. It then shows a popup that fades in, holds and fades out, and fades a
 * full-screen image to black. Only after GameResourceManager reports that loading is complete does
 * it load nextSceneName asynchronously. Awake puts every visual into its start state, BootFlow
 * drives the steps in order, and all fades share one alpha-lerp pattern whose clock follows
 * useUnscaledTime.
 */
using System.Collections;
using ResumePlease;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

public class BootVideoController : MonoBehaviour
{
    [Header("Video")] [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private RawImage videoRawImage;

    [Header("Scene")] [SerializeField] private string nextSceneName = "Game";

    [Header("Overlay Image")] [SerializeField]
    private Image image;

    [SerializeField] private float imageFadeInDuration = 1f;
    [SerializeField] private float imageFadeOutDuration = 1f;

    [Header("Popup")] [SerializeField] private GameObject popupObject;
    [SerializeField] private float popupFadeInDuration = 1f;
    [SerializeField] private float popupHoldDuration = 5f;
    [SerializeField] private float popupFadeOutDuration = 1f;

    [Header("Scene Fade")] [SerializeField]
    private Image fadeImage; // full-screen black image

    [SerializeField] private float fadeOutDuration = 1f;
    /// <summary>
    /// When true, fades and waits advance with unscaled time, so they keep running even if
    /// Time.timeScale is 0.
    /// </summary>
    [SerializeField] private bool useUnscaledTime = true;

    /// <summary>
    /// Set by the loopPointReached handler; BootFlow polls it each frame to know the clip has
    /// ended.
    /// </summary>
    private bool _videoFinished;
    /// <summary>
    /// Handle of the overlay fade-in, kept so it can be stopped before the fade-out writes the same
    /// alpha.
    /// </summary>
    private Coroutine _overlayFadeCoroutine;
    private CanvasGroup _popupCanvasGroup;

    private void Awake()
    {
        if (videoPlayer != null)
        {
            // Playback starts only from BootFlow after Prepare, and without looping the
            // end-of-clip event marks the single end of the intro.
            videoPlayer.playOnAwake = false;
            videoPlayer.isLooping = false;
            videoPlayer.loopPointReached += OnVideoFinished;
        }

        if (videoRawImage != null)
        {
            // Neither the video nor the overlay catches UI clicks; the video starts opaque and the
            // overlay starts transparent so it can fade in.
            videoRawImage.raycastTarget = false;
            Color c = videoRawImage.color;
            c.a = 1f;
            videoRawImage.color = c;
            videoRawImage.gameObject.SetActive(true);
        }

        if (image != null)
        {
            image.raycastTarget = false;
            Color c = image.color;
            c.a = 0f;
            image.color = c;
            image.gameObject.SetActive(true);
        }

        if (fadeImage != null)
        {
            Color c = fadeImage.color;
            c.a = 0f;
            fadeImage.color = c;
        }

        if (popupObject != null)
        {
            // A CanvasGroup is added when missing so the whole popup, children included, can be
            // faded through one alpha value.
            _popupCanvasGroup = popupObject.GetComponent<CanvasGroup>();
            if (_popupCanvasGroup == null)
            {
                _popupCanvasGroup = popupObject.AddComponent<CanvasGroup>();
            }

            _popupCanvasGroup.alpha = 0f;
            _popupCanvasGroup.blocksRaycasts = false;
            _popupCanvasGroup.interactable = false;
            popupObject.SetActive(false);
        }

        _videoFinished = false;
    }

    private void Start()
    {
        StartCoroutine(BootFlow());
    }

    private IEnumerator BootFlow()
    {
        // Without a video player the flow stops here, so the fade to black and the scene load
        // never happen.
        if (videoPlayer == null)
        {
            Debug.LogError("BootVideoController: VideoPlayer is not assigned.");
            yield break;
        }

        videoPlayer.Prepare();
        // Play is called only once isPrepared turns true, checked once per frame.
        while (!videoPlayer.isPrepared)
        {
            yield return null;
        }

        videoPlayer.Play();

        if (image != null)
        {
            if (_overlayFadeCoroutine != null)
            {
                StopCoroutine(_overlayFadeCoroutine);
                _overlayFadeCoroutine = null;
            }
            // The overlay fade-in starts from its current alpha and runs alongside the video
            // rather than blocking the flow.
            _overlayFadeCoroutine = StartCoroutine(FadeImageAlpha(image, image.color.a, 1f, imageFadeInDuration));
        }

        while (!_videoFinished)
        {
            yield return null;
        }

        // The popup is shown only after this fade-out, so the video and popup never appear at the
        // same time.
        yield return StartCoroutine(FadeVideoAndOverlay());

        ShowPopupLayerOnly();

        if (popupObject != null && _popupCanvasGroup != null)
        {
            popupObject.SetActive(true);
            _popupCanvasGroup.alpha = 0f;
            _popupCanvasGroup.blocksRaycasts = false;
            _popupCanvasGroup.interactable = false;

            // One frame passes with the popup active at alpha 0 before its fade-in begins.
            yield return null;

            yield return StartCoroutine(
                FadeCanvasGroup(_popupCanvasGroup, 0f, 1f, popupFadeInDuration)
            );

            yield return StartCoroutine(Wait(popupHoldDuration));

            yield return StartCoroutine(
                FadeCanvasGroup(_popupCanvasGroup, 1f, 0f, popupFadeOutDuration)
            );

            popupObject.SetActive(false);
        }

        yield return StartCoroutine(FadeToBlack());

        // The scene load waits on the resource manager even after the screen is black; until
        // loading completes, the black frame stays up.
        while (!GameResourceManager.Instance.isLoadComplete)
        {
            yield return null;
        }

        AsyncOperation op = SceneManager.LoadSceneAsync(nextSceneName);
        while (!op.isDone)
        {
            yield return null;
        }
    }

    private void OnVideoFinished(VideoPlayer source)
    {
        _videoFinished = true;
    }

    private IEnumerator FadeVideoAndOverlay()
    {
        // Stopping the fade-in first keeps it from raising the overlay alpha while the fade-out
        // lowers it in the same frames.
        if (_overlayFadeCoroutine != null)
        {
            StopCoroutine(_overlayFadeCoroutine);
            _overlayFadeCoroutine = null;
        }

        if (videoPlayer != null)
        {
            videoPlayer.Stop();
        }

        Coroutine videoFadeCo = null;
        Coroutine imageFadeCo = null;

        if (videoRawImage != null)
        {
            videoFadeCo = StartCoroutine(FadeRawImageAlpha(videoRawImage, videoRawImage.color.a, 0f, imageFadeOutDuration));
        }

        if (image != null)
        {
            imageFadeCo = StartCoroutine(FadeImageAlpha(image, image.color.a, 0f, imageFadeOutDuration));
        }

        // Both fades were started before either is awaited, so they run in parallel and this step
        // lasts about imageFadeOutDuration.
        if (videoFadeCo != null)
        {
            yield return videoFadeCo;
        }

        if (imageFadeCo != null)
        {
            yield return imageFadeCo;
        }

        // The objects are deactivated only after the fades reach zero, so no frame shows them
        // snapping off.
        HideVideoAndOverlayCompletely();
    }

    private void HideVideoAndOverlayCompletely()
    {
        if (videoRawImage != null)
        {
            Color c = videoRawImage.color;
            c.a = 0f;
            videoRawImage.color = c;
            videoRawImage.gameObject.SetActive(false);
        }

        if (image != null)
        {
            Color c = image.color;
            c.a = 0f;
            image.color = c;
            image.gameObject.SetActive(false);
        }
    }

    private void ShowPopupLayerOnly()
    {
        HideVideoAndOverlayCompletely();

        if (popupObject != null && _popupCanvasGroup != null)
        {
            popupObject.SetActive(true);
            _popupCanvasGroup.alpha = 0f;
            _popupCanvasGroup.blocksRaycasts = false;
            _popupCanvasGroup.interactable = false;
        }
    }

    private IEnumerator FadeToBlack()
    {
        if (fadeImage == null) yield break;

        yield return StartCoroutine(
            FadeImageAlpha(fadeImage, fadeImage.color.a, 1f, fadeOutDuration)
        );
    }

    private IEnumerator FadeImageAlpha(Image targetImage, float from, float to, float duration)
    {
        if (targetImage == null) yield break;

        Color c = targetImage.color;
        c.a = from;
        targetImage.color = c;

        // Durations at or below 0.0001 seconds jump straight to the target alpha instead of
        // dividing by a near-zero duration.
        if (duration <= 0.0001f)
        {
            c.a = to;
            targetImage.color = c;
            yield break;
        }

        float t = 0f;

        while (t < duration)
        {
            t += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            // Example: a duration of 1 with frames of 0.25 s gives alpha at 25%, 50%, 75% and 100%
            // of the way from from to to; Clamp01 keeps a last long frame from overshooting.
            float normalized = Mathf.Clamp01(t / duration);

            // The colour is read again each frame, so only alpha is changed and other channels set
            // meanwhile are kept.
            c = targetImage.color;
            c.a = Mathf.Lerp(from, to, normalized);
            targetImage.color = c;

            yield return null;
        }

        c = targetImage.color;
        c.a = to;
        targetImage.color = c;
    }

    private IEnumerator FadeRawImageAlpha(RawImage rawImage, float from, float to, float duration)
    {
        if (rawImage == null) yield break;

        Color c = rawImage.color;
        c.a = from;
        rawImage.color = c;

        // Same snap-and-lerp steps as FadeImageAlpha, applied to the RawImage that shows the
        // video.
        if (duration <= 0.0001f)
        {
            c.a = to;
            rawImage.color = c;
            yield break;
        }

        float t = 0f;
        while (t < duration)
        {
            t += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            float normalized = Mathf.Clamp01(t / duration);

            c = rawImage.color;
            c.a = Mathf.Lerp(from, to, normalized);
            rawImage.color = c;

            yield return null;
        }

        c = rawImage.color;
        c.a = to;
        rawImage.color = c;
    }

    private IEnumerator FadeCanvasGroup(CanvasGroup canvasGroup, float from, float to, float duration)
    {
        if (canvasGroup == null) yield break;

        canvasGroup.alpha = from;

        // A CanvasGroup alpha multiplies every child graphic, so this one value fades the whole
        // popup with the same timing rules as the image fades.
        if (duration <= 0.0001f)
        {
            canvasGroup.alpha = to;
            yield break;
        }

        float t = 0f;

        while (t < duration)
        {
            t += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            float normalized = Mathf.Clamp01(t / duration);

            canvasGroup.alpha = Mathf.Lerp(from, to, normalized);
            yield return null;
        }

        canvasGroup.alpha = to;
    }

    private IEnumerator Wait(float duration)
    {
        // A zero or negative hold skips waiting; otherwise at least one frame passes, counted on
        // the same clock as the fades.
        if (duration <= 0f) yield break;

        float t = 0f;
        while (t < duration)
        {
            t += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            yield return null;
        }
    }

    private void OnDestroy()
    {
        // Stops the overlay fade and unsubscribes from the player's event so no callback reaches
        // this destroyed component.
        if (_overlayFadeCoroutine != null)
        {
            StopCoroutine(_overlayFadeCoroutine);
            _overlayFadeCoroutine = null;
        }

        if (videoPlayer != null)
        {
            videoPlayer.loopPointReached -= OnVideoFinished;
        }
    }
}
