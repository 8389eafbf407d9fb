/*
 * Drives menu buttons that each slide their own panel in and out, with the shared LastButton
 * holding the button whose panel is open. The shared CanPress flag blocks presses while a slide
 * tween runs. It starts false and turns true when the closing slide started in Awake completes.
 * Escape closes whichever panel is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuButton : MonoBehaviour {

	public static MenuButton LastButton;
	public static bool CanPress = false;
	public RectTransform panel;
	public Image HighlightedThing;
	public Image NormalThing;
	private Image buttonImage;
	public Sprite HightLightnedSpriteButton;
	public Sprite NormalSpriteButton;
    public AudioSource openSound;
    public AudioSource closeSound;

	Tween tw = null;

	public void Awake () {
		buttonImage = GetComponent<Image>();
		DeactivatePanel (true);
	}

	public void Update() {
		if( Input.GetKeyDown(KeyCode.Escape) && panel.gameObject.activeSelf) {
			GameManager.escKeyManaged = true;
			DeactivatePanel();
		}
	}

	public void Pressed() {
		if (!CanPress) {
			return;
		}

		// Pressing the open panel's button again closes it. Pressing another button closes the
		// open one first, then opens this one.
		if (LastButton == this) {
			LastButton.DeactivatePanel(false);
			return;
		}

		if( LastButton != null && LastButton != this ) {
			LastButton.DeactivatePanel(false);
			ActivatePanel();
			return;
		}

		ActivatePanel();
	}


	public void ActivatePanel() {
		LastButton = this;
		CanPress = false;

		panel.gameObject.SetActive(true);
		buttonImage.sprite = HightLightnedSpriteButton;
		HighlightedThing.gameObject.SetActive(true);
		NormalThing.gameObject.SetActive(false);
        openSound.Play();

		// Killing the running slide stops an opening tween and a closing tween from moving the
		// panel at once. The new tween's callback turns presses back on.
		if (tw != null) {
			tw.Kill();
		}
		tw = panel.DOAnchorPos( Vector2.zero, 0.2f).OnComplete( Callback_ActivatePanel );
	}

	public void DeactivatePanel(bool firstLoad = false) {
		buttonImage.sprite = NormalSpriteButton;
		HighlightedThing.gameObject.SetActive(false);
		NormalThing.gameObject.SetActive(true);
        closeSound.Play();

		// Awake passes true, so only a real close clears LastButton.
		if (!firstLoad) {
            LastButton = null;
				
		}

		if (tw != null) {
			tw.Kill();
		}
		// Slides the panel 666.86 units down. The panel is hidden only once the slide completes.
		tw = panel.DOAnchorPos(Vector2.up * (-666.86f), 0.2f).OnComplete( Callback_DeactivatePanel );
	}

	public void Callback_ActivatePanel() {
		tw = null;
		CanPress = true;
	}

	public void Callback_DeactivatePanel() {
		tw = null;
		CanPress = true;
		panel.gameObject.SetActive(false);
	}

}
