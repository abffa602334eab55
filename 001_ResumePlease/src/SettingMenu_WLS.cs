/*
 * Sets three volume sliders from the audio manager's stored values, then sends each later change
 * on a slider to the matching volume setter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SettingMenu_WLS : MonoBehaviour
{
    /// <summary>
    /// NonSerialized keeps this field out of the inspector and out of saved scene data.
    /// </summary>
    [System.NonSerialized]
    [Header("Audio")]
    public AudioMixer audioMixer;
    public Slider musicSlider;
    public Slider sfxSlider;
    public Slider weatherSlider;
    
    void Start()
    {
        musicSlider.value = GameAudioManager.Instance.musicValue;
        sfxSlider.value = GameAudioManager.Instance.sfxValue;
        weatherSlider.value = GameAudioManager.Instance.weatherValue;

        // The listeners are added after the values are set, so the initial assignment does not
        // call the setters.
        musicSlider.onValueChanged.AddListener(v => GameAudioManager.Instance.SetMusicVolume(v));
        sfxSlider.onValueChanged.AddListener(v => GameAudioManager.Instance.SetSFXVolume(v));
        weatherSlider.onValueChanged.AddListener(v => GameAudioManager.Instance.SetWeatherVolume(v));
    }
}
