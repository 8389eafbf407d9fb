/*
 * Singleton that maps 0–1 volume settings onto the decibel values of an AudioMixer's exposed
 * master, music and effects parameters. At Start it sets the master to full and applies the saved
 * music and sound volumes.
 */
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;

public class AudioController : MonoBehaviour
{
    public static AudioController instance;

    public AudioMixer MasterAudioMixer;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("AudioController.Awake: Only one instance of this class.");
        }
    }

    [HideInInspector]
    public float maxVolDB;
    [HideInInspector]
    public float minVolDB = -80f;

    public void Start()
    {
        SetMaster(1);
        SetMusic(GameManager._instance.state.musicVolume);
        SetAudio(GameManager._instance.state.soundVolume);
    }

    public void SetMaster(float masterVolume)
    {
        // Lerp clamps the input to 0..1: 0 gives -80 dB, 1 gives maxVolDB, and 0.5 with maxVolDB 0
        // gives -40 dB.
        MasterAudioMixer.SetFloat("masterVolume", Mathf.Lerp(minVolDB, maxVolDB, masterVolume));
    }

    public void SetMusic(float musicVolume)
    {
        MasterAudioMixer.SetFloat("musicVolume", Mathf.Lerp(minVolDB, maxVolDB, musicVolume));
    }

    public void SetAudio(float fxVolume)
    {
        MasterAudioMixer.SetFloat("fxVolume", Mathf.Lerp(minVolDB, maxVolDB, fxVolume));
    }

}
