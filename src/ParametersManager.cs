/*
 * Loads the game parameters from the local file on Awake, then downloads a JSON copy in a
 * coroutine. If the download succeeds, the copy replaces the shared RemoteParameters and is saved,
 * so the local file holds the newest values. If it fails, only a log line is written.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;


public class ParametersManager : MonoBehaviour
{
    private string url = "https://assets.example/downloadable/tapdragons/dat.dat";

    private void Awake()
    {

        Load();
    }

    public void Load()
    {
        RemoteParameters.LoadParameters();
        RetrieveRemoteData();
    }

    public void RetrieveRemoteData()
    {
        StartCoroutine(RetrieveData());
    }

    IEnumerator RetrieveData()
    {
        WWW www = new WWW(url);
        yield return www;

        // A null or empty error counts as success; anything else leaves the values loaded from the
        // file in place.
        if (www.error == string.Empty || www.error == null)
        {
            RemoteParameters.SetData(JsonMapper.ToObject<RemoteParameters>(www.text));
        }
        else
        {
            Debug.Log("Cannot download remote parameters");
        }
    }
}
