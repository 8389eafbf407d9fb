/*
 * Confirmation panel for sharing stats on Facebook. It toggles its own GameObject, hides itself
 * before sharing, and closes on Escape after flagging the key as handled.
 */
using UnityEngine;

public class ShareFBConfirmationPanel : MonoBehaviour {

	public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Share()
    {
        Hide();
        FBManager._instance.ShareStats();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameManager.escKeyManaged = true;
            Hide();
        }
    }
}
