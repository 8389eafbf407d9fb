/*
 * Lets only one AudioSource carrying this component play at a time. Each frame, a playing source
 * stops itself if another registered source is still playing; otherwise it registers itself in the
 * shared static actualPlaying.
 */
using UnityEngine;

public class PlayOnlyOne : MonoBehaviour
{
    public static AudioSource actualPlaying = null;
    private AudioSource aS;

    public static bool isPlaying
    {
        get
        {
            return actualPlaying != null && actualPlaying.isPlaying;
        }      
    }

    private void Awake()
    {
        aS = this.GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (aS.isPlaying)
        {
            if (actualPlaying != null && actualPlaying.isPlaying && actualPlaying != aS) //in case the sounds can be played at the same time
            {
                aS.Stop();
            }
            else
            {
                actualPlaying = aS;
            }
        }
    }
}
