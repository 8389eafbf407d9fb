using UnityEngine;

/// <summary>
/// Base of the Tutorial* components. Each subclass's Awake hides it when completed or else calls
/// Suscribe to wait for its trigger; Show asks TutorialManager for a turn and lowers the master
/// volume to SoundVolumeWhenActive; Hide restores it, and Hide(true) or Finish completes it.
/// </summary>
public class BaseTutorial : MonoBehaviour
{
    /// <summary>
    /// Which tutorial this component is; set per component in the editor.
    /// </summary>
    public TutorialManager.Tutorial tutorial;

    /// <summary>
    /// Master volume, 0..1, while this tutorial is on screen.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float SoundVolumeWhenActive = 0.3f;

    /// <summary>
    /// Registers this tutorial with the manager, so it can be reached by its enum value.
    /// </summary>
    public virtual void Suscribe()
    {
        if (TutorialManager.instance != null)
            TutorialManager.instance.Register(this);
    }

    /// <summary>
    /// The base keeps no handlers; it stays registered, since a shown tutorial may unsubscribe
    /// while it is still on screen.
    /// </summary>
    public virtual void Unsuscribe()
    {
    }

    public virtual void Show()
    {
        if (TutorialManager.instance == null || !TutorialManager.instance.Show(tutorial))
            return;
        AudioController.instance.SetMaster(SoundVolumeWhenActive);
    }

    /// <summary>
    /// Restores the volume and ends this tutorial's turn; with onFinish it is also completed.
    /// </summary>
    public virtual void Hide(bool onFinish = false)
    {
        if (AudioController.instance != null)
            AudioController.instance.SetMaster(1f);
        if (onFinish)
            Finish();
        else if (TutorialManager.instance != null)
            TutorialManager.instance.Release(tutorial);
    }

    /// <summary>
    /// Steps are drawn by the subclasses, which report them to the manager themselves.
    /// </summary>
    public virtual void GoToStep(int step)
    {
    }

    /// <summary>
    /// Marks this tutorial completed with the save and ends its turn.
    /// </summary>
    public virtual void Finish()
    {
        TutorialManager.TutorialStepCompleted(tutorial, "Final", true);
    }
}
