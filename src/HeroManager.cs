/*
 * Keeps the catalogue of hero prefabs and the live set of spawned heroes, keyed by heroKey, and
 * runs buying, fusing, destroying, prestige resets and save loading for them. Awake must run
 * first: it fills HeroesByKey from the editor list and hard-codes FusionGuide, the recipe table
 * that maps a fused hero to its two parent keys. BuyHero is the main entry. It checks
 * checkHeroCanBeBought and the scene slot, then for fusion heroes goes through CanFusionToHero and
 * DoFusion before InstantiateHero. InstantiateHero records the hero and its ancestors in
 * PurchasedHeroes and raises BuyNewHero_Event. DPS, level totals and the perk and kill helpers
 * read only CurrentHeroes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using SmartLocalization;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;


public class HeroManager : MonoBehaviour{

    static HeroManager _instance;
    public List<Hero> Heroes;//Editor set
    /// <summary>
    /// Lookup from heroKey to the editor prefab, built in Awake; the other methods index it
    /// directly, so a key absent here throws KeyNotFoundException.
    /// </summary>
    public Dictionary<string, Hero> HeroesByKey = new Dictionary<string, Hero>();
    /// <summary>
    /// InstantiateHero adds entries and DestroyHero removes them, so a key present here means that
    /// hero is currently spawned in the scene.
    /// </summary>
    public Dictionary<string, Hero> CurrentHeroes = new Dictionary<string, Hero>(); //If it is null the hero has not been purchased
    /// <summary>
    /// Keys of every hero bought plus all their fusion ancestors, without duplicates; DestroyHero
    /// does not remove entries from it.
    /// </summary>
    public List<string> PurchasedHeroes = new List<string>();



    /// <summary>
    /// Fusion recipes, from the fused hero to its two parent keys. Recipes nest: Cyborg needs
    /// MagoBot4K and Edonk, which are fusions themselves.
    /// </summary>
    public Dictionary<string, string[]> FusionGuide = new Dictionary<string, string[]>();
    public Dictionary<string, double> BaseCosts = new Dictionary<string, double>();
    public HeroFusionBehaviour[] heroesFusion;//Editor set


    /// <summary>
    /// Starts true and is never set back to true, so the scene search in the getter runs at most
    /// once; after that the stored reference is returned as it is.
    /// </summary>
    private static bool _instanceIsNull = true;

    public delegate void BuyNewHero_Delegate(string HeroKey);
    /// <summary>
    /// Raised by InstantiateHero with the new key, so it fires for purchases, fusions and heroes
    /// restored by LoadHero alike.
    /// </summary>
    public event BuyNewHero_Delegate BuyNewHero_Event;



    /*
     * 
     * 
     * GETTERS AND SETTERS
     * 
     * 
     * */

    public static HeroManager instance {
        get {
            if (_instanceIsNull)
            {
                _instance = FindObjectOfType<HeroManager>();
                _instanceIsNull = false;
            }
            return _instance;
        }
        set
        {
            _instanceIsNull = false;
            _instance = value;
        }
    }


    /*
    * 
    * 
    * INITIALIZATION
    * 
    * 
    * */

    void Awake() {

        // Registers this component before other code can reach the getter and trigger a scene
        // search.
        instance = this;

        // Duplicate keys in the editor list are logged and skipped, so the first hero with a key
        // wins.
        foreach (Hero hero in Heroes){
            if (HeroesByKey.ContainsKey(hero.heroKey))
                Debug.LogError("Existing key: " + hero.heroKey);
            else
                HeroesByKey.Add(hero.heroKey, hero);
        }

        // Dictionary.Add throws ArgumentException on a repeated key, so each fused hero can have
        // only one recipe.
        FusionGuide.Add("Edonk", new string[] { "Lonk", "Eda" });
        FusionGuide.Add("MagoBot4K", new string[] { "Vivi", "PilotBot" });
        FusionGuide.Add("Freya", new string[] { "Tindra", "Edelsa" });
        FusionGuide.Add("Randalf", new string[] { "Larry", "Hestra" });
        FusionGuide.Add("Cyborg", new string[] { "MagoBot4K", "Edonk" });
        FusionGuide.Add("Blackhorn", new string[] { "Barbabronce", "Freya" });
        FusionGuide.Add("Nerkhul", new string[] { "Drahka", "Randalf" });
        FusionGuide.Add("Dwimmerlaik", new string[] { "Alucard", "Wolf" });
        BaseCosts.Add("Lonk", 50);
        BaseCosts.Add("Eda", 150);
        BaseCosts.Add("Vivi", 674);
        BaseCosts.Add("Edonk", 2850);
        BaseCosts.Add("PilotBot", 13300);
        BaseCosts.Add("Tindra", 68100);
        BaseCosts.Add("Edelsa", 384000);
        BaseCosts.Add("MagoBot4K", 2800000);
        BaseCosts.Add("Larry", 23800000);
        BaseCosts.Add("Hestra", 143000000);
        BaseCosts.Add("Freya", 943000000);
        BaseCosts.Add("Barbabronce", 6840000000);
        BaseCosts.Add("Drahka", 54700000000);
        BaseCosts.Add("Randalf", 820000000000);
        BaseCosts.Add("Alucard", 8200000000000);
        BaseCosts.Add("Wolf", 164000000000000);
        BaseCosts.Add("Cyborg", 1640000000000000);
        BaseCosts.Add("Ravenna", 492000000000000000);
        BaseCosts.Add("Blackhorn", 2460000000000000000);
        BaseCosts.Add("Thanar", 7.38e19);
        BaseCosts.Add("Nerkhul", 2.44e21);
        BaseCosts.Add("Eros", 2.44e23);
        BaseCosts.Add("Dwimmerlaik", 4.87e25);
        BaseCosts.Add("Munroe", 1.95e28);

    }


    // Use this for initialization
    void Start(){

    }


    /// <summary>
    /// True for any hero with a recipe, whether or not its parents are owned.
    /// </summary>
    public bool HeroNeedFusionToPurchase(string HeroKey) {
        return FusionGuide.ContainsKey(HeroKey);
    }


    public List<Hero> HeroesByHeroPosition(int heroPosition) {
        List<Hero> hs = new List<Hero>();
        foreach (Hero h in Heroes){
            if (h.heroPosition == heroPosition)
                hs.Add(h);
        }
        return hs;
    }


    /// <summary>
    /// Reads PurchasedHeroes rather than CurrentHeroes, so a hero bought earlier and later
    /// destroyed still counts.
    /// </summary>
    public bool HasHeroPurchasedWithHeroPosition(int heroPosition) {
        foreach (string heroKey in PurchasedHeroes){
            if (HeroesByKey[heroKey].heroPosition == heroPosition){
                return true;
            }
        }
        return false;
    }







    /// <summary>
    /// Repeats the CanFusionToHero check, so a direct call with an unreachable key does nothing. It
    /// completes the first-fusion tutorial step if that step is pending, opens the fusion view with
    /// both parent keys and the result key, and counts the fusion. It does not spawn the fused
    /// hero; BuyHero calls InstantiateHero right after it.
    /// </summary>
    public void DoFusion(string HeroKeyToSpawn){
        if (!CanFusionToHero(HeroKeyToSpawn)){
            return;
        }

        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstFusion) == false)
        {
            TutorialManager.TutorialStepCompleted(TutorialManager.Tutorial.FirstFusion, "Final", true);
        }

        GameManager._instance.FusionHeroes.gameObject.SetActive(true);
        GameManager._instance.FusionHeroes.LoadHeroes(FusionGuide[HeroKeyToSpawn][0], FusionGuide[HeroKeyToSpawn][1], HeroKeyToSpawn);

        #region Achievement

        // The check runs before the increment, so the report goes out on the call where the stored
        // total is already 10, the eleventh fusion.
        if (GameManager._instance.state.totalFusions == 10){
            Social.ReportProgress("ACHIEVEMENT_ID_FUSIONS", 100.0, (bool success) =>
            {
            });
        }
        GameManager._instance.state.totalFusions++;
        AchievementsManager.instance._DoFusions();
        #endregion
    }

    /// <summary>
    /// Heroes without a recipe pass. For a recipe, each parent must be spawned with level at least
    /// its FusionLevel, and the first parent that is missing or too low ends the loop with false.
    /// Example: if Lonk is spawned but Eda is not, Edonk gives false.
    /// </summary>
    public bool CanFusionToHero(string HeroKey){
        bool result = true;
        if (FusionGuide.ContainsKey(HeroKey)){ //If this Hero needs to fusion
            result = true;
            foreach (string keyPart in FusionGuide[HeroKey]){//we check each part needed for fusion
                if (CurrentHeroes.ContainsKey(keyPart) == false){//to see if we have enough level with the 2 heroes
                    result = false;
                    break;
                }else{
                    if (CurrentHeroes[keyPart].level < CurrentHeroes[keyPart].FusionLevel){
                        result = false;
                        break;
                    }
                }
            }
        }
        return result;
    }


    public void InstantiateHero(string HeroKey) {

        // Returning here keeps a key to one scene instance, so the Add below never meets a
        // duplicate.
        if (CurrentHeroes.ContainsKey(HeroKey)){
            Debug.LogError("El heroe ya estaba instanciado: " + HeroKey);
            return;
        }

        // The stored value is the clone's Hero component, not the prefab.
        GameObject go = Instantiate(HeroesByKey[HeroKey].gameObject, HeroesByKey[HeroKey].AparitionPosition, Quaternion.identity);
        CurrentHeroes.Add(HeroKey, go.GetComponent<Hero>());

        AddToPurchasedHeroesWithAncestors(HeroKey);
        if (BuyNewHero_Event != null)
            BuyNewHero_Event(HeroKey);
    }


    /// <summary>
    /// Recursive. For Cyborg it adds Cyborg, MagoBot4K, Vivi, PilotBot, Edonk, Lonk and Eda. A key
    /// already in the list ends that branch, so its ancestors are not visited again.
    /// </summary>
    public void AddToPurchasedHeroesWithAncestors(string HeroKey) {
        if (!PurchasedHeroes.Contains(HeroKey)){

            PurchasedHeroes.Add(HeroKey);
            if (FusionGuide.ContainsKey(HeroKey)){
                foreach (string HeroKeyParent in FusionGuide[HeroKey])
                    AddToPurchasedHeroesWithAncestors(HeroKeyParent);
            }

        }
    }



    /// <summary>
    /// Both branches refuse when another spawned hero holds the same positionInOutScene. Fusion
    /// heroes then run DoFusion, are spawned and get all abilities applied. Plain heroes are
    /// spawned and activated. The panel manager is told only when every check passed.
    /// </summary>
    public void BuyHero(string HeroKey){
        if (checkHeroCanBeBought(HeroKey)){
            if (FusionGuide.ContainsKey(HeroKey)){
                //The new hero needs a free spot, the heroes that will be fused don't count
                foreach (string HeroKeyInScene in CurrentHeroes.Keys){
                    // The two recipe parents are exempt, since they are the heroes being fused.
                    if (FusionGuide[HeroKey][0] != HeroKeyInScene && FusionGuide[HeroKey][1] != HeroKeyInScene){
                        if (HeroesByKey[HeroKey].positionInOutScene == CurrentHeroes[HeroKeyInScene].positionInOutScene){
                            Debug.Log("No hay hueco para el heroe. Prueba antes a fusionar heroes");
                            return;
                        }
                    }
                }


                if (!CanFusionToHero(HeroKey)){
                    Debug.LogError("Se ha intentado fusionar a un heroe al que no puedes llegar");
                    return;
                }

                DoFusion(HeroKey);
                InstantiateHero(HeroKey);
                CurrentHeroes[HeroKey].ApplyAllAbilities();
            }else{
                foreach (string HeroKeyInScene in CurrentHeroes.Keys){
                    if (HeroesByKey[HeroKey].positionInOutScene == CurrentHeroes[HeroKeyInScene].positionInOutScene){
                        Debug.Log("No hay hueco para el heroe. Prueba antes a fusionar heroes");
                        return;
                    }
                }

                InstantiateHero(HeroKey);
                CurrentHeroes[HeroKey].gameObject.SetActive(true);
            }

            if (HeroKey == "Hestra")
                Social.ReportProgress("ACHIEVEMENT_ID_DIVERSE_MAGE", 100, (bool success) =>
            {
            });
            HeroPanelManager.instance.NewHeroBought(HeroesByKey[HeroKey].heroPosition);
        }
    }



    /// <summary>
    /// Refuses a hero that is already spawned or is an ancestor of any spawned hero. Example: with
    /// Cyborg spawned, Lonk is refused, because Lonk feeds Edonk and Edonk feeds Cyborg. With
    /// nothing spawned the loop never runs and the result is true.
    /// </summary>
    public bool checkHeroCanBeBought(string HeroKey){
        Debug.Log("Comprobando si puedo comrpar a " + HeroKey);

        bool result = true;

        //First we check if this hero is already in the game
        foreach (string inScene in CurrentHeroes.Keys) {
            if (inScene == HeroKey){
                result = false;
                break;
            }

            //Second we check if this hero is parent of any existent hero, less priority than the first one
            if (isAncestor(HeroKey, inScene)){
                result = false;
                break;
            }

        }

        return result;
    }



    /**
     * 
     *  Return true if the keyAncestor is any parent of keySon
     * 
     **/
    public bool isAncestor(string keyAncestor, string keySon){
        // Depth-first walk up the recipe tree. Each parent is compared and, if it does not match,
        // searched in turn; keys without a recipe end a branch with false. Trace of isAncestor
        // Lonk, Cyborg: MagoBot4K fails, as do its recipe-less parents Vivi and PilotBot. Edonk
        // fails, but its parent Lonk matches, so the result is true.
        bool result = false;
        

        if (FusionGuide.ContainsKey(keySon)){ //Si el keySon fusiona
            foreach(string ancestor in FusionGuide[keySon]){
                Debug.Log("Comprobando si " + keyAncestor + " es " + ancestor + " el padre de " + keySon);
                if(keyAncestor == ancestor){
                    result = true;
                    break;
                }else if(isAncestor(keyAncestor, ancestor)){
                    result = true;
                    break;
                }
            }
        }
        

        return result;
    }


    /// <summary>
    /// Lonk gives true; Munroe is no recipe's parent and gives false.
    /// </summary>
    public bool isHeroAnAncestor(string heroKey){
        foreach (string keyHeroInGame in FusionGuide.Keys){
            foreach (string parentHeroKey in FusionGuide[keyHeroInGame]){
                if (parentHeroKey == heroKey)
                    return true;
            }
        }
        return false;
    }







    /// <summary>
    /// Abilities are removed only from a living hero, before its object is destroyed and its entry
    /// and panel are removed.
    /// </summary>
    public void DestroyHero(string HeroKey) {
        if (!CurrentHeroes.ContainsKey(HeroKey)){
            Debug.LogWarning("El heroe que intentas destruir no existe");
            return;
        }

        if (CurrentHeroes[HeroKey].alive)
            CurrentHeroes[HeroKey].UnapplyAbilities();
        Destroy(CurrentHeroes[HeroKey].gameObject);
        CurrentHeroes.Remove(HeroKey);
        HeroPanelManager.instance.RemovePanel(HeroKey);
    }


    public void ResetAllForPrestige() {
        // The copy is needed because DestroyHero removes entries, and changing a Dictionary while
        // enumerating it throws InvalidOperationException.
        Hero[] HeroesInGame = new Hero[CurrentHeroes.Values.Count];
        CurrentHeroes.Values.CopyTo(HeroesInGame, 0);
        for (int i = 0; i < HeroesInGame.Length; i++){
            // Unity destroys objects at the end of the frame, so HeroPrestige can still run on the
            // component after Destroy is requested.
            DestroyHero(HeroesInGame[i].heroKey);
            HeroesInGame[i].HeroPrestige();
        }
        HeroesInGame = null;
        HeroPanelManager.instance.Prestigio();
    }



    /********************************
     * 
     * 
     * DELEGATES & EVENTS
     * 
     * 
     *********************************/

    #region UpdateAllHeroPanels
    public event Action UpdateAllHeroPanels;

    /// <summary>
    /// The null check avoids a NullReferenceException when nothing has subscribed.
    /// </summary>
    public void LaunchUpdateAllHeroPanels() {
        if (UpdateAllHeroPanels != null)
            UpdateAllHeroPanels();
    }
    #endregion 










    /********************************
     * 
     * 
     * 
     *  SAVE-LOAD
     * 
     * 
     * 
     ********************************/




    public void LoadHero(HeroData data) {
        // Makes the Game scene active so the clone made in InstantiateHero lands in it.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Game"));
        // Spawning this way also fills PurchasedHeroes and raises BuyNewHero_Event. The saved
        // fields then overwrite the fresh clone, and abilities are applied only to a living hero.
        InstantiateHero(data.heroKey);
        CurrentHeroes[data.heroKey].level = data.level;
        CurrentHeroes[data.heroKey].unlocked.Clear();
        CurrentHeroes[data.heroKey].unlocked.AddRange(data.unlockedAbilities);
        CurrentHeroes[data.heroKey].resurrectionTime = data.resurrectionTime;
        CurrentHeroes[data.heroKey].alive = data.alive;
        CurrentHeroes[data.heroKey].UpdateDeadOrAliveGraphics();
        if(CurrentHeroes[data.heroKey].alive)
            CurrentHeroes[data.heroKey].ApplyAllAbilities();
        CurrentHeroes[data.heroKey].gameObject.SetActive(true);
    }







    /**********************************
     * 
     *  
     *          GAME LOGIC
     * 
     *   
     *************************************/
    public double GetHeroDPS() {
        // Sums GetDPS at each living hero's current level; with no living hero the result is 0.
        double dps = 0;
        foreach (Hero hero in CurrentHeroes.Values){
            if (hero.alive)
            {
                dps += hero.GetDPS(hero.level);
            }
        }
        return dps;
    }

    #region GetTotalHeroLevels
    public int GetTotalHeroLevels() {
        // A dead hero's levels drop out of the total until it is resurrected.
        int levels = 0;
        foreach (Hero hero in CurrentHeroes.Values){
            if (hero.alive)
            {
                levels += hero.level;
            }

        }
        return levels;
    }
    #endregion





    #region PerkColaDeFenix
    public void PerkColaDeFenix() {
        foreach (Hero hero in CurrentHeroes.Values){
            if (!hero.alive){
                hero.Resurrect();
                AnalyticsEventLauncher.ResurrectHero(hero, AnalyticsEventLauncher.ResurrectCause.Fenix);
            }
        }
    }
    #endregion

    #region KillRandomHero
    public void KillRandomHero() {
        List<Hero> aliveHeroesInList = new List<Hero>(CurrentHeroes.Values);
        // Filtering first means the pick can only land on a living hero.
        aliveHeroesInList = aliveHeroesInList.Where(h => h.alive == true).ToList();
        // The int overload of Random.Range excludes its maximum, so with three living heroes the
        // index is 0, 1 or 2; with none, nothing happens.
        if (aliveHeroesInList.Count > 0)
            aliveHeroesInList[UnityEngine.Random.Range(0, aliveHeroesInList.Count)].Kill();
    }
    #endregion

}
