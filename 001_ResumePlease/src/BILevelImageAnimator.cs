/*
 * Shows an animated overlay whose frames follow the GameManager's BI level: levels 0 and 1 hide
 * it, level 2 cycles level2Sprites, and level 3 cycles level3Sprites and enables
 * level3ActiveObject. Start applies the current level and subscribes to changes, and each change
 * restarts the one sprite-cycling coroutine kept in animationCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using ResumePlease;
using UnityEngine;
using UnityEngine.UI;

public class BILevelImageAnimator : MonoBehaviour
{
    [Header("Speeds")] public float level12StepSeconds = 0.06f;
    public float level3StepSeconds = 0.12f;

    public Image targetImage;

    [Header("Manual BI Level")]
    [Range(0, 3)]
    [Header("Level 2 Sprites")] public List<Sprite> level2Sprites;

    [Header("Level 3 Sprites")] public List<Sprite> level3Sprites;

    [Header("Level 3 Toggle")] public GameObject level3ActiveObject;

    private Coroutine animationCoroutine;

    private void Start()
    {
        if (targetImage == null)
        {
            targetImage = GetComponent<Image>();
        }

        GameManager.Instance.onBILevelChange += OnBILevelChanged;
        StartAnimation(GameManager.Instance.BILevel);
    }

    private void OnDestroy()
    {
        GameManager.Instance.onBILevelChange -= OnBILevelChanged;
    }

    private void OnBILevelChanged(int newLevel)
    {
        StartAnimation(newLevel);
    }

    private void StartAnimation(int level)
    {
        // Only one cycling coroutine may run; without stopping the old one, two loops would
        // alternate sprites from both lists.
        if (animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
        }

        if (level3ActiveObject != null)
        {
            level3ActiveObject.SetActive(level == 3);
        }

        if (level == 0 || level == 1)
        {
            targetImage.sprite = null;
            SetAlpha(0);
            return;
        }

        SetAlpha(1);

        switch (level)
        {
            case 2:
                // The step time is clamped to at least 0.01 seconds, so a zero or negative
                // inspector value still waits between frames; levels 2 and 3 have separate speeds.
                animationCoroutine =
                    StartCoroutine(LoopSpritesWithStep(level2Sprites, Mathf.Max(0.01f, level12StepSeconds)));
                break;
            case 3:
                animationCoroutine =
                    StartCoroutine(LoopSpritesWithStep(level3Sprites, Mathf.Max(0.01f, level3StepSeconds)));
                break;
            default:
                // Any other level still gets alpha 1 and stops the previous loop, so the image
                // shows whatever sprite it last had.
                Debug.LogWarning($"Unsupported BI Level: {level}");
                break;
        }
    }

    private void SetAlpha(float alpha)
    {
        if (targetImage != null)
        {
            Color color = targetImage.color;
            color.a = alpha;
            targetImage.color = color;
        }
    }

    private IEnumerator LoopSpritesWithStep(List<Sprite> sprites, float stepSeconds)
    {
        if (sprites == null || sprites.Count == 0)
        {
            yield break;
        }

        int index = 0;
        while (true)
        {
            targetImage.sprite = sprites[index];
            yield return new WaitForSeconds(stepSeconds);
            // With three sprites the index runs 0, 1, 2, 0 and so on.
            index = (index + 1) % sprites.Count;
        }
    }
}
