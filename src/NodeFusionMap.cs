/*
 * One node of the fusion map, whose look depends on status: 0 locked, 1 grey, 2 colour. Assigning
 * status redraws the node through checkStatus. It also writes the value into the game state's
 * FusionMapNodeStatusByHeroKey under HeroKeyToColor, and Start reloads that saved value. Purchase
 * events only move a node forward: buying HeroKeyToGrey takes a locked node to grey, and buying
 * HeroKeyToColor takes any lower state to colour. Clicking opens fusion info while the node is
 * grey and detailed info while it is coloured.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class NodeFusionMap : MonoBehaviour
{
    public Sprite LockedSprite;
    public Sprite FaceColorSprite;
    public Sprite FaceGreySprite;
    public Image FaceImage;
    public Image FrameImage;
    public Image Edge;
    public string HeroKeyToGrey;
    public string HeroKeyToColor;
    public Color LockedColor = new Color(0.2f, 0.2f, 0.2f, 1.0f);
    public Color UnlockedColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color EdgeUnlockedColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Backing field. Values other than 0, 1 and 2 change no visuals but are still saved by
    /// checkStatus.
    /// </summary>
    private int _status = 0;
    public int status
    {
        get
        {
            return _status;
        }
        set
        {
            _status = value;
            checkStatus();
        }
    }
    void Start()
    {
        // Only an already saved status is applied. Without one, the node keeps its current images
        // until status is assigned.
        if (GameManager._instance.state.FusionMapNodeStatusByHeroKey.ContainsKey(HeroKeyToColor))
            status = GameManager._instance.state.FusionMapNodeStatusByHeroKey[HeroKeyToColor];
    }
    public void instance_BuyNewHero_Event(string HeroKey)
    {
        // Status never goes down here, so a later grey-key purchase cannot undo colour.
        if (HeroKey == HeroKeyToGrey && status == 0)
        {
            status = 1;
        }
        if (HeroKey == HeroKeyToColor)
        {
            if (status == 1 || status == 0)
            {
                status = 2;
            }
        }
    }
    public void SetGrey()
    {
        FaceImage.sprite = FaceGreySprite;
        FrameImage.color = LockedColor;
    }
    public void SetColor()
    {
        FaceImage.sprite = FaceColorSprite;
        FrameImage.color = UnlockedColor;
        if (Edge != null)
            Edge.color = EdgeUnlockedColor;
    }
    public void SetLocked()
    {
        FaceImage.sprite = LockedSprite;
        FrameImage.color = LockedColor;
        if (Edge != null)
            Edge.color = LockedColor;
    }
    public void checkStatus()
    {
        // Falls back to fixed child paths when the images are not assigned: the face is the first
        // child of child 0, and the frame is child 1.
        if (FaceImage == null)
            FaceImage = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        if (FrameImage == null) FrameImage = transform.GetChild(1).GetComponent<Image>();

        switch (_status)
        {
            case 0:
                SetLocked();
                break;
            case 1:
                SetGrey();
                break;
            case 2:
                SetColor();
                break;
            default:
                break;
        }

        if (GameManager._instance.state.FusionMapNodeStatusByHeroKey.ContainsKey(HeroKeyToColor))
            GameManager._instance.state.FusionMapNodeStatusByHeroKey[HeroKeyToColor] = _status;
        else
            GameManager._instance.state.FusionMapNodeStatusByHeroKey.Add(HeroKeyToColor, _status);
    }

    public void ClickOnHero()
    {
        switch (status)
        {
            case 0:

                break;
            case 1:
                // Grey nodes open info only when the hero has a fusion guide entry. First throws
                // if no hero panel has the matching key.
                if (HeroManager.instance.FusionGuide.ContainsKey(HeroKeyToColor))
                    GameManager._instance.UIcontroller.HFDI.LoadAndShowInfo(HeroManager.instance.HeroesByKey[HeroKeyToColor], HeroPanelManager.instance.heroPanels.First(p => p.KeyHeroIDPanel == HeroKeyToColor));
                break;
            case 2:
                GameManager._instance.UIcontroller.HDIP.LoadAndShowDetailInfo(HeroKeyToColor);
                break;
            default:
                Debug.LogError("El status de "+HeroKeyToColor+" es incorrecto: "+ status);
                break;
        }
    }

}
