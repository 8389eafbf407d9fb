/*
 * Shows the localized "nextReward" label followed by the time left until the next local midnight,
 * refreshed every frame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using SmartLocalization;

public class NextRewardCountDownText : MonoBehaviour {

    Text text;

  
    DateTime next;

    void Start() {
        text = GetComponent<Text>();
        // Counts down to the next local midnight; Update moves next on once midnight passes.
        next = DateTime.Now.Date.AddDays(1);
        text.text = LanguageManager.Instance.GetTextValue("nextReward") + ": " + (next - DateTime.Now).Hours + ":" + (next - DateTime.Now).Minutes + ":" + (next - DateTime.Now).Seconds;
    }


    void Update() {
        
        if (DateTime.Now >= next)
            next = DateTime.Now.Date.AddDays(1);
        // The parts are not zero-padded, so 5 h 3 min 9 s shows as 5:3:9. Each part is taken from
        // its own read of DateTime.Now.
        text.text = LanguageManager.Instance.GetTextValue("nextReward") + ": " + (next - DateTime.Now).Hours + ":" + (next - DateTime.Now).Minutes + ":" + (next - DateTime.Now).Seconds;
    }

}
