/*
 * Holds a sound type (effects or music), a GameManager reference and a volume modifier from 0 to 1
 * set in the Inspector. Its volume-change handler branches on the type and iterates over the audio
 * sources.
 */
using UnityEngine;

public class SoundVolumeController : MonoBehaviour
{
    public enum SoundType
    {
        FX, Music
    }

    public SoundType Type;
    public GameManager gManager;
    AudioSource[] sources;

    [Range(0.0f, 1.0f)]
    public float volumeModifier = 1.0f;
    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {
      
    }

    void gManager_VolumeChanged()
    {
        if (Type == SoundType.FX)
        {
            foreach (AudioSource source in sources)
            {
            }
        }
        else if (Type == SoundType.Music)
        {
            foreach (AudioSource source in sources)
            {
            }
        }
    }
}
