/*
 * Keeps the list of power-up notices on screen and the container that holds them. AddMessage
 * instantiates a notice under the container and records it. Each notice calls RemoveMessage when
 * its fade-out ends, which drops it from the list and destroys it. On each frame the container
 * height follows the list count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PowerUpActivatedMessageManager : MonoBehaviour {
    public static PowerUpActivatedMessageManager instance;

    public PowerUpActivatedInfo _prefab;

    public Sprite default_Icon;

    private List<PowerUpActivatedInfo> actualActivatedInfo;

    public RectTransform _myTransform;

	// Use this for initialization
	void Awake () {
        // Set in Awake; the notices reach the manager through this static field.
        instance = this;
        actualActivatedInfo = new List<PowerUpActivatedInfo>();
    }

    void Update()
    {
        // 32 units per notice, so three notices make the container 96 high.
        _myTransform.sizeDelta = new Vector2(_myTransform.sizeDelta.x, actualActivatedInfo.Count * 32);
    }

    public PowerUpActivatedInfo AddMessage(string message, float Time, Sprite PWIcon = null, Sprite FirstIcon = null, bool ShowTime = true)
    {
        PowerUpActivatedInfo go = Instantiate(_prefab);

        go.GetComponent<RectTransform>().SetParent(_myTransform);

        // Scale and position are reset after reparenting, so the notice sits at the container
        // origin at unit scale.
        go.GetComponent<RectTransform>().localScale = Vector3.one;
        go.GetComponent<RectTransform>().localPosition = Vector3.zero;
        go.gameObject.transform.localPosition = Vector3.zero;

        go.gameObject.SetActive(true);

        go.MessageText.text = message;
        go.TimeActive = Time;

        go._showSprite = false;
        go._showTime = ShowTime;

        actualActivatedInfo.Add(go);

        // Missing icons fall back to default_Icon, so both images always get a sprite.
        if (PWIcon == null)
        {
            go.PWImage.sprite = default_Icon;
        }
        else
        {
            go.PWImage.sprite = PWIcon;
        }
        if (FirstIcon == null)
        {
            go.FirstImage.sprite = default_Icon;
        }
        else
        {
            go.FirstImage.sprite = FirstIcon;
        }

        go._showSprite = true;

        return go;
    }

    public void RemoveMessage(PowerUpActivatedInfo m)
    {
        // Taking it out of the list lets the next Update shrink the container.
        actualActivatedInfo.Remove(m);
        Destroy(m.gameObject);
    }
}
