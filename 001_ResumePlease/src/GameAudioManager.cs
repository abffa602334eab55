/*
 * Defines the serializable audio settings stored in a ScriptableObject loaded from Resources, plus
 * the global audio manager that plays them. Sound effects go through one shared source as
 * one-shots, throttled by time per clip or per tag. One looping effect, background music and
 * weather ambience each use their own source. Music and weather changes run as coroutines that
 * fade, wait for clip data and play, and a per-source map keeps one active coroutine each. Volume
 * sliders are converted to mixer decibels and saved to PlayerPrefs; DoAwake loads the config and
 * mixer before anything else uses them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ResumePlease.Audio;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Audio;
using GardeRen.Core.Singletons;
using BrabeLio;

[Serializable]
public class WeatherSFXSetting
{
    public WeatherSFXEnum tag;
    public AudioClip clip;
}

[Serializable]
public class BGMSetting
{
    public BGMTagEnum tag;
    public AudioClip clip;
}

[Serializable]
public abstract class AudioSetting
{
    /// <summary>
    /// Lookup key for GetAudioSetting; lookups return the first entry with a matching tag, so a
    /// duplicate tag shadows later entries.
    /// </summary>
    public AudioTagEnum tag;
}

[Serializable]
public class ButtonAudioSetting : AudioSetting
{
    /// <summary>
    /// Only buttonClick is read by PlaySoundEffect(AudioTagEnum).
    /// </summary>
    public GameSoundEffectAudioClip buttonClick;
    public GameSoundEffectAudioClip buttonHover;
    public GameSoundEffectAudioClip buttonDisable;
}

[Serializable]
public class CustomAudioSetting : AudioSetting
{
    public GameSoundEffectAudioClip clip;
    /// <summary>
    /// When true, minInterval replaces the global min_interval as this tag's throttle window.
    /// </summary>
    public bool customMinInterval;
    public float minInterval = 0.5f;
}

[Serializable]
public class GameSoundEffectAudioClip
{
    public AudioClip clip;

    /// <summary>
    /// Routes through the manager's per-clip throttle, so repeats of the same clip within
    /// min_interval are dropped.
    /// </summary>
    public void Play()
    {
        SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(clip);
    }
}

[CreateAssetMenu(fileName = "GameAudioSetting", menuName = "GardeRen/GameAudioSettingSo")]
public class GameAudioSettingSo : SerializedScriptableObject
{
    public List<BGMTagEnum> interviewBGMTagEnums = new List<BGMTagEnum> { BGMTagEnum.Interview };
    /// <summary>
    /// Fade lengths in seconds for every FadeOut and FadeIn; zero makes a fade instant.
    /// </summary>
    public float fadeOutDuration = 1f;
    public float fadeInDuration = 1f;
    /// <summary>
    /// Default throttle window in seconds, used per clip and for custom tags without their own
    /// interval.
    /// </summary>
    public float min_interval = 0.5f;
    public List<BGMSetting> bgmSettings = new List<BGMSetting>();
    public List<WeatherSFXSetting> weatherSFXSettings = new List<WeatherSFXSetting>();
    /// <summary>
    /// SerializeReference keeps each entry's concrete ButtonAudioSetting or CustomAudioSetting
    /// type, which the manager's type checks depend on.
    /// </summary>
    [SerializeReference]
    public List<AudioSetting> audioSettings = new List<AudioSetting>();
}

/// <summary>
/// Global singleton that owns four audio sources: one-shot effects, a single looping effect,
/// background music and weather ambience.
/// </summary>
public class GameAudioManager : SingletonGlobalBehaviour<GameAudioManager>
{
    public AudioSource sfxSource;
    public AudioSource longSfxSource;
    public AudioSource bgmSource;
    public AudioSource weatherSFXSource;

    [SerializeField] private AudioMixer audioMixer;

    /// <summary>
    /// Assigned in DoAwake; every property that reads settings assumes it is set by then.
    /// </summary>
    private GameAudioSettingSo _settingSo;
    public GameAudioSettingSo Config =>_settingSo;

    private List<AudioSetting> _audioSettings => _settingSo.audioSettings;

    /// <summary>
    /// Time.time of each clip's last accepted play, used by the clip overload of PlaySoundEffect.
    /// </summary>
    private Dictionary<AudioClip, float> _lastPlayTimeByClip = new Dictionary<AudioClip, float>();

    /// <summary>
    /// Time.time of each tag's last play, used by the tag overload.
    /// </summary>
    private Dictionary<AudioTagEnum, float> _lastPlayTimeByTag = new Dictionary<AudioTagEnum, float>();

    /// <summary>
    /// Holds at most one tracked coroutine per source; starting a new one stops the old one, and
    /// finished coroutines set their entry to null.
    /// </summary>
    private readonly Dictionary<AudioSource, Coroutine> _switchCoroutineMap = new Dictionary<AudioSource, Coroutine>();

    //音量键
    private const string MusicVolumeParam = "MusicVolume";
    private const string SFXVolumeParam = "SFXVo";
    private const string WeatherVolumeParam = "EnvVolume";

    private ResumePlease.Audio.AudioPreloader _audioPreloader;

    //音量保存键
    private const string MusicPref = "MusicVolumePref";
    private const string SFXPref = "SFXVoPref";
    private const string WeatherPref = "WeatherVolumePref";

    private float _fadeOutDuration => _settingSo.fadeOutDuration;
    private float _fadeInDuration => _settingSo.fadeInDuration;

    private float min_interval => _settingSo.min_interval;

    /// <summary>
    /// Saved slider values, expected in the 0 to 1 range, defaulting to 1 when nothing is stored.
    /// </summary>
    public float musicValue => PlayerPrefs.GetFloat(MusicPref, 1f);
    public float sfxValue => PlayerPrefs.GetFloat(SFXPref, 1f);
    public float weatherValue => PlayerPrefs.GetFloat(WeatherPref, 1f);

    protected override void DoAwake()
    {
        base.DoAwake();

        //加载配置
        _settingSo = Resources.Load<GameAudioSettingSo>("GameAudioSetting");

        //加载音频混响器
        audioMixer = Resources.Load<AudioMixer>("AudioAssets/Main");

        //初始化设置
        InitAudio();

        // The preloader is added at runtime and given the whole config.
        _audioPreloader = gameObject.AddComponent<AudioPreloader>();
        _audioPreloader.StartLoad(_settingSo);
    }

    /// <summary>
    /// 初始化AudioManger
    /// </summary>
    private void InitAudio()
    {
        // Reapplies saved volumes to the mixer at startup; each setter also writes the value back
        // to PlayerPrefs unchanged.
        SetMusicVolume(musicValue);
        SetSFXVolume(sfxValue);
        SetWeatherVolume(weatherValue);
    }

    /// <summary>
    /// 音乐的音量调节
    /// </summary>
    public void SetMusicVolume(float value)
    {
        // Converts the linear slider value to decibels: 1 gives 0 dB and 0.5 about -6 dB. A value
        // of 0 is clamped to 0.0001, giving -80 dB instead of negative infinity. The unclamped
        // value is what gets saved.
        float dB = Mathf.Log10(Mathf.Clamp(value, 0.0001f, 1f)) * 20f;
        audioMixer.SetFloat(MusicVolumeParam, dB);
        PlayerPrefs.SetFloat(MusicPref, value);
    }

    public void SetSFXVolume(float value)
    {
        // Sound effects are capped at 0.9, so the loudest setting is about -0.9 dB rather than 0.
        float dB = Mathf.Log10(Mathf.Clamp(value, 0.0001f, 0.9f)) * 20f;
        audioMixer.SetFloat(SFXVolumeParam, dB);
        PlayerPrefs.SetFloat(SFXPref, value);
    }

    public void SetWeatherVolume(float value)
    {
        float dB = Mathf.Log10(Mathf.Clamp(value, 0.0001f, 0.9f)) * 20f;
        audioMixer.SetFloat(WeatherVolumeParam, dB);
        PlayerPrefs.SetFloat(WeatherPref, value);
    }

    public AudioSetting GetAudioSetting(AudioTagEnum tag)
    {
        // Linear search that returns the first setting with the tag, or null after a warning.
        AudioSetting setting = _audioSettings.Find(item => item.tag == tag);
        if (setting == null)
        {
            Debug.LogWarning("未找到对应的音效tag：" + tag);
        }
        return setting;
    }

    public T GetAudioSetting<T>(AudioTagEnum tag) where T : AudioSetting
    {
        AudioSetting setting = _audioSettings.Find(item => item.tag == tag);
        if (setting == null)
        {
            Debug.LogWarning("未找到对应的音效tag：" + tag);
            return null;
        }

        // Returns null rather than throwing when the tag is missing or the stored setting is a
        // different subclass.
        if (!(setting is T))
        {
            Debug.LogWarning("类型不匹配：" + tag);
            return null;
        }

        return setting as T;
    }

    /// <summary>
    /// 播放指定的音效片段
    /// </summary>
    /// <param name="clip"></param>
    public void PlaySoundEffect(AudioClip clip)
    {
        if (clip == null) return;

        // Drops the request if this clip played less than min_interval seconds ago. With 0.5 s,
        // plays at 1.0 and 1.3 give one sound, and a third play at 1.6 is heard.
        if (_lastPlayTimeByClip.TryGetValue(clip, out var lastTime) &&
            Time.time - lastTime < min_interval)
        {
            return;
        }

        // The timestamp only moves when the clip actually plays, so repeated rejected calls do not
        // keep postponing it.
        _lastPlayTimeByClip[clip] = Time.time;
        sfxSource.PlayOneShot(clip);
    }

    public void PlayLongSoundEffect(AudioTagEnum tagEnum)
    {
        // Only one looping effect may run at a time; StopLongSoundEffect must be called before
        // another starts.
        if (longSfxSource.isPlaying)
        {
            throw new Exception("已经有一个持续的音效在播放了，不能同时播放多个持续的音效");
        }

        CustomAudioSetting audioSetting = GetAudioSetting<CustomAudioSetting>(tagEnum);
        // The tag must map to a CustomAudioSetting, whose clip is looped on the dedicated source.
        longSfxSource.clip = audioSetting.clip.clip;
        longSfxSource.loop = true;
        longSfxSource.Play();
    }

    public void StopLongSoundEffect()
    {
        longSfxSource.Stop();
        longSfxSource.clip = null;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlaySoundEffect(AudioTagEnum tagEnum)
    {
        AudioSetting audioSetting = GetAudioSetting(tagEnum);

        AudioClip clip = null;

        // Custom settings are throttled per tag. The setting's own minInterval is used when
        // customMinInterval is set, and the global min_interval otherwise. A tag that has never
        // played always plays.
        if (audioSetting is CustomAudioSetting customAudioSetting)
        {
            if (_lastPlayTimeByTag.TryGetValue(tagEnum, out var lastTime))
            {
                if (customAudioSetting.customMinInterval)
                {
                    if (Time.time - lastTime < customAudioSetting.minInterval)
                        return;
                }
                else
                {
                    if (Time.time - lastTime < min_interval)
                        return;
                }
            }

            clip = customAudioSetting.clip.clip;
            _lastPlayTimeByTag[tagEnum] = Time.time;
        }
        else if (audioSetting is ButtonAudioSetting buttonAudioSetting)
        {
            // Button settings play their click clip with no interval check, though their play time
            // is still recorded below.
            clip = buttonAudioSetting.buttonClick.clip;
        }
        else
        {
            // A tag with no setting also ends up here, after GetAudioSetting's warning.
            throw new Exception("AudioSetting 类型不匹配");
        }

        _lastPlayTimeByTag[tagEnum] = Time.time;
        sfxSource.PlayOneShot(clip);
    }

    public AudioClip GetAudioClip(AudioTagEnum tagEnum)
    {
        return GetAudioSetting<CustomAudioSetting>(tagEnum).clip.clip;
    }

    public void SwitchWeatherSFX(WeatherSFXEnum tagEnum, bool withFade = true)
    {
        // None clears the weather source, with a fade if requested, instead of looking up a clip.
        if (tagEnum == WeatherSFXEnum.None)
        {
            SwitchAudio(weatherSFXSource, null, withFade);
            return;
        }

        WeatherSFXSetting setting = _settingSo.weatherSFXSettings.Find(item => item.tag == tagEnum);
        if (setting == null)
        {
            Debug.LogWarning("未找到对应的天气音效tag：" + tagEnum);
            // An unknown tag leaves the current weather sound playing.
            return;
        }

        SwitchAudio(weatherSFXSource, setting.clip, withFade);
    }

    public void StopWeatherSFX(bool withFade = true)
    {
        SwitchAudio(weatherSFXSource, null, withFade);
    }

    public void PauseBgm(bool withFade = true)
    {
        if (bgmSource == null) return;
        // Stops any switch, pause or resume running on the BGM source first, so only one coroutine
        // drives its volume.
        StopManagedAudioCoroutine(bgmSource);
        _switchCoroutineMap[bgmSource] = StartCoroutine(PauseBgmWithFade(bgmSource, withFade));
    }

    public void ResumeBgm(bool withFade = true)
    {
        if (bgmSource == null) return;
        StopManagedAudioCoroutine(bgmSource);
        _switchCoroutineMap[bgmSource] = StartCoroutine(ResumeBgmWithFade(bgmSource, withFade));
    }

    public void SwitchBgm(BGMTagEnum tagEnum, bool withFade = true)
    {
        if (tagEnum == BGMTagEnum.None)
        {
            SwitchAudio(bgmSource, null, withFade);
            Debug.Log("切换BGM到None");
            return;
        }

        // Resuming first unpauses a paused BGM source. If the tag is found, SwitchAudio stops that
        // resume coroutine and starts the switch in its place; if not, the resume keeps running.
        ResumeBgm();
        BGMSetting setting = _settingSo.bgmSettings.Find(item => item.tag == tagEnum);
        if (setting == null)
        {
            Debug.LogWarning("未找到对应的BGM tag：" + tagEnum);
            return;
        }

        Debug.Log("切换BGM到：" + tagEnum);
        SwitchAudio(bgmSource, setting.clip, withFade);
    }

    private void SwitchAudio(AudioSource source, AudioClip targetClip, bool withFade = true)
    {
        if (source == null) return;

        StopManagedAudioCoroutine(source);
        // StartCoroutine runs up to the first yield before returning, so a switch that needs no
        // waiting has already finished when its coroutine is stored here.
        var coroutine = StartCoroutine(SwitchAudioWithFade(source, targetClip, withFade));
        _switchCoroutineMap[source] = coroutine;
    }

    private void StopManagedAudioCoroutine(AudioSource source)
    {
        if (source == null) return;

        if (_switchCoroutineMap.TryGetValue(source, out var existingCoroutine) && existingCoroutine != null)
        {
            // A stopped coroutine leaves the source at whatever volume it had reached. The next
            // FadeOut starts from that volume, while FadeIn always starts from 0.
            StopCoroutine(existingCoroutine);
            _switchCoroutineMap[source] = null;
        }
    }

    private IEnumerator SwitchAudioWithFade(AudioSource source, AudioClip targetClip, bool withFade)
    {
        if (source == null) yield break;

        //关闭音源
        if (targetClip == null)
        {
            // Fades only when something is audible. Volume is reset to 1 after stopping, so a
            // later unfaded play is not silent.
            if (withFade && source.isPlaying)
            {
                yield return FadeOut(source, _fadeOutDuration);
            }

            source.Stop();
            source.clip = null;
            source.volume = 1f;
            _switchCoroutineMap[source] = null;
            yield break;
        }

        //防止重复播放同一音频的操作
        if (source.clip == targetClip && source.isPlaying)
        {
            // Only a playing source is skipped; a paused source holding the same clip continues
            // below and restarts from the beginning.
            _switchCoroutineMap[source] = null;
            yield break;
        }

        //不带过渡的切换
        if (!withFade)
        {
            source.Stop();
            source.clip = targetClip;
            source.volume = 1f;
            // Play is deferred until the clip's audio data has finished loading.
            yield return StartCoroutine(WaitForClipReady(targetClip));
            source.Play();
            _switchCoroutineMap[source] = null;
            yield break;
        }

        //带过渡的切换
        if (source.isPlaying)
        {
            yield return FadeOut(source, _fadeOutDuration);
        }

        source.clip = targetClip;
        // Starts silent so FadeIn can ramp from 0 to 1 once playback begins.
        source.volume = 0f;
        yield return StartCoroutine(WaitForClipReady(targetClip));
        source.Play();
        yield return FadeIn(source, _fadeInDuration);
        _switchCoroutineMap[source] = null;
    }

    private IEnumerator WaitForClipReady(AudioClip clip)
    {
        if (clip == null) yield break;

        // Starts loading only for an unloaded clip, then polls once per frame while it is loading;
        // a loaded or failed state ends the wait.
        if (clip.loadState == AudioDataLoadState.Unloaded)
        {
            clip.LoadAudioData();
        }

        while (clip.loadState == AudioDataLoadState.Loading)
        {
            yield return null;
        }
    }

    private IEnumerator PauseBgmWithFade(AudioSource source, bool withFade)
    {
        if (source == null) yield break;
        // A stopped or already paused source has nothing to pause, so only its map entry is
        // cleared.
        if (!source.isPlaying)
        {
            _switchCoroutineMap[source] = null;
            yield break;
        }

        if (!withFade)
        {
            source.Pause();
            _switchCoroutineMap[source] = null;
            yield break;
        }

        yield return FadeOut(source, _fadeOutDuration);
        source.Pause();
        // Volume goes back to 1 after pausing; ResumeBgmWithFade sets it to 0 again before a faded
        // resume.
        source.volume = 1f;
        _switchCoroutineMap[source] = null;
    }

    private IEnumerator ResumeBgmWithFade(AudioSource source, bool withFade)
    {
        if (source == null || source.clip == null)
        {
            if (source != null)
            {
                _switchCoroutineMap[source] = null;
            }
            yield break;
        }

        // A source that is still playing, for example after an interrupted fade, is only faded in
        // when below full volume; otherwise resuming changes nothing.
        if (source.isPlaying)
        {
            if (withFade && source.volume < 1f)
            {
                yield return FadeIn(source, _fadeInDuration);
            }

            _switchCoroutineMap[source] = null;
            yield break;
        }

        source.UnPause();
        if (!withFade)
        {
            source.volume = 1f;
            _switchCoroutineMap[source] = null;
            yield break;
        }

        source.volume = 0f;
        yield return FadeIn(source, _fadeInDuration);
        _switchCoroutineMap[source] = null;
    }

    private IEnumerator FadeOut(AudioSource audioSource, float duration)
    {
        // Lerps from the current volume to 0 over duration seconds of frame time. On the last
        // frame timer/duration can pass 1, which Lerp clamps, and the final assignment pins the
        // volume to exactly 0. A duration of 1 at 60 fps takes about 60 frames.
        float startVolume = audioSource.volume;
        float timer = 0;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            audioSource.volume = Mathf.Lerp(startVolume, 0f, timer / duration);
            yield return null;
        }

        audioSource.volume = 0f;
    }

    private IEnumerator FadeIn(AudioSource audioSource, float duration)
    {
        // Always ramps from 0 to full volume, whatever the source's current volume; a zero
        // duration sets full volume at once.
        float targetVolume = 1f;
        float timer = 0;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            audioSource.volume = Mathf.Lerp(0f, targetVolume, timer / duration);
            yield return null;
        }

        audioSource.volume = targetVolume;
    }
}
