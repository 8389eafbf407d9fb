/*
 * Checks a typed e-mail address. A match tints the field green, starts registration on GameManager
 * and hides the panel. A miss tints the field orange and keeps the panel open.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackEmail : MonoBehaviour {
    public InputField input;

    public void OnSubmitEmail()
    {
        if (IsValid(input.text))
        {
            ColorBlock c = input.colors;
            c.normalColor = new Color(0.5f, 1f, 0.25f);
            c.highlightedColor = new Color(0.5f, 1f, 0.25f);
            input.colors = c;

            // Runs on GameManager, so the coroutine is not tied to this panel, which is
            // deactivated right after.
            GameManager._instance.StartCoroutine(GameManager._instance.RegisterEmail(input.text));

            HidePanel();
        }
        else
        {
            ColorBlock c = input.colors;
            c.normalColor = new Color(1f, 0.5f, 0.25f);
            c.highlightedColor = new Color(1f, 0.5f, 0.25f);
            input.colors = c;
        }
    }

    /// <summary>
    /// Accepts word characters, dots and hyphens before @, then dotted domain labels ending in 2 to
    /// 4 letters, or a bracketed numeric address.
    /// </summary>
    bool IsValid(string strIn)
    {
        // Return true if strIn is in valid e-mail format.
        return System.Text.RegularExpressions.Regex.IsMatch(strIn,
               @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }

    public void HidePanel()
    {
        this.gameObject.SetActive(false);
    }
}
