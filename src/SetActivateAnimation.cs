using UnityEngine;

/// <summary>
/// Public calls that show or hide this component's GameObject.
/// </summary>
public class SetActivateAnimation : MonoBehaviour {

	public void Activate()
	{
		this.gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		this.gameObject.SetActive(false);
	}
}
