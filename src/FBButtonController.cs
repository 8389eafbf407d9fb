/*
 * Keeps a Facebook login/logout button's label in step with the login state. Start subscribes to
 * the manager's FBLoginOrOut event and sets the text once. The click handler toggles the session
 * and then refreshes the label again one second later through a coroutine. The text comes from
 * LanguageManager by key.
 */
using System.Collections;
using UnityEngine;
using SmartLocalization;


public class FBButtonController: MonoBehaviour {
    public UnityEngine.UI.Text ButtonText;
    public string LogInKey;
    public string LogOutKey;

    void Start () {
        FBManager._instance.FBLoginOrOut += UpdateTextAndImage;

        UpdateTextAndImage();
	}
	
    public void LogInOrOut()
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            FBManager._instance.LogOut();
        }
        else
        {            
            FBManager._instance.Login();
        }
        StartCoroutine(UpdateInFewSeconds(1));
    }

    public IEnumerator UpdateInFewSeconds(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        UpdateTextAndImage();
    }

    public void UpdateTextAndImage()
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            ButtonText.text = LanguageManager.Instance.GetTextValue(LogOutKey);
        }
        else
        {
            ButtonText.text = LanguageManager.Instance.GetTextValue(LogInKey);
        }
    }

}
