/*
 * Toggles a sliding UI panel through the "Show" bool on its Animator and swaps this button's
 * highlight images and sprite to match. Static fields shared by every button track the last opened
 * panel and last pressed button. Opening a new panel closes the previous one and un-highlights its
 * button, and Escape closes the open panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonsForPanel : MonoBehaviour {

    public GameObject panel;
    private Animator panel_animator;
    public RectTransform panelTransform;

    /// <summary>
    /// Cached by the lastPanelActivated setter, so other buttons can close that panel without
    /// looking up its Animator.
    /// </summary>
    public static Animator LastPanelActivated_Animator ;

    private static GameObject _LastPanelActivated = null;
    public static GameObject lastPanelActivated
    {
        get
        {
            return _LastPanelActivated;
        }
        set
        {
            _LastPanelActivated = value;
            LastPanelActivated_Animator = _LastPanelActivated.GetComponent<Animator>();
        }
    }

    public static ButtonsForPanel lastButtonPressed;

    public Image HighlightedThing; //Imagen que cambia de color cuando está visible el panel
    public Image NormalThing;

    public Sprite HightLightnedSpriteButton; 
    public Sprite NormalSpriteButton;

    private Image thisImage;

    public AudioSource openSound;
    public AudioSource closeSound;


    public void Start() {
        thisImage = this.GetComponent<Image>();
        HighlightedThing.gameObject.SetActive(false);
        NormalThing.gameObject.SetActive(true);
        thisImage.sprite = NormalSpriteButton;

        panel_animator = panel.GetComponent<Animator>();

        
    }

    /// <summary>
    /// Static, so the half-second debounce spans all buttons: after a press at 10.2 s, a press at
    /// 10.6 s on any button is ignored and one at 10.8 s is accepted.
    /// </summary>
    private static float LastTimePressed = 0;

    public void Update()
    {
        // Every button instance runs this, so each resets its own highlight. The close only
        // happens when this button's own panel is showing, and it then sets
        // GameManager.escKeyManaged.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HighlightedThing.gameObject.SetActive(false);
            NormalThing.gameObject.SetActive(true);
            thisImage.sprite = NormalSpriteButton;

            if (lastPanelActivated != null )
                if ( panel_animator.GetBool("Show"))
                {
                    LastPanelActivated_Animator.SetBool("Show", false);
                    closeSound.Play();
                    GameManager.escKeyManaged = true;
                }
               

        }

    }

    public void ClosePanel()
    {
        panel_animator.SetBool("Show", false);
        closeSound.Play();
    }


    public void Pressed()
    {
       

        if (Time.time < LastTimePressed + 0.5f)
            return;

        LastTimePressed = Time.time;

       

        // Closes a different panel that is still active before this one toggles, so only one panel
        // shows at a time.
        if (lastPanelActivated != null && (lastPanelActivated != panel) && lastPanelActivated.activeSelf)
        {
            HighlightedThing.gameObject.SetActive(false);
            NormalThing.gameObject.SetActive(true);
            thisImage.sprite = NormalSpriteButton;

            LastPanelActivated_Animator.SetBool("Show", false);
            closeSound.Play();
        }

        if (lastButtonPressed != null)
            if ( lastPanelActivated != this)
            {
                lastButtonPressed.HighlightedThing.gameObject.SetActive(false);
                lastButtonPressed.NormalThing.gameObject.SetActive(true);
                lastButtonPressed.thisImage.sprite = lastButtonPressed.NormalSpriteButton;
            }

        

        // An inactive panel is activated first, because its Animator does not run on an inactive
        // object and the show transition would not play.
        if (!panel_animator.gameObject.activeSelf)
        {
            panel_animator.gameObject.SetActive(true);
        }

        bool show = !panel_animator.GetBool("Show");

        panel_animator.SetBool("Show", show); //invierte el estado del panel


        if (show ) //Y al hacer esto se activa el sonido correcto
        {
            openSound.Play();
        }
        else
        {
            closeSound.Play();
        }
        
        


        // Only opening records this button and panel; closing leaves the previous references in
        // place.
        if (show)
        {
            lastButtonPressed = this;
            lastPanelActivated = panel;
        }

        HighlightedThing.gameObject.SetActive(show);
        NormalThing.gameObject.SetActive(!show);
        thisImage.sprite = show ? HightLightnedSpriteButton : NormalSpriteButton;


    }

}
