/*
 * Plays the AudioSource's assigned clip once on each click of the Button on the same object.
 * RequireComponent ensures the AudioSource, but the Button must already be there when Start runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class ButtonSoundWhenPressed : MonoBehaviour
{

    AudioSource aSource;
    Button target_button;
    // Use this for initialization
    void Start()
    {
        target_button = GetComponent<Button>();
        aSource = GetComponent<AudioSource>();
        target_button.onClick.AddListener(() => {
            OnClickAnimation();
        });
    }
    public void OnClickAnimation()
    {
        aSource.PlayOneShot(aSource.clip);
    }
}
