/*
 * Shows countdown text for a boss rush and starts the rush when handed "Go!"; an empty string
 * hides the object instead.
 */
using UnityEngine;
using UnityEngine.UI;




public class BossRushAnimation : MonoBehaviour {
    public Text text;
	void Start () {
	
	}
	

	void Update () {
    }


    /// <summary>
    /// Only the exact string "Go!" triggers the start, and it is still displayed first.
    /// </summary>
    public void SetText(string s)
    {
        if (s != "")
        {
            text.text = s;

            if (s=="Go!")
            {
                GameManager._instance.StartBossRushImmediately();
            }
          
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public void StartAnimation()
    {
        this.gameObject.SetActive(true);
    }
}
