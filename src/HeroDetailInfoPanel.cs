/*
 * Fills a hero detail panel with one hero's portrait, name, level, damage, description, up to
 * seven ability slots and an optional two-hero fusion section, then shows or hides the panel.
 * Start binds most UI fields by scanning the panel's direct children for fixed names, and fields
 * it does not bind must be set in the Inspector. LoadAndShowDetailInfo calls loadHeroDetailInfo,
 * which reads hero data from HeroManager.instance and localized strings from
 * LanguageManager.Instance, and only then activates the object. While the panel is active, Update
 * closes it on Escape and records the press in GameManager.escKeyManaged.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System.Linq;

public class HeroDetailInfoPanel : MonoBehaviour
{
    public HeroePanelAutoSize HPAS = null;
    public Image ImageHero = null;
    public Text NameHero = null;
    public Text LevelHero = null;
    /// <summary>
    /// DMGHero is not bound by Start, so it needs an Inspector assignment before loadHeroDetailInfo
    /// writes to it.
    /// </summary>
    public Text DMGHero = null;
    public Text DescriptionHero = null;
    /// <summary>
    /// Ability slots 1 to 7 pair HabilityImageN with HabilityTextN, and slot N shows the hero's
    /// ability at list index N-1.
    /// </summary>
    public Image HabilityImage1 = null;
    public Image HabilityImage2 = null;
    public Image HabilityImage3 = null;
    public Image HabilityImage4 = null;
    public Image HabilityImage5 = null;
    public Image HabilityImage6 = null;
    public Image HabilityImage7 = null;
    public Text HabilityText1 = null;
    public Text HabilityText2 = null;
    public Text HabilityText3 = null;
    public Text HabilityText4 = null;
    public Text HabilityText5 = null;
    public Text HabilityText6 = null;
    public Text HabilityText7 = null;
    /// <summary>
    /// These four fields make up the fusion section. Start never binds them, so they come from the
    /// Inspector, and loadHeroDetailInfo shows or hides all four together.
    /// </summary>
    public Image HabilityLegacyImage = null;
    public Text HabilityLegacyText = null;
    /// <summary>
    /// These show the faces of the first and second hero keys listed in the fusion guide for the
    /// displayed hero.
    /// </summary>
    public Image HabilityLegacyHero1Image = null;
    public Image HabilityLegacyHero2Image = null;

 
    // Use this for initialization
    public void Start()
    {
        // Only direct children are checked, and each child matches at most one name. A field whose
        // name has no matching child keeps its Inspector value. A matching child that lacks the
        // component sets the field to null.
        for(int i = 0; i < transform.childCount; i++)
        {
            // Names are compared exactly, so renaming a child in the scene or prefab stops its
            // field from being bound here.
            if (transform.GetChild(i).name == "ImageHero")
            {
                ImageHero = transform.GetChild(i).GetComponent<Image>();
            }else if(transform.GetChild(i).name == "LevelHero")
            {
                LevelHero = transform.GetChild(i).GetComponent<Text>();
            }else if(transform.GetChild(i).name == "DescriptionHero")
            {
                DescriptionHero = transform.GetChild(i).GetComponent<Text>();
            }else if(transform.GetChild(i).name == "NameHero")
            {
                NameHero = transform.GetChild(i).GetComponent<Text>();
            }else if (transform.GetChild(i).name == "HabilityImage1")
            {
                HabilityImage1 = transform.GetChild(i).GetComponent<Image>();
            }
            else if (transform.GetChild(i).name == "HabilityImage2")
            {
                HabilityImage2 = transform.GetChild(i).GetComponent<Image>();
            }
            else if (transform.GetChild(i).name == "HabilityImage3")
            {
                HabilityImage3 = transform.GetChild(i).GetComponent<Image>();
            }
            else if (transform.GetChild(i).name == "HabilityImage4")
            {
                HabilityImage4 = transform.GetChild(i).GetComponent<Image>();
            }
            else if (transform.GetChild(i).name == "HabilityImage5")
            {
                HabilityImage5 = transform.GetChild(i).GetComponent<Image>();
            }
            else if (transform.GetChild(i).name == "HabilityImage6")
            {
                HabilityImage6 = transform.GetChild(i).GetComponent<Image>();
            }
            else if (transform.GetChild(i).name == "HabilityImage7")
            {
                HabilityImage7 = transform.GetChild(i).GetComponent<Image>();
            }
            else if (transform.GetChild(i).name == "HabilityText1")
            {
                HabilityText1 = transform.GetChild(i).GetComponent<Text>();
            }
            else if (transform.GetChild(i).name == "HabilityText2")
            {
                HabilityText2 = transform.GetChild(i).GetComponent<Text>();
            }
            else if (transform.GetChild(i).name == "HabilityText3")
            {
                HabilityText3 = transform.GetChild(i).GetComponent<Text>();
            }
            else if (transform.GetChild(i).name == "HabilityText4")
            {
                HabilityText4 = transform.GetChild(i).GetComponent<Text>();
            }
            else if (transform.GetChild(i).name == "HabilityText5")
            {
                HabilityText5 = transform.GetChild(i).GetComponent<Text>();
            }
            else if (transform.GetChild(i).name == "HabilityText6")
            {
                HabilityText6 = transform.GetChild(i).GetComponent<Text>();
            }
            else if (transform.GetChild(i).name == "HabilityText7")
            {
                HabilityText7 = transform.GetChild(i).GetComponent<Text>();
            }
        }
    }

    /// <summary>
    /// Fills the panel for the hero with the given key without changing whether the panel is
    /// active. The hero object comes from CurrentHeroes when the hero is owned and from HeroesByKey
    /// otherwise. The branch taken decides the level and damage lines, and everything after it is
    /// shared.
    /// </summary>
    public void loadHeroDetailInfo(string key)
    {
        Hero _h = null;

        // Owned heroes take priority: a key present in CurrentHeroes is shown with its live level
        // and damage even if HeroManager would also report it as an ancestor.
        if (HeroManager.instance.CurrentHeroes.ContainsKey(key))
        {
            _h = HeroManager.instance.CurrentHeroes[key];
            // For example, with a localized "Level" of "Level" and a hero level of 12, the line
            // reads "Level 12".
            LevelHero.text = LanguageManager.Instance.GetTextValue("Level") + " " + _h.level +"";
            // Damage is GetDPS evaluated at the hero's current level, passed through GameManager's
            // big-number formatter.
            DMGHero.text = "DMG " + GameManager._instance.formatBigNum(_h.GetDPS(_h.level));
        }
        else if (HeroManager.instance.isHeroAnAncestor(key))
        {
            _h = HeroManager.instance.HeroesByKey[key];
            LevelHero.text = LanguageManager.Instance.GetTextValue("Hero.HeroAlreadyFusioned");
            DMGHero.text = "DMG -";
        }else
        {
            _h = HeroManager.instance.HeroesByKey[key];
            LevelHero.text = LanguageManager.Instance.GetTextValue("Level") + " " + LanguageManager.Instance.GetTextValue("Not Purchased");
            DMGHero.text = "DMG -";
        }

        // The name and description use localization keys built from heroKey. For example, heroKey
        // "knight" reads "knight.Name" and "knight.LongDescription".
        ImageHero.sprite = _h.HeroNormalFaceImage;
        NameHero.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".Name");
        DescriptionHero.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".LongDescription");
        // The number of ability images decides how many slots appear: a count n from 1 to 7
        // activates slots 1 to n and hides the rest. unlocked and AbilitiesImagesGrey are indexed
        // in step with AbilitiesImages, so each needs at least n entries.
        switch (_h.AbilitiesImages.Count)
        {
            // With no abilities, every slot is hidden.
            case 0:
                HabilityImage1.gameObject.SetActive(false);
                HabilityImage2.gameObject.SetActive(false);
                HabilityImage3.gameObject.SetActive(false);
                HabilityImage4.gameObject.SetActive(false);
                HabilityImage5.gameObject.SetActive(false);
                HabilityImage6.gameObject.SetActive(false);
                HabilityImage7.gameObject.SetActive(false);
                HabilityText1.gameObject.SetActive(false);
                HabilityText2.gameObject.SetActive(false);
                HabilityText3.gameObject.SetActive(false);
                HabilityText4.gameObject.SetActive(false);
                HabilityText5.gameObject.SetActive(false);
                HabilityText6.gameObject.SetActive(false);
                HabilityText7.gameObject.SetActive(false);
                break;

            // Slots hidden by a case keep the sprite and text left by an earlier hero; only the
            // visible slots are rewritten.
            case 1:
                HabilityImage1.gameObject.SetActive(true);
                HabilityImage2.gameObject.SetActive(false);
                HabilityImage3.gameObject.SetActive(false);
                HabilityImage4.gameObject.SetActive(false);
                HabilityImage5.gameObject.SetActive(false);
                HabilityImage6.gameObject.SetActive(false);
                HabilityImage7.gameObject.SetActive(false);
                HabilityText1.gameObject.SetActive(true);
                HabilityText2.gameObject.SetActive(false);
                HabilityText3.gameObject.SetActive(false);
                HabilityText4.gameObject.SetActive(false);
                HabilityText5.gameObject.SetActive(false);
                HabilityText6.gameObject.SetActive(false);
                HabilityText7.gameObject.SetActive(false);
                // An unlocked ability uses its colored sprite and a locked one uses its grey
                // sprite. The text is the localized ability name on one line and
                // getAbilityDescription on the next. The localization key is 1-based while the
                // list index is 0-based, so index 0 reads heroKey + ".ability1".
                HabilityImage1.sprite = _h.unlocked[0] ? _h.AbilitiesImages[0] : _h.AbilitiesImagesGrey[0];
                HabilityText1.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 1) + "\n" + _h.getAbilityDescription(0);
                break;

            // For example, a hero with 2 abilities, the first unlocked and the second locked,
            // shows slot 1 in color and slot 2 in grey with keys ".ability1" and ".ability2",
            // while slots 3 to 7 are hidden.
            case 2:
                HabilityImage1.gameObject.SetActive(true);
                HabilityImage2.gameObject.SetActive(true);
                HabilityImage3.gameObject.SetActive(false);
                HabilityImage4.gameObject.SetActive(false);
                HabilityImage5.gameObject.SetActive(false);
                HabilityImage6.gameObject.SetActive(false);
                HabilityImage7.gameObject.SetActive(false);
                HabilityText1.gameObject.SetActive(true);
                HabilityText2.gameObject.SetActive(true);
                HabilityText3.gameObject.SetActive(false);
                HabilityText4.gameObject.SetActive(false);
                HabilityText5.gameObject.SetActive(false);
                HabilityText6.gameObject.SetActive(false);
                HabilityText7.gameObject.SetActive(false);
                HabilityImage1.sprite = _h.unlocked[0] ? _h.AbilitiesImages[0] : _h.AbilitiesImagesGrey[0];
                HabilityText1.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 1) + "\n" + _h.getAbilityDescription(0);
                HabilityImage2.sprite = _h.unlocked[1] ? _h.AbilitiesImages[1] : _h.AbilitiesImagesGrey[1];
                HabilityText2.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 2) + "\n" + _h.getAbilityDescription(1);
                break;

            case 3:
                HabilityImage1.gameObject.SetActive(true);
                HabilityImage2.gameObject.SetActive(true);
                HabilityImage3.gameObject.SetActive(true);
                HabilityImage4.gameObject.SetActive(false);
                HabilityImage5.gameObject.SetActive(false);
                HabilityImage6.gameObject.SetActive(false);
                HabilityImage7.gameObject.SetActive(false);
                HabilityText1.gameObject.SetActive(true);
                HabilityText2.gameObject.SetActive(true);
                HabilityText3.gameObject.SetActive(true);
                HabilityText4.gameObject.SetActive(false);
                HabilityText5.gameObject.SetActive(false);
                HabilityText6.gameObject.SetActive(false);
                HabilityText7.gameObject.SetActive(false);
                HabilityImage1.sprite = _h.unlocked[0] ? _h.AbilitiesImages[0] : _h.AbilitiesImagesGrey[0];
                HabilityText1.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 1) + "\n" + _h.getAbilityDescription(0);
                HabilityImage2.sprite = _h.unlocked[1] ? _h.AbilitiesImages[1] : _h.AbilitiesImagesGrey[1];
                HabilityText2.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 2) + "\n" + _h.getAbilityDescription(1);
                HabilityImage3.sprite = _h.unlocked[2] ? _h.AbilitiesImages[2] : _h.AbilitiesImagesGrey[2];
                HabilityText3.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 3) + "\n" + _h.getAbilityDescription(2);
                break;

            case 4:
                HabilityImage1.gameObject.SetActive(true);
                HabilityImage2.gameObject.SetActive(true);
                HabilityImage3.gameObject.SetActive(true);
                HabilityImage4.gameObject.SetActive(true);
                HabilityImage5.gameObject.SetActive(false);
                HabilityImage6.gameObject.SetActive(false);
                HabilityImage7.gameObject.SetActive(false);
                HabilityText1.gameObject.SetActive(true);
                HabilityText2.gameObject.SetActive(true);
                HabilityText3.gameObject.SetActive(true);
                HabilityText4.gameObject.SetActive(true);
                HabilityText5.gameObject.SetActive(false);
                HabilityText6.gameObject.SetActive(false);
                HabilityText7.gameObject.SetActive(false);
                HabilityImage1.sprite = _h.unlocked[0] ? _h.AbilitiesImages[0] : _h.AbilitiesImagesGrey[0];
                HabilityText1.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 1) + "\n" + _h.getAbilityDescription(0);
                HabilityImage2.sprite = _h.unlocked[1] ? _h.AbilitiesImages[1] : _h.AbilitiesImagesGrey[1];
                HabilityText2.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 2) + "\n" + _h.getAbilityDescription(1);
                HabilityImage3.sprite = _h.unlocked[2] ? _h.AbilitiesImages[2] : _h.AbilitiesImagesGrey[2];
                HabilityText3.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 3) + "\n" + _h.getAbilityDescription(2);
                HabilityImage4.sprite = _h.unlocked[3] ? _h.AbilitiesImages[3] : _h.AbilitiesImagesGrey[3];
                HabilityText4.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 4) + "\n" + _h.getAbilityDescription(3);
                break;

            case 5:
                HabilityImage1.gameObject.SetActive(true);
                HabilityImage2.gameObject.SetActive(true);
                HabilityImage3.gameObject.SetActive(true);
                HabilityImage4.gameObject.SetActive(true);
                HabilityImage5.gameObject.SetActive(true);
                HabilityImage6.gameObject.SetActive(false);
                HabilityImage7.gameObject.SetActive(false);
                HabilityText1.gameObject.SetActive(true);
                HabilityText2.gameObject.SetActive(true);
                HabilityText3.gameObject.SetActive(true);
                HabilityText4.gameObject.SetActive(true);
                HabilityText5.gameObject.SetActive(true);
                HabilityText6.gameObject.SetActive(false);
                HabilityText7.gameObject.SetActive(false);
                HabilityImage1.sprite = _h.unlocked[0] ? _h.AbilitiesImages[0] : _h.AbilitiesImagesGrey[0];
                HabilityText1.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 1) + "\n" + _h.getAbilityDescription(0);
                HabilityImage2.sprite = _h.unlocked[1] ? _h.AbilitiesImages[1] : _h.AbilitiesImagesGrey[1];
                HabilityText2.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 2) + "\n" + _h.getAbilityDescription(1);
                HabilityImage3.sprite = _h.unlocked[2] ? _h.AbilitiesImages[2] : _h.AbilitiesImagesGrey[2];
                HabilityText3.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 3) + "\n" + _h.getAbilityDescription(2);
                HabilityImage4.sprite = _h.unlocked[3] ? _h.AbilitiesImages[3] : _h.AbilitiesImagesGrey[3];
                HabilityText4.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 4) + "\n" + _h.getAbilityDescription(3);
                HabilityImage5.sprite = _h.unlocked[4] ? _h.AbilitiesImages[4] : _h.AbilitiesImagesGrey[4];
                HabilityText5.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 5) + "\n" + _h.getAbilityDescription(4);
                break;

            case 6:
                HabilityImage1.gameObject.SetActive(true);
                HabilityImage2.gameObject.SetActive(true);
                HabilityImage3.gameObject.SetActive(true);
                HabilityImage4.gameObject.SetActive(true);
                HabilityImage5.gameObject.SetActive(true);
                HabilityImage6.gameObject.SetActive(true);
                HabilityImage7.gameObject.SetActive(false);
                HabilityText1.gameObject.SetActive(true);
                HabilityText2.gameObject.SetActive(true);
                HabilityText3.gameObject.SetActive(true);
                HabilityText4.gameObject.SetActive(true);
                HabilityText5.gameObject.SetActive(true);
                HabilityText6.gameObject.SetActive(true);
                HabilityText7.gameObject.SetActive(false);
                HabilityImage1.sprite = _h.unlocked[0] ? _h.AbilitiesImages[0] : _h.AbilitiesImagesGrey[0];
                HabilityText1.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 1) + "\n" + _h.getAbilityDescription(0);
                HabilityImage2.sprite = _h.unlocked[1] ? _h.AbilitiesImages[1] : _h.AbilitiesImagesGrey[1];
                HabilityText2.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 2) + "\n" + _h.getAbilityDescription(1);
                HabilityImage3.sprite = _h.unlocked[2] ? _h.AbilitiesImages[2] : _h.AbilitiesImagesGrey[2];
                HabilityText3.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 3) + "\n" + _h.getAbilityDescription(2);
                HabilityImage4.sprite = _h.unlocked[3] ? _h.AbilitiesImages[3] : _h.AbilitiesImagesGrey[3];
                HabilityText4.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 4) + "\n" + _h.getAbilityDescription(3);
                HabilityImage5.sprite = _h.unlocked[4] ? _h.AbilitiesImages[4] : _h.AbilitiesImagesGrey[4];
                HabilityText5.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 5) + "\n" + _h.getAbilityDescription(4);
                HabilityImage6.sprite = _h.unlocked[5] ? _h.AbilitiesImages[5] : _h.AbilitiesImagesGrey[5];
                HabilityText6.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 6) + "\n" + _h.getAbilityDescription(5);
                break;

            // Seven is the largest count that has slots to match.
            case 7:
                HabilityImage1.gameObject.SetActive(true);
                HabilityImage2.gameObject.SetActive(true);
                HabilityImage3.gameObject.SetActive(true);
                HabilityImage4.gameObject.SetActive(true);
                HabilityImage5.gameObject.SetActive(true);
                HabilityImage6.gameObject.SetActive(true);
                HabilityImage7.gameObject.SetActive(true);
                HabilityText1.gameObject.SetActive(true);
                HabilityText2.gameObject.SetActive(true);
                HabilityText3.gameObject.SetActive(true);
                HabilityText4.gameObject.SetActive(true);
                HabilityText5.gameObject.SetActive(true);
                HabilityText6.gameObject.SetActive(true);
                HabilityText7.gameObject.SetActive(true);
                HabilityImage1.sprite = _h.unlocked[0] ? _h.AbilitiesImages[0] : _h.AbilitiesImagesGrey[0];
                HabilityText1.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 1) + "\n" + _h.getAbilityDescription(0);
                HabilityImage2.sprite = _h.unlocked[1] ? _h.AbilitiesImages[1] : _h.AbilitiesImagesGrey[1];
                HabilityText2.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 2) + "\n" + _h.getAbilityDescription(1);
                HabilityImage3.sprite = _h.unlocked[2] ? _h.AbilitiesImages[2] : _h.AbilitiesImagesGrey[2];
                HabilityText3.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 3) + "\n" + _h.getAbilityDescription(2);
                HabilityImage4.sprite = _h.unlocked[3] ? _h.AbilitiesImages[3] : _h.AbilitiesImagesGrey[3];
                HabilityText4.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 4) + "\n" + _h.getAbilityDescription(3);
                HabilityImage5.sprite = _h.unlocked[4] ? _h.AbilitiesImages[4] : _h.AbilitiesImagesGrey[4];
                HabilityText5.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 5) + "\n" + _h.getAbilityDescription(4);
                HabilityImage6.sprite = _h.unlocked[5] ? _h.AbilitiesImages[5] : _h.AbilitiesImagesGrey[5];
                HabilityText6.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 6) + "\n" + _h.getAbilityDescription(5);
                HabilityImage7.sprite = _h.unlocked[6] ? _h.AbilitiesImages[6] : _h.AbilitiesImagesGrey[6];
                HabilityText7.text = LanguageManager.Instance.GetTextValue(_h.heroKey + ".ability" + 7) + "\n" + _h.getAbilityDescription(6);
                break;
            // Any other count, which here means more than seven, hides all slots rather than
            // showing the first seven.
            default:
                HabilityImage1.gameObject.SetActive(false);
                HabilityImage2.gameObject.SetActive(false);
                HabilityImage3.gameObject.SetActive(false);
                HabilityImage4.gameObject.SetActive(false);
                HabilityImage5.gameObject.SetActive(false);
                HabilityImage6.gameObject.SetActive(false);
                HabilityImage7.gameObject.SetActive(false);
                HabilityText1.gameObject.SetActive(false);
                HabilityText2.gameObject.SetActive(false);
                HabilityText3.gameObject.SetActive(false);
                HabilityText4.gameObject.SetActive(false);
                HabilityText5.gameObject.SetActive(false);
                HabilityText6.gameObject.SetActive(false);
                HabilityText7.gameObject.SetActive(false);
                break;
        }

        // The fusion section depends only on whether HeroManager says the hero needs a fusion to
        // be purchased. This check runs for owned, ancestor and unpurchased heroes alike.
        if (HeroManager.instance.HeroNeedFusionToPurchase(_h.heroKey))
        {
            // HabilityLegacyText is shown or hidden here, but its text is never set, so it keeps
            // whatever the scene gives it.
            HabilityLegacyImage.gameObject.SetActive(true);
            HabilityLegacyText.gameObject.SetActive(true);
            HabilityLegacyHero1Image.gameObject.SetActive(true);
            HabilityLegacyHero2Image.gameObject.SetActive(true);
            // FusionGuide[heroKey] must hold at least two keys, and each must resolve in
            // HeroesByKey. Their normal face sprites fill the two portraits.
            HabilityLegacyHero1Image.sprite = HeroManager.instance.HeroesByKey[HeroManager.instance.FusionGuide[_h.heroKey][0]].HeroNormalFaceImage;
            HabilityLegacyHero2Image.sprite = HeroManager.instance.HeroesByKey[HeroManager.instance.FusionGuide[_h.heroKey][1]].HeroNormalFaceImage;
        }
        else
        {
            // Hiding all four elements keeps a previous hero's fusion info from staying on screen.
            HabilityLegacyImage.gameObject.SetActive(false);
            HabilityLegacyText.gameObject.SetActive(false);
            HabilityLegacyHero1Image.gameObject.SetActive(false);
            HabilityLegacyHero2Image.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the panel before activating it, so the first visible frame already shows the new hero.
    /// On a panel that has never been active, Start has not run yet at this point, so this first
    /// call relies on the Inspector values of the fields.
    /// </summary>
    public void LoadAndShowDetailInfo(string key)
    {
        loadHeroDetailInfo(key);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// This only deactivates the object; the filled content stays and is overwritten on the next
    /// load.
    /// </summary>
    public void HidePanel()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    public void Update()
    {
        // Update runs only while the panel is active, so Escape closes it only while it is shown.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The flag is set before hiding, which marks this Escape press as handled for any code
            // that reads GameManager.escKeyManaged.
            GameManager.escKeyManaged = true;
            HidePanel();
        }
    }
}
