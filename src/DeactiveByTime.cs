/*
 * Turns its GameObject off once secondsToDeactivate have passed since the last Activate call.
 * Start runs only once, so re-enabling the object any other way keeps the old time and it switches
 * off again on the next frame.
 */
using UnityEngine;

public class DeactiveByTime : MonoBehaviour {

    public float secondsToDeactivate;
    float lastActivate;

	// Use this for initialization
	void Start ()
    {
        Activate();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (secondsToDeactivate + lastActivate < Time.time)
            Deactivate();
	}

    public void Deactivate()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the countdown before enabling, because Update does not run while the object is
    /// inactive.
    /// </summary>
    public void Activate()
    {
        lastActivate = Time.time;
        this.gameObject.SetActive(true);
    }
}
