using UnityEngine;
using LitJson;

public class ExportRemoteParametersJson : MonoBehaviour {

	public UnityEngine.UI.InputField texto;

	// Use this for initialization
	void Start () {
		// Shows the default RemoteParameters values as JSON in an input field so they can be
		// copied.
		RemoteParameters parameters = new RemoteParameters ();
		texto.text =  JsonMapper.ToJson (parameters);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
