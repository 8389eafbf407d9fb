/*
 * Runs the tap-to-kill game loop and stores itself in the static _instance so other code can reach
 * it. Damage from taps and perks goes through Tap and then damageMonster. A kill runs
 * monsterDeath, StartDeathAnimation and OnFinishDeathAnimation, which load the next monster at the
 * next spawn point of a rotating cylinder, send the player to the level's boss, or advance the
 * level. The gold, relics and hard-currency setters write through to the persisted GameState and
 * raise change events. LoadGame, run from OnEnable or lazily from the state getter, reads the JSON
 * save; SaveData writes it back, and pause, focus loss and quit save and queue an offline-gold
 * recheck. Balloon prizes, rewarded videos, power cooldowns, perks, prestige rewards and a QA
 * panel all work on the same shared state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using LitJson;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using FyberPlugin;
using SmartLocalization;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;


/// <summary>
/// Unity calls Awake first, which stores the instance and resolves UIcontroller and faseManager.
/// OnEnable then loads the save. Start comes last: it applies the language, world and rotation and
/// starts the timed coroutines. Code that reads state before OnEnable still works, because the
/// state getter loads on demand.
/// </summary>
public class GameManager : MonoBehaviour
{
    #region Comunicacion
    public static bool EnableSeparations = true;
    /// <summary>
    /// Shared across components for the current frame. Any code that has already handled the Escape
    /// key sets it to true, so LateUpdate skips the exit dialog; LateUpdate then clears it for the
    /// next frame.
    /// </summary>
    public static bool escKeyManaged = false;
    public static int[] levelNeededToPW = { 50, 100, 200, 300, 500, 600, 400 }; //La ultima es el de la master exploder
    public static int levelNeededToPrestige = 600;
    #endregion
    #region Unity Functions
    #region variables

    [SerializeField]
    public GameObject WorldCamera;
   
    /// <summary>
    /// Together with lastHeroDied, tells monsterDeath (after a boss win) and LeaveBoss to open
    /// heroKillPanel for that hero. Both paths clear the flag after showing the panel, so it
    /// appears once.
    /// </summary>
    public bool heroJustDied = false;
    public Hero lastHeroDied; // Heroe que se mirara para mirar si un boss lo ha matado
    public HeroKillPanel heroKillPanel;

    /// <summary>
    /// Starts true so the first Update computes offline gold. OnApplicationPause sets it again, so
    /// gold earned while paused is counted on the first frame after resuming.
    /// </summary>
    public bool needToCheckPendingGold = true;
    public string lastHeroAssasin = String.Empty;

    /// <summary>
    /// Assigned in Awake. The prize, reward, prestige and boss rush helpers below also read values
    /// through it rather than through this.
    /// </summary>
    public static GameManager _instance;

    /// <summary>
    /// LoadGame sets both of these flags to false before it reads the save, so the inspector values
    /// here do not affect loading.
    /// </summary>
    public bool DESTROYSAVEDGAME = true;
    public bool DEBUGMODE = false;
    #region método Debugmode
    public void CHANGEEBUGMODE() {
        DEBUGMODE = !DEBUGMODE;
    }
    #endregion
    private GameState _state;

    #region clase Languages
    public enum Language {en, es, fr, de, it, pt}
    #endregion
    /// <summary>
    /// Lazy accessor: the first read before any load runs LoadGame, which fills _state from disk or
    /// creates and saves a new one. After the getter returns, callers see a filled state.
    /// </summary>
    public GameState state
    {
        get
        {
            if (_state == null)
            {
                LoadGame();
            }
            return _state;
        }
        set { _state = value; }
    }

    public GameObject PendingGoldButton;

    public GameObject coinSink;
    public GameObject DragonEyeSink;

    public GameObject OfflineCoinSource;

    //SLASH SOUNDS
    public List<AudioSource> slashSounds;
    public AudioSource NextMonsterSound;

    public UIController UIcontroller;
    public LevelFaseManager faseManager;
    public Transform enemyTransform;
    public GameObject currentMonster;
    public Monster currentMonsterMonster;
    private bool currentMonsterIsGoblin;

    public GameObject currentProps, previousProps, nextProps;

    /// <summary>
    /// Duration in seconds of each cylinder turn started by the desiredCilinderRotation setter.
    /// </summary>
    public float TimeToNextCilinderRotation = 0.2f;
    private float _desiredCilinderRotation = 280;

    /// <summary>
    /// Each assignment starts a new rotation tween of levelCilinder around Z. Until the tween's
    /// completion callback sets canITap and levelRotationAchieved back to true, both stay false,
    /// which blocks taps and damage. A negative angle gets one 360 added, so -108 is stored and
    /// tweened to as 252.
    /// </summary>
    public float desiredCilinderRotation
    {
        get { return _desiredCilinderRotation; }
        set
        {
            if (value < 0)
                value = value + 360;

            _desiredCilinderRotation = value;

            levelRotationAchieved = false;
            canITap = false;

            levelCilinder.transform.DORotate(new Vector3(0, 90, _desiredCilinderRotation), TimeToNextCilinderRotation).OnComplete(() =>
            {
                levelRotationAchieved = true;
                canITap = true;
            });
            
        }
    }

    public GameObject levelCilinder;

    public bool CanDamage = true;
    
    /// <summary>
    /// Current stage. Every five stages form one world, and (level - 1) / 5 is the world index used
    /// for monsters, props and bosses: levels 1 to 5 give world 0 and level 6 gives world 1.
    /// </summary>
    public int level = 1;
    /// <summary>
    /// Regular monsters required before the boss. CoroutineBossRush lowers it by 10 for the length
    /// of the rush and restores it afterwards.
    /// </summary>
    public int monstersToKill = 10;

    /// <summary>
    /// Regular monsters still needed before the boss, clamped at zero. With monstersToKill 10 and
    /// monstersKilled 7 it returns 3. It returns 0 rather than a negative number when
    /// monstersToKill has been lowered below the kill count.
    /// </summary>
    public int monstersLeft
    {
        get { return Math.Max(0, monstersToKill - monstersKilled); }
    }

    public GameObject deathParticles;

    public GameObject coinPrefab;
    public Transform coinSpawnPoint;
    public AudioSource CoinAudioSound;
    public AudioSource SpendGoldAudioSource;
    public AudioSource CoinWhenUpAudioSound;
    
    public GameObject diamondPrefab;
    public GameObject relicPrefab;

    public GameObject[] monsterSpawnPoints;
    /// <summary>
    /// Index into monsterSpawnPoints for the next monster or boss. LoadNextMonster and LoadBoss
    /// advance it by one after use and wrap it with the array length.
    /// </summary>
    public int nextSpawnPoint = 0;
    public bool levelRotationAchieved = false;

    public DamageIndicatorPool damageIndicatorPool;
    public GameObject damageIndicatorPrefab;

    public GoldIndicatorPool goldIndicatorPool;
    public Transform damageIndicatorParent;

    //Lo de los bosses

    public BossCountdown bossCountdown;
    public double totalTaps = 0;
    public int monstersKilled = 0;
    /// <summary>
    /// Set once the boss has been entered on this level. While it stays true, finishing the monster
    /// count no longer sends the player to the boss automatically, so after leaving the boss the
    /// player goes back to regular monsters. It is reset on the next level and on prestige.
    /// </summary>
    public bool bossAlreadyShown = false;
    public bool fightingAgainstBoss = false;
    public bool bossKilled = false;

    private double _currentLife = 30;
    /// <summary>
    /// Setting the health also refreshes the HP bar through UIcontroller, so each damage step or
    /// reload updates the display without a separate call.
    /// </summary>
    public double currentLife
    {
        get { return _currentLife; }
        set
        {
            _currentLife = value;
            UIcontroller.ReloadHP();
        }
    }
    /// <summary>
    /// Health the current monster or boss starts with. LoadNextMonster and LoadBoss set it from
    /// faseManager before filling currentLife.
    /// </summary>
    public double currentMaxLife = 30;
    //Fin de lo de los bosses

    public Yami PJ;
    /// <summary>
    /// Tap rate limit. Tap drops any call made before this moment unless told to override it. With
    /// timeBetweenTaps at 0.01 s, at most about a hundred taps per second get through.
    /// </summary>
    public DateTime nextTapTime = DateTime.MinValue;
    public float timeBetweenTaps = 0.01f;
    public int pjLvl = 1;
    /// <summary>
    /// Cleared while the cylinder turns and from a monster's death until the next rotation ends.
    /// While it is false, Tap returns 0 without dealing damage.
    /// </summary>
    public bool canITap = true;

    /// <summary>
    /// Guards the spend sound. The first assignment that does not raise gold only arms this flag,
    /// so loading a save with zero gold plays no sound.
    /// </summary>
    private bool firstLoadGold = false;
    private double _gold;

    /// <summary>
    /// An increase is added to state.totalGold as lifetime earnings; for example, going from 100 to
    /// 250 adds 150. A decrease or an equal value plays the spend sound once the flag above is
    /// armed. Every assignment refreshes the gold counter and raises GoldChanged.
    /// </summary>
    public double gold {
        get { return _gold; }
        set {
            if (value > _gold)
            {
                state.totalGold += value - _gold;
            }
            else
            {
                if (SpendGoldAudioSource != null && firstLoadGold)
                {
                    SpendGoldAudioSource.Play();
                }
                firstLoadGold = true;
            }
			_gold = value; 
			
            UpdateGoldUI();
            if (GoldChanged != null)
                GoldChanged();
        }
    }
    /// <summary>
    /// Stored directly in GameState. Only increases are added to totalRelics, so spending relics
    /// lowers relics but never the lifetime total. RelicsChanged is raised on every assignment.
    /// </summary>
    public double relics
    {
        get { return state.relics; }
        set
        {
            if (value > state.relics)
            {
                state.totalRelics += (value - state.relics);
            }
            state.relics = value;
            if (RelicsChanged != null)
                RelicsChanged();
        }
    }
    /// <summary>
    /// Same write-through rule as relics: increases count towards totalHardCurrency, and
    /// HardCurrencyChanged fires on every assignment.
    /// </summary>
    public double HardCurrency
    {
        get { return state.hardCurrency; }
        set
        {
            if (value > state.hardCurrency)
            {
                state.totalHardCurrency += (value - state.hardCurrency);
            }
            state.hardCurrency = value;
            if (HardCurrencyChanged != null)
                HardCurrencyChanged();
        }
    }
    /// <summary>
    /// Hero DPS, refreshed once per second by TrackingAndUpdateTotalDPS. GetTapDamage adds a share
    /// of it to tap damage.
    /// </summary>
    public double heroDamage = 0;
    /// <summary>
    /// Sum of all damage applied through damageMonster since the last one-second tick. The tracker
    /// folds it into TotalDPS and then resets it to zero.
    /// </summary>
    public double TotalDamageInLastSecond = 0;
    public double TotalDPS = 0;
    public FusionController FusionHeroes;

    public GameObject BallonPrefab;
    public GameObject BalloonContainer;

    public Vector3 BallonInitialPosition;

    public Image Fade;

    public Transform DeathLightning;

    #region Post Goldpendiente en Juego
    public Transform ColliderMonster;
    /// <summary>
    /// Offline gold waiting to be claimed, before bonuses. It is mirrored in PlayerPrefs under
    /// pendingGold so it survives restarts. GiveMeMyPendingGold applies the gold multipliers only
    /// when it pays it out.
    /// </summary>
    public double pendingGold = 0;
    #endregion

    /// <summary>
    /// Round-trip format with seconds and the UTC offset. It is used both to write and to read the
    /// saved gold timestamp.
    /// </summary>
    private const string DateTimeOffsetFormatString = "yyyy-MM-ddTHH:mm:sszzz";
    public DateTime goldDate;
    
    /// <summary>
    /// String view of goldDate for PlayerPrefs. A null or empty value sets goldDate to the current
    /// time, which makes the offline gap zero; any other value is parsed with the invariant
    /// culture.
    /// </summary>
    public string lastGoldSavedDate
    {
        get { return goldDate.ToString(DateTimeOffsetFormatString); }
        set { goldDate = string.IsNullOrEmpty(value) ? DateTime.Now : DateTime.Parse(value, CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// Each flag records whether the matching effect has already been seen as inactive. Update uses
    /// them to raise HardCurrencyChanged every frame while an effect runs, and one last time when
    /// it ends.
    /// </summary>
    private bool checkProtectHeroesUpdate;
    private bool checkPotionRayoUpdate;
    private bool checkZantetsukenUpdate;

    /// <summary>
    /// Set from a monster's death (StartDeathAnimation) or from entering the boss, and cleared when
    /// Update sees the rotation done and a living monster. While it is set, damageMonster ignores
    /// all damage and GoToBoss and LeaveBoss ignore button presses.
    /// </summary>
    public bool monsterInvulnerable;

    /// <summary>
    /// Marks that the pending balloon was launched by LaunchFairyAtStartOnlyOnce. ClaimFairy then
    /// records the claim time and limits the prize to a start-up choice.
    /// </summary>
    private bool waiting_claim_AtStart = false;
    private float LastTimeAds = 0;

    public PowerSuperHit PWSuperHit;
    public PowerClone PWClone;
    public PowerBattleCry PWBattleCry;
    public PowerCriticalPower PWCriticalPower;
    public PowerPlayerDamage PWPlayerDamage;
    public PowerHandOfMidas PWHandOfMidas;
    public Goldx2WithAdButton Goldx2Ad;

    public Transform cameraUITransform; //Para evitar que la cámara del boss se pixele
    /// <summary>
    /// Camera UI position captured in Awake and restored by resetPosition.
    /// </summary>
    private Vector3 cameraPostion;
    private Tweener tw;
    private bool isCritical;


    public Sprite handImage;

    /// <summary>
    /// Time.time of the last coin sound. Both coin sound methods share it, so the two sounds never
    /// play within half a second of each other.
    /// </summary>
    private float lastCoinSound;

    /// <summary>
    /// Starts at the current time, so the storm potion reads as inactive. PocionRayoCoroutine moves
    /// it 30 seconds ahead.
    /// </summary>
    private DateTime PocionRayoFinishTime = DateTime.Now;
   

    #region Pirateria
    /// <summary>
    /// Stays false until CheckQA_ID finds a match. Every QAPANEL_ method returns at once while it
    /// is false.
    /// </summary>
    private bool QA_PANEL_UNLOCKED = false;
    public GameObject QA_PANEL;
    public InputField QA_CHECKING;
    public Text QA_PANEL_OUT;
    private int QA_PANEL_CURRENT_TAPS = 0;
    public List<GameObject> QA_Buttons;
    #endregion

    #region Boss Rush
    public GameObject BossRushAnimation;
    /// <summary>
    /// True while CoroutineBossRush is running.
    /// </summary>
    public bool isBossRushActive = false;
    public Sprite BossRushMessageIcon;
    
    #endregion

    #endregion
    #region Methods
    #region Awake-Start
    #region eventos
    /// <summary>
    /// Each event below is raised, with a null check, by the matching action in this class.
    /// MonsterDeath fires only for regular monsters and BossDeath only for bosses.
    /// </summary>
    public event Action MonsterDeath;
    public event Action BossDeath;
    public event Action HeroLevelUp;
    public event Action SuperHitUsed;
    public event Action BattleCryUsed;
    public event Action CloneUsed;
    public event Action CriticalPowerUsed;
    public event Action PlayerDamageUsed;
    public event Action HandOfMidasUsed;
    public event Action PJLeveled;
    public event Action TapDone;
    public event Action KilledGoblin;
    public event Action PoppedBalloon;
    public event Action RelicsChanged;
    public event Action ArtifactBought;
    public event Action LaunchBalloon;
    public event Action LeaveBoss_Event;
    public event Action LoseBoss_Event;
    public event Action PendingGold_Event;
    public delegate void voidDelegate();
    public event voidDelegate GoldChanged;
    public event Action HardCurrencyChanged;
    public event voidDelegate VolumeChanged;
    public event Action HeroDPSCalculated;
    public event Action PrestigioRealizado;


    #endregion
    #region Awake
    /// <summary>
    /// Runs before OnEnable, so _instance, cameraPostion and the two controller references are in
    /// place when LoadGame runs. Missing controllers are looked up on the same GameObject and only
    /// logged if they are still absent.
    /// </summary>
    public void Awake()
    {
        _instance = this;
        // Keeps the device screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        cameraPostion = cameraUITransform.position; 
        
        if (UIcontroller == null)
        {
            UIcontroller = gameObject.GetComponent<UIController>();
            if (UIcontroller == null)
            {
                Debug.LogError("El gameobject " + this.name + " no tiene el componente UIController. Añádalo right now.");
            }
        }

        if (faseManager == null)
        {
            faseManager = gameObject.GetComponent<LevelFaseManager>();
            if (faseManager == null)
            {
                Debug.LogError("El gameobject " + this.name + " no tiene el componente LevelFaseManager. Añádalo right now.");
            }
        }
    }
    #endregion

    /// <summary>
    /// Applies the language now and stores its code under Lang, which Start reads on the next
    /// launch.
    /// </summary>
    public void ChangeLanguage(Language lang)
    {
        LanguageManager.Instance.ChangeLanguage(lang.ToString());
        PlayerPrefs.SetString("Lang", lang.ToString());
    }

    /// <summary>
    /// Runs after OnEnable has loaded the save, so level and state already hold saved values when
    /// the world and cylinder are set up here.
    /// </summary>
    void Start()
    {
        LanguageManager.Instance.defaultLanguage = "en";
        
        try
        {
            // Uses the stored choice first and the device language otherwise. Any exception from
            // the lookup or the change falls back to English.
            LanguageManager.Instance.ChangeLanguage(PlayerPrefs.GetString("Lang", LanguageManager.Instance.GetSupportedSystemLanguage().languageCode));
           
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            LanguageManager.Instance.ChangeLanguage("en");
        }
        
        LanguageManager.SetDontDestroyOnLoad();

        int skinNum = ((level - 1) % 5) + 1;
        string skin = "dragon" + skinNum;

        // The world index comes from the level: level 12 loads world (12 - 1) / 5 = 2.
        StartCoroutine(UIcontroller.ShowNewLevelMsg());
        faseManager.LoadToWorld((level - 1) / 5);
        UIcontroller.StartLevelFaseAnimation();

        if (VolumeChanged != null)
        {
            VolumeChanged();
        }

        //Rotar el nivel a donde toca
        desiredCilinderRotation = -36 * (nextSpawnPoint - 1);
        if (desiredCilinderRotation < 0)
        {
            desiredCilinderRotation += 360; //Asegurar que es siempre un numero positivo
        }

        // Sets the angle directly, without waiting for the tween started above. It points to the
        // spawn point used last (the loaders advance nextSpawnPoint after use) plus the remote
        // StartingRotation offset.
        levelCilinder.transform.eulerAngles = new Vector3(0, 90, desiredCilinderRotation + RemoteParameters.GetInstance().StartingRotation);
        //Fin de rotar el nivel
        if (GoldChanged != null)
            GoldChanged();
        UpdateUI();
        // Starts the once-per-second DPS tracker, which also refreshes heroDamage for tap damage.
        StartCoroutine(TrackingAndUpdateTotalDPS());
        // The start-up balloon is tried only while state.FirstBalloon is false; the periodic
        // launcher runs in either case.
        if (launchingFairies)
        {
            if (!state.FirstBalloon)
            {
                StartCoroutine(LaunchFairyAtStartOnlyOnce());
            }
            StartCoroutine(fairyLauncher());

        }
        // QA buttons start hidden; only CheckQA_ID shows them.
        QA_Buttons.ForEach(o => o.SetActive(false));
        DailyRewardManager.Init(this);

        // One interstitial is scheduled per start, and only for players past both remote
        // thresholds, level and prestige count.
        if(level>=RemoteParameters.GetInstance().ShowInitialInterstitialAfterLevel && state.prestigesDone>=RemoteParameters.GetInstance().ShowInitialInterstitialAfterPrestige)
        {
            int time = RemoteParameters.GetInstance().ShowInitialInterstitialAfterSeconds;
            StartCoroutine(ShowInterstitialAfterSeconds(time));
        }
    }

    IEnumerator ShowInterstitialAfterSeconds(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        ShowInterstitial();

    }
    #endregion

    public void LaunchGoldChangedEvent()
    {
        if (GoldChanged != null)
            GoldChanged();
    }
    /// <summary>
    /// Pays the stored offline gold with the all-gold, offline-gold and monster-gold bonuses,
    /// collected at once (autocoger) from the offline source position. It then zeroes both the
    /// field and its PlayerPrefs copy and hides the button, so the same gold cannot be claimed
    /// twice.
    /// </summary>
    public void GiveMeMyPendingGold()
    {
        SpawnCoins(pendingGold * Bonuses.AllGold * Bonuses.OfflineGold * Bonuses.MonstersGold, OfflineCoinSource.transform.position, true);
        pendingGold = 0;
        PlayerPrefs.SetString("pendingGold", pendingGold.ToString());
        PendingGoldButton.SetActive(false);
    }

    /// <summary>
    /// Each frame it adds play time, keeps timed-effect listeners refreshed and runs the deferred
    /// offline-gold check. It also clears monsterInvulnerable once the cylinder has stopped and the
    /// current monster is alive.
    /// </summary>
    void Update()
    {
        #region Actualización de Protect Héroes
        state.totalTimePlayed += Time.deltaTime;
        // While hero protection runs, each frame raises HardCurrencyChanged and leaves the flag
        // false. On the first frame after it expires the event fires once more and the flag
        // becomes true, so later frames skip the block until the effect starts again.
        if (isProtectHeroesActive() || !checkProtectHeroesUpdate)
        {
            if (HardCurrencyChanged != null)
            {
                HardCurrencyChanged();
            }
            checkProtectHeroesUpdate = !isProtectHeroesActive();

        }

        if (isPocionRayoActive() || !checkPotionRayoUpdate)
        {
            if (HardCurrencyChanged != null)
            {
                HardCurrencyChanged();
            }
            checkPotionRayoUpdate = !isPocionRayoActive();

        }

        if (isZantetsukenActive() || !checkZantetsukenUpdate)
        {
            if (HardCurrencyChanged != null)
            {
                HardCurrencyChanged();
            }
            checkZantetsukenUpdate = !isZantetsukenActive();

        }
        #endregion

        // The check runs here rather than inside OnApplicationPause, so it happens once the app is
        // active again and uses the current time.
        if (needToCheckPendingGold)
        {
            CheckPendingGold();
            needToCheckPendingGold = false;
        }

        // Nothing below runs while the cylinder turns, so the monster stays invulnerable until it
        // reaches its place.
        if (!levelRotationAchieved)
            return;

        if (currentMonster != null && !currentMonster.GetComponent<Monster>().dead)
        {
            monsterInvulnerable = false;
        }
    }
    /// <summary>
    /// Keyboard shortcuts for testing. E adds 1000 and then multiplies by 5000, so 0 gold becomes
    /// 5,000,000 and 10 gold becomes 5,050,000.
    /// </summary>
    public void ProcessCheatKeys()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            relics += 100;
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            gold += 1000;
            gold *= 5000;
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            HardCurrency += 100;
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Debug.Log("Relics: " + relics);
        }
		if (Input.GetKeyDown(KeyCode.M))
        {
            launchRandomFairy();
        }
    }
    /// <summary>
    /// Runs after every Update of the frame. A component that handled Escape in its own Update can
    /// therefore set escKeyManaged first and suppress the exit dialog.
    /// </summary>
    void LateUpdate()
    {
        #region LoLateUpdate Out
        if (Input.GetKeyDown(KeyCode.Escape) && !escKeyManaged)
        {
            UIcontroller.ShowExitDialog();
        }

        escKeyManaged = false;
        #endregion
    }

    /// <summary>
    /// UI tap entry point. It taps only while the UI controller's anyTapIsATap is off, and then
    /// with the normal rate limit.
    /// </summary>
    public void ControlledTap()
    {
        if (!UIcontroller.anyTapIsATap)
        {
            Tap();
        }
    }

    /// <summary>
    /// Tap damage for a player level L. The base is L * tapDamageBase^L, scaled by AllDamage, plus
    /// DPSToTapDamage times the current hero DPS. The sum is multiplied by TapDamage, and by (1 +
    /// damageMultiplier) while the player-damage power runs. With a base of 1.1, level 10, all
    /// bonuses at 1 and no hero share: 10 * 1.1^10 ≈ 25.9. Results below 1 are raised to 1.
    /// </summary>
    public double GetTapDamage(int yamiLevel)
    {
        double baseDamage = yamiLevel * Math.Pow(RemoteParameters.GetInstance().tapDamageBase, yamiLevel);
        double damage = Bonuses.TapDamage * (baseDamage * Bonuses.AllDamage + Bonuses.DPSToTapDamage * heroDamage) * (PWPlayerDamage.active ? 1d + PWPlayerDamage.damageMultiplier : 1d);
        if (damage < 1)
        {
            damage = 1;
        }
        return damage;
    }

    public double GoldCostToPJNextLevel()
    {
        return GoldCostToPJLevel(pjLvl);
    }

    /// <summary>
    /// Cost of buying level lvl: discount * min(tapCostSlowDownLevel, initialPlayerCostOffset +
    /// lvl) * playerUpgradeBase^lvl, rounded up. The linear factor grows with the level until it
    /// reaches the slow-down cap; after that only the exponential part grows. With discount 1,
    /// offset 5, cap 20 and base 2, level 3 costs 1 * min(20, 8) * 8 = 64.
    /// </summary>
    public double GoldCostToPJLevel(int lvl)
    {
        double cost = Bonuses.AllPurchaseDiscount * Math.Min(RemoteParameters.GetInstance().tapCostSlowDownLevel, RemoteParameters.GetInstance().initialPlayerCostOffset + lvl) * Math.Pow(RemoteParameters.GetInstance().playerUpgradeBase, lvl);
        return Math.Ceiling(cost);
    }

    /// <summary>
    /// First level at which the linear factor above is capped (tapCostSlowDownLevel -
    /// initialPlayerCostOffset). The multi-level formulas below match the per-level costs only from
    /// this level on.
    /// </summary>
    public int LevelTo2ndCurveUpgradeCost()
    {
        return RemoteParameters.GetInstance().tapCostSlowDownLevel - RemoteParameters.GetInstance().initialPlayerCostOffset;
    }

    /// <summary>
    /// Closed form of the geometric sum of per-level costs once the cap applies: cap * base^start *
    /// (base^n - 1) / (base - 1). With cap 20, base 2, start 15 and n 3 it gives 20 * 32768 * 7 =
    /// 4,587,520, the same as 20 * (2^15 + 2^16 + 2^17). Below the cap level it logs a warning and
    /// still returns this value.
    /// </summary>
    public double GetUpgradeCostByMultiLevels(int lvlStart, int levels)
    {
        if (lvlStart < LevelTo2ndCurveUpgradeCost())
        {
            Debug.LogWarning("necesitas levear para usar este metodo");
        }
        double cost = Bonuses.AllPurchaseDiscount * RemoteParameters.GetInstance().tapCostSlowDownLevel * Math.Pow(RemoteParameters.GetInstance().playerUpgradeBase, lvlStart) * (Math.Pow(RemoteParameters.GetInstance().playerUpgradeBase, levels) - 1) / (RemoteParameters.GetInstance().playerUpgradeBase - 1);
        return Math.Ceiling(cost);
    }

    public double GetUpgradeCostByMultiLevels(int lvls)
    {
        return GetUpgradeCostByMultiLevels(pjLvl, lvls);
    }

    /// <summary>
    /// Inverse of GetUpgradeCostByMultiLevels: n = log(gold * (base - 1) / (discount * cap *
    /// base^start) + 1) / log(base), truncated to a whole count. With the numbers above, 4,587,520
    /// gold gives log2(7 + 1) = 3 levels, and any amount short of that, down to the two-level cost,
    /// gives 2.
    /// </summary>
    public int GetNumLevelsToUnlockByGivenGoldAmount(int lvlStart, double gold)
    {
        double levels = Math.Log(gold * (RemoteParameters.GetInstance().playerUpgradeBase - 1) / (Bonuses.AllPurchaseDiscount * RemoteParameters.GetInstance().tapCostSlowDownLevel * Math.Pow(RemoteParameters.GetInstance().playerUpgradeBase, lvlStart)) + 1) / Math.Log(RemoteParameters.GetInstance().playerUpgradeBase);
        return (int)levels;
    }

    public int GetNumLevelsToUnlockByGivenGoldAmount(double gold)
    {
        return GetNumLevelsToUnlockByGivenGoldAmount(pjLvl, gold);
    }

    /// <summary>
    /// Handles one tap and returns the damage dealt. It returns 0 when rate-limited or when tapping
    /// is blocked. overrideTapLimit skips only the time gate, not the canITap check.
    /// </summary>
    public double Tap(bool overrideTapLimit = false)
    {
        if (!overrideTapLimit && DateTime.Now < nextTapTime)
        {
            return 0;
        }
        // The window moves forward before the canITap check, so a tap rejected during a rotation
        // still counts towards the rate limit.
        nextTapTime = DateTime.Now.AddSeconds(timeBetweenTaps);

        if (!canITap)
        {
            return 0;
        }

        // Counted only for taps that pass both gates. TapDone fires before the damage is applied.
        totalTaps++;
        state.totalTaps++;
        if (TapDone != null)
            TapDone();

        double damage = DamagePerTap();
        isCritical = false;
        // Critical chance is the remote base plus the critical bonus, plus the critical power's
        // multiplier while that power runs. For example, 0.05 + 0.02 + 0.1 gives a 17% chance.
        if (Random.value < RemoteParameters.GetInstance().BaseCriticalChance + Bonuses.CriticalChance + (PWCriticalPower.active ? PWCriticalPower.criticalMultiplier : 0f))
        {
            state.totalCriticals++;
            // The critical multiplier is uniform between the remote minimum and maximum, then
            // scaled by the critical damage bonus. With a range of 2 to 4 and a bonus of 1, a
            // critical does between two and four times the tap.
            damage *= Random.value * (RemoteParameters.GetInstance().BaseCriticalDamageMax - RemoteParameters.GetInstance().BaseCriticalDamageMin) + RemoteParameters.GetInstance().BaseCriticalDamageMin;
            damage *= Bonuses.CriticalDamage;
            currentMonsterMonster.PlaySoundHit();
            CameraShake(faseManager.actualLevelFase.tw);
            isCritical = true;
        }

        // In debug mode each tap is multiplied by 1e16. LoadGame turns the mode off, and
        // CHANGEEBUGMODE or ChangeDebugMode flips it.
        if (DEBUGMODE)
        {
            damage *= 1e16;
        }

        PlaySlashSound();
        // Taps pass both showDamageIndicator and damageAnimationON as true, which is what lets
        // Hand of Midas drop coins per tap in damageMonster.
        damageMonster(damage, true, true, isCritical);
        PJ.AnimationStartAttack();
        return damage;
    }

    /// <summary>
    /// Picks one of the slash clips at random. The int overload of Random.Range excludes the upper
    /// bound, so every index from 0 to Count - 1 can be chosen.
    /// </summary>
    public void PlaySlashSound()
    {
        slashSounds[Random.Range(0, slashSounds.Count)].Play();
    }

    public double DamagePerTap()
    {
        return GetTapDamage(pjLvl);
    }

    IEnumerator CamaraLenta(float timeScale, float duracion)
    {
        yield return new WaitForSeconds(duracion);
    }

    /// <summary>
    /// Single path for all damage from taps and perks. It does nothing while damage is disabled,
    /// while the monster is invulnerable, while the cylinder turns or once the monster is dead.
    /// Otherwise it applies the boss bonus, counts the damage for DPS, lowers currentLife and
    /// starts monsterDeath once life reaches zero or below.
    /// </summary>
    public void damageMonster(double ammount, bool showDamageIndicator = false, bool damageAnimationON = true, bool isCritical = false, bool isFromMeteorShower = false)
    {
        if (!CanDamage)
        {
            return;
        }
        if (monsterInvulnerable || !levelRotationAchieved)
        {
            return;
        }
        if (currentLife <= 0)
        {
            return;
        }

        // The hurt animation is skipped only for silent hits that do not kill. This kill test uses
        // the amount before the boss bonus below is applied.
        if (damageAnimationON || currentLife - ammount <= 0)
        {
            currentMonsterMonster.AnimationStartDamaged();
        }

        if (fightingAgainstBoss)
        {
            ammount *= Bonuses.BossDamage;
        }

        // Hand of Midas drops a single coin worth goldBonus times a kill's gold. It does so only
        // for hits that show an indicator, animate and do not come from the meteor shower.
        if (PWHandOfMidas.active && showDamageIndicator && damageAnimationON && isFromMeteorShower == false)
        {
            SpawnGoldCoinsMonsterDeath(PWHandOfMidas.goldBonus, true);
        }

        if (currentLife - ammount <= 0 && fightingAgainstBoss)
        {
            StartCoroutine(CamaraLenta(0.2f, 0.6f));

        }

        // Counted after the boss bonus, so TotalDPS reflects the damage actually dealt.
        TotalDamageInLastSecond += ammount;
        currentLife -= ammount;
        // CanDamage is cleared before monsterDeath, so any further hit in the same frame is
        // rejected by the first guard.
        if (currentLife <= 0)
        {
            CanDamage = false;
            monsterDeath();
        }
        UIcontroller.ReloadHP();
        if (showDamageIndicator)
        {
            damageIndicatorPool.SendIndicator(ammount, isCritical);
        }
    }

    /// <summary>
    /// Handles a kill. It blocks taps and may show an interstitial. For a regular monster it
    /// updates the kill counters and events; for a boss it does the win bookkeeping. It then
    /// records the monster's name in the state and starts the death sequence.
    /// </summary>
    public void monsterDeath()
    {
        canITap = false;

        // monstersLeft is read before this kill is counted, so with 10 monsters this fires on the
        // seventh kill. The level must also be at or past ShowInterstitialAfterLevel and a whole
        // number of ShowInterstitialFrequency steps beyond it; with 5 and 3 that means levels 5,
        // 8, 11 and so on.
        if (monstersLeft == 4 && (level - RemoteParameters.GetInstance().ShowInterstitialAfterLevel) % RemoteParameters.GetInstance().ShowInterstitialFrequency == 0 && level >= RemoteParameters.GetInstance().ShowInterstitialAfterLevel)
        {
            ShowInterstitial();
        }

        // monstersKilled is incremented before the FTUE check, so the first kill reports step 1.
        // It is clamped afterwards, so kills past the target, made while farming after leaving the
        // boss, keep it at monstersToKill.
        if (!fightingAgainstBoss)
        {
            monstersKilled++;
            CheckFTUEMonstersKilled();
            state.totalMonstersKilled++;
            if (monstersKilled > monstersToKill)
                monstersKilled = monstersToKill;

            if (MonsterDeath != null)
                MonsterDeath();
            if (currentMonsterIsGoblin)
            {
                state.totalGoblinsKilled++;
                if (KilledGoblin != null)
                    KilledGoblin();
            }
            
        }
        else
        {
            // A boss win resets both boss-loss counters. ClaimFairy counts prizes shown only while
            // consecutiveBossLossesOrAbandon is above zero.
            AnalyticsEventLauncher.EndBossBattle(AnalyticsEventLauncher.EndBossBattleOutcome.Win);
            state.totalBossKilled++;
            state.consecutiveBossLossesOrAbandon = 0;
            state.prizesShowedSinceBossLostOrAbandoned = 0;
            if (BossDeath != null)
                BossDeath();

            if (heroJustDied)
            {
                heroJustDied = false;
                heroKillPanel.UpdateHeroData(lastHeroDied);
                heroKillPanel.gameObject.SetActive(true);
            }
        }
        
        // Recorded by the monster's name key, for regular monsters and bosses alike.
        state.KilledMonster(currentMonsterMonster.monsterNameKey);
        StartCoroutine(StartDeathAnimation());
    }

    /// <summary>
    /// Reports tutorial steps only on the first playthrough (no prestige done) and only for levels
    /// 1 to 10; higher levels report nothing.
    /// </summary>
    void CheckFTUEMonstersKilled()
    {
        if (state.prestigesDone > 0) return;
        switch (level)
        {
            case 1:
                FTUEKillMonsterFase1();
                break;
            case 2:
                FTUEKillMonsterFase2();
                break;
            case 3:
                FTUEKillMonsterFase3();
                break;
            case 4:
                FTUEKillMonsterFase4();
                break;
            case 5:
                FTUEKillMonsterFase5();
                break;
            case 6:
                FTUEKillMonsterFase6();
                break;
            case 7:
                FTUEKillMonsterFase7();
                break;
            case 8:
                FTUEKillMonsterFase8();
                break;
            case 9:
                FTUEKillMonsterFase9();
                break;
            case 10:
                FTUEKillMonsterFase10();
                break;
        }
    }

    /// <summary>
    /// Reports one step for each kill count from 1 to 9, and the default step for any other count.
    /// The methods for levels 2 to 10 have the same shape for their own level.
    /// </summary>
    void FTUEKillMonsterFase1()
    {
        switch (monstersKilled)
        {
            case 1:
                AnalyticsEventLauncher.FTUE("6:kill_1_1");
                break;
            case 2:
                AnalyticsEventLauncher.FTUE("7:kill_1_2");
                break;
            case 3:
                AnalyticsEventLauncher.FTUE("8:kill_1_3");
                break;
            case 4:
                AnalyticsEventLauncher.FTUE("9:kill_1_4");
                break;
            case 5:
                AnalyticsEventLauncher.FTUE("10:kill_1_5");
                break;
            case 6:
                AnalyticsEventLauncher.FTUE("14:kill_1_6");
                break;
            case 7:
                AnalyticsEventLauncher.FTUE("15:kill_1_7");
                break;
            case 8:
                AnalyticsEventLauncher.FTUE("16:kill_1_8");
                break;
            case 9:
                AnalyticsEventLauncher.FTUE("17:kill_1_9");
                break;
            default:
                AnalyticsEventLauncher.FTUE("18:kill_1_10");
                break;
        }
    }
    void FTUEKillMonsterFase2()
    {
        switch (monstersKilled)
        {
            case 1:
                AnalyticsEventLauncher.FTUE("21:kill_2_1");
                break;
            case 2:
                AnalyticsEventLauncher.FTUE("22:kill_2_2");
                break;
            case 3:
                AnalyticsEventLauncher.FTUE("23:kill_2_3");
                break;
            case 4:
                AnalyticsEventLauncher.FTUE("24:kill_2_4");
                break;
            case 5:
                AnalyticsEventLauncher.FTUE("25:kill_2_5");
                break;
            case 6:
                AnalyticsEventLauncher.FTUE("26:kill_2_6");
                break;
            case 7:
                AnalyticsEventLauncher.FTUE("27:kill_2_7");
                break;
            case 8:
                AnalyticsEventLauncher.FTUE("28:kill_2_8");
                break;
            case 9:
                AnalyticsEventLauncher.FTUE("29:kill_2_9");
                break;
            default:
                AnalyticsEventLauncher.FTUE("30:kill_2_10");
                break;
        }
    }
    void FTUEKillMonsterFase3()
    {
        switch (monstersKilled)
        {
            case 1:
                AnalyticsEventLauncher.FTUE("33:kill_3_1");
                break;
            case 2:
                AnalyticsEventLauncher.FTUE("34:kill_3_2");
                break;
            case 3:
                AnalyticsEventLauncher.FTUE("35:kill_3_3");
                break;
            case 4:
                AnalyticsEventLauncher.FTUE("36:kill_3_4");
                break;
            case 5:
                AnalyticsEventLauncher.FTUE("37:kill_3_5");
                break;
            case 6:
                AnalyticsEventLauncher.FTUE("38:kill_3_6");
                break;
            case 7:
                AnalyticsEventLauncher.FTUE("39:kill_3_7");
                break;
            case 8:
                AnalyticsEventLauncher.FTUE("40:kill_3_8");
                break;
            case 9:
                AnalyticsEventLauncher.FTUE("44:kill_3_9");
                break;
            default:
                AnalyticsEventLauncher.FTUE("45:kill_3_10");
                break;
        }
    }
    void FTUEKillMonsterFase4()
    {
        switch (monstersKilled)
        {
            case 1:
                AnalyticsEventLauncher.FTUE("48:kill_4_1");
                break;
            case 2:
                AnalyticsEventLauncher.FTUE("52:kill_4_2");
                break;
            case 3:
                AnalyticsEventLauncher.FTUE("53:kill_4_3");
                break;
            case 4:
                AnalyticsEventLauncher.FTUE("54:kill_4_4");
                break;
            case 5:
                AnalyticsEventLauncher.FTUE("55:kill_4_5");
                break;
            case 6:
                AnalyticsEventLauncher.FTUE("56:kill_4_6");
                break;
            case 7:
                AnalyticsEventLauncher.FTUE("57:kill_4_7");
                break;
            case 8:
                AnalyticsEventLauncher.FTUE("58:kill_4_8");
                break;
            case 9:
                AnalyticsEventLauncher.FTUE("59:kill_4_9");
                break;
            default:
                AnalyticsEventLauncher.FTUE("60:kill_4_10");
                break;
        }
    }
    void FTUEKillMonsterFase5()
    {
        switch (monstersKilled)
        {
            case 1:
                AnalyticsEventLauncher.FTUE("63:kill_5_1");
                break;
            case 2:
                AnalyticsEventLauncher.FTUE("64:kill_5_2");
                break;
            case 3:
                AnalyticsEventLauncher.FTUE("65:kill_5_3");
                break;
            case 4:
                AnalyticsEventLauncher.FTUE("66:kill_5_4");
                break;
            case 5:
                AnalyticsEventLauncher.FTUE("67:kill_5_5");
                break;
            case 6:
                AnalyticsEventLauncher.FTUE("68:kill_5_6");
                break;
            case 7:
                AnalyticsEventLauncher.FTUE("69:kill_5_7");
                break;
            case 8:
                AnalyticsEventLauncher.FTUE("70:kill_5_8");
                break;
            case 9:
                AnalyticsEventLauncher.FTUE("71:kill_5_9");
                break;
            default:
                AnalyticsEventLauncher.FTUE("72:kill_5_10");
                break;
        }
    }
    void FTUEKillMonsterFase6()
    {
        switch (monstersKilled)
        {
            case 1:
                AnalyticsEventLauncher.FTUE("75:kill_6_1");
                break;
            case 2:
                AnalyticsEventLauncher.FTUE("76:kill_6_2");
                break;
            case 3:
                AnalyticsEventLauncher.FTUE("77:kill_6_3");
                break;
            case 4:
                AnalyticsEventLauncher.FTUE("78:kill_6_4");
                break;
            case 5:
                AnalyticsEventLauncher.FTUE("79:kill_6_5");
                break;
            case 6:
                AnalyticsEventLauncher.FTUE("80:kill_6_6");
                break;
            case 7:
                AnalyticsEventLauncher.FTUE("81:kill_6_7");
                break;
            case 8:
                AnalyticsEventLauncher.FTUE("82:kill_6_8");
                break;
            case 9:
                AnalyticsEventLauncher.FTUE("83:kill_6_9");
                break;
            default:
                AnalyticsEventLauncher.FTUE("84:kill_6_10");
                break;
        }
    }
    void FTUEKillMonsterFase7()
    {
        switch (monstersKilled)
        {
            case 1:
                AnalyticsEventLauncher.FTUE("87:kill_7_1");
                break;
            case 2:
                AnalyticsEventLauncher.FTUE("88:kill_7_2");
                break;
            case 3:
                AnalyticsEventLauncher.FTUE("89:kill_7_3");
                break;
            case 4:
                AnalyticsEventLauncher.FTUE("90:kill_7_4");
                break;
            case 5:
                AnalyticsEventLauncher.FTUE("91:kill_7_5");
                break;
            case 6:
                AnalyticsEventLauncher.FTUE("92:kill_7_6");
                break;
            case 7:
                AnalyticsEventLauncher.FTUE("93:kill_7_7");
                break;
            case 8:
                AnalyticsEventLauncher.FTUE("94:kill_7_8");
                break;
            case 9:
                AnalyticsEventLauncher.FTUE("95:kill_7_9");
                break;
            default:
                AnalyticsEventLauncher.FTUE("96:kill_7_10");
                break;
        }
    }
    void FTUEKillMonsterFase8()
    {
        switch (monstersKilled)
        {
            case 1:
                AnalyticsEventLauncher.FTUE("99:kill_8_1");
                break;
            case 2:
                AnalyticsEventLauncher.FTUE("100:kill_8_2");
                break;
            case 3:
                AnalyticsEventLauncher.FTUE("101:kill_8_3");
                break;
            case 4:
                AnalyticsEventLauncher.FTUE("102:kill_8_4");
                break;
            case 5:
                AnalyticsEventLauncher.FTUE("103:kill_8_5");
                break;
            case 6:
                AnalyticsEventLauncher.FTUE("104:kill_8_6");
                break;
            case 7:
                AnalyticsEventLauncher.FTUE("105:kill_8_7");
                break;
            case 8:
                AnalyticsEventLauncher.FTUE("106:kill_8_8");
                break;
            case 9:
                AnalyticsEventLauncher.FTUE("107:kill_8_9");
                break;
            default:
                AnalyticsEventLauncher.FTUE("108:kill_8_10");
                break;
        }
    }
    void FTUEKillMonsterFase9()
    {
        switch (monstersKilled)
        {
            case 1:
                AnalyticsEventLauncher.FTUE("111:kill_9_1");
                break;
            case 2:
                AnalyticsEventLauncher.FTUE("112:kill_9_2");
                break;
            case 3:
                AnalyticsEventLauncher.FTUE("113:kill_9_3");
                break;
            case 4:
                AnalyticsEventLauncher.FTUE("114:kill_9_4");
                break;
            case 5:
                AnalyticsEventLauncher.FTUE("115:kill_9_5");
                break;
            case 6:
                AnalyticsEventLauncher.FTUE("116:kill_9_6");
                break;
            case 7:
                AnalyticsEventLauncher.FTUE("117:kill_9_7");
                break;
            case 8:
                AnalyticsEventLauncher.FTUE("118:kill_9_8");
                break;
            case 9:
                AnalyticsEventLauncher.FTUE("119:kill_9_9");
                break;
            default:
                AnalyticsEventLauncher.FTUE("120:kill_9_10");
                break;
        }
    }
    void FTUEKillMonsterFase10()
    {
        switch (monstersKilled)
        {
            case 1:
                AnalyticsEventLauncher.FTUE("123:kill_10_1");
                break;
            case 2:
                AnalyticsEventLauncher.FTUE("124:kill_10_2");
                break;
            case 3:
                AnalyticsEventLauncher.FTUE("125:kill_10_3");
                break;
            case 4:
                AnalyticsEventLauncher.FTUE("126:kill_10_4");
                break;
            case 5:
                AnalyticsEventLauncher.FTUE("127:kill_10_5");
                break;
            case 6:
                AnalyticsEventLauncher.FTUE("128:kill_10_6");
                break;
            case 7:
                AnalyticsEventLauncher.FTUE("129:kill_10_7");
                break;
            case 8:
                AnalyticsEventLauncher.FTUE("130:kill_10_8");
                break;
            case 9:
                AnalyticsEventLauncher.FTUE("131:kill_10_9");
                break;
            default:
                AnalyticsEventLauncher.FTUE("132:kill_10_10");
                break;
        }
    }

    /// <summary>
    /// Death sequence. It gives a relic drop at qualifying bosses, a chance of one diamond and the
    /// kill's gold, then lets the monster die. After half a second, OnFinishDeathAnimation decides
    /// what comes next.
    /// </summary>
    IEnumerator StartDeathAnimation()
    {
        // Only the fifth boss of a world (level a multiple of 5), at level 80 or above, drops
        // relics: 1 scaled by the relic bonus and split by SpawnRelics.
        if (fightingAgainstBoss && level >= 80 && level % 5 == 0)
        {
            HeroDiedTopNotification.instance.ShowNotification(HeroDiedTopNotification.reason.Relic);
            SpawnRelics(1 * Bonuses.AllRelics, coinSpawnPoint.position);
        }

        if (UnityEngine.Random.Range(0f, 1f) < Bonuses.DiamondRewardForMonsterChance)
        {
            SpawnADiamond(1);
        }

        SpawnGoldCoinsMonsterDeath(Bonuses.OnlineGold);
        currentMonsterMonster.Die();
        // Keeps the dying monster from taking more damage until Update clears the flag once the
        // next monster is in place.
        monsterInvulnerable = true;

        yield return new WaitForSeconds(0.5f);

        OnFinishDeathAnimation();

    }

    public void InstantiateSmoke()
    {
        var obj = Instantiate(deathParticles, Vector3.up * 2.1f, PJ.transform.rotation);
        obj.transform.localScale *= 1.2f;
    }

    /// <summary>
    /// Routes play after the death animation. A boss kill leads to the next level. A regular kill
    /// leads to the boss the first time the count reaches zero on this level, and to another
    /// regular monster otherwise. UpdateUI follows so the counter and buttons match the new state.
    /// </summary>
    public void OnFinishDeathAnimation()
    {
        //Si matamos a top o el boss
        if (fightingAgainstBoss == false)
        {
            //si todavia no hay que ir al boss
            if (monstersLeft == 0)
            {
                //si ya se se ha mostrado la intro al boss cargar directamente el siguiente monstruillo
                if (bossAlreadyShown)
                {
                    LoadNextMonster();
                }
                //si no se ha mostrado la intro al boss
                else
                {
                    GoToBoss(false);
                }
            }
            //si no hay que ir al boss
            else
            {
                LoadNextMonster();
            }
        }
        //Si se mata al boss, cargar el siguiente nivel
        else
        {
            UIcontroller.TimeCountDownBossText.gameObject.SetActive(false);
            LoadNextLevel();
        }

        UpdateUI();
    }

    /// <summary>
    /// Enters the boss fight. A button press is ignored while the monster is invulnerable, during a
    /// death animation or rotation, but internal calls pass userPressed false and always proceed.
    /// Damage stays off until LoadBoss has placed the boss.
    /// </summary>
    public void GoToBoss(bool userPressed = true)
    {
        if (monsterInvulnerable && userPressed)
        {
            return;
        }
        CanDamage = false;
        monsterInvulnerable = true;
		
		LoadBoss();
		fightingAgainstBoss = true;
        bossAlreadyShown = true;
		canITap = true;
        UpdateUI();
        UIcontroller.ReloadHP();
    }

    /// <summary>
    /// Replaces the current monster with the world's boss at the next spawn point. It frees the old
    /// monster and the oldest props, fills the boss's health, shifts the prop ring and turns the
    /// cylinder. It then shows the boss banner and timer and may start KillAHero.
    /// </summary>
    public void LoadBoss()
    {
        // faseManager.DestroyMonster returning false means it did not take the object, so the
        // object is destroyed here instead.
        if (currentMonster != null && !faseManager.DestroyMonster(currentMonster.gameObject))
            Destroy(currentMonster.gameObject);

        if (previousProps != null)
            faseManager.DestroyProp(previousProps, false);

        // Props form a ring of three around the cylinder: previous, current and next. Each load
        // destroys the oldest, moves current to previous and next to current, and creates a new
        // next.
        previousProps = currentProps;
        currentMaxLife = faseManager.getHPMaxOfBoss(level);
        currentLife = currentMaxLife;

        // Neighbour indices wrap both ways. With 10 spawn points and nextSpawnPoint 0, the next is
        // 1 and the last is 9.
        GameObject currentCirclePoint = monsterSpawnPoints[nextSpawnPoint];
        GameObject nextCirclePoint = monsterSpawnPoints[(nextSpawnPoint + 1) % monsterSpawnPoints.Length];
        GameObject lastCirclePoint = monsterSpawnPoints[(nextSpawnPoint - 1 + monsterSpawnPoints.Length) % monsterSpawnPoints.Length];

        currentMonster = faseManager.getPrefabActualBoss((level - 1) / 5);
        currentMonster.gameObject.SetActive(true);

        int skinNum = ((level - 1) % 5) + 1;
        string skin = "dragon" + 3;

        currentMonster.transform.position = currentCirclePoint.transform.position;
        // Multiplying by the quaternion (0, 1, 0, 0), a half turn about Y, makes the boss face the
        // opposite way from the spawn point's own orientation.
        currentMonster.transform.rotation = currentCirclePoint.transform.rotation * new Quaternion(0, 1, 0, 0);

        currentMonster.transform.parent = currentCirclePoint.transform;

        currentMonsterMonster = currentMonster.GetComponent<Monster>();
        currentMonsterMonster.ApparitionThings();

        //Cambiar los newProps y oldProps de sitio
        if (currentProps == null)
        { // En el primer caso hay que inicializar los props
            // With no props yet (first load, or after a new world cleared them), all three slots
            // are built from the world's prop set at the parents of the three spawn points.
            previousProps = faseManager.getProp((level - 1) / 5);
            previousProps.transform.parent = lastCirclePoint.transform.parent;
            previousProps.transform.position = lastCirclePoint.transform.parent.position;
            previousProps.transform.rotation = lastCirclePoint.transform.parent.rotation;
            previousProps.transform.parent = lastCirclePoint.transform.parent;
            previousProps.transform.localRotation = Quaternion.identity;
            previousProps.SetActive(true);

            currentProps = faseManager.getProp((level - 1) / 5);
            currentProps.transform.parent = currentCirclePoint.transform.parent;
            currentProps.transform.position = currentCirclePoint.transform.parent.position;
            currentProps.transform.rotation = currentCirclePoint.transform.parent.rotation;
            currentProps.transform.parent = currentCirclePoint.transform.parent;
            currentProps.SetActive(true);

            nextProps = faseManager.getProp((level - 1) / 5);
            nextProps.transform.parent = nextCirclePoint.transform.parent;
            nextProps.transform.position = nextCirclePoint.transform.parent.position;
            nextProps.transform.rotation = nextCirclePoint.transform.parent.rotation;
            nextProps.transform.parent = nextCirclePoint.transform.parent;
            nextProps.SetActive(true);
        }
        else
        {
            currentProps = nextProps;
            nextProps = faseManager.getProp((level - 1) / 5);
            nextProps.transform.parent = nextCirclePoint.transform.parent;
            nextProps.transform.position = nextCirclePoint.transform.parent.position;
            nextProps.transform.rotation = nextCirclePoint.transform.parent.rotation;
            nextProps.transform.parent = nextCirclePoint.transform.parent;
            nextProps.SetActive(true);

        }

        //Fin de camibar los newProps y oldProps de sitio

        //Rotar el nivel a donde toca
        desiredCilinderRotation = -36 * (nextSpawnPoint);
        Debug.Log("DesiredCilinderRotation: " + desiredCilinderRotation);
        // The angle above uses the index before it is advanced, so the cylinder turns to the spawn
        // point where this boss stands.
        nextSpawnPoint++;
        nextSpawnPoint = nextSpawnPoint % monsterSpawnPoints.Length;
        //Fin de rotar el nivel
        UIcontroller.TimeCountDownBossText.gameObject.SetActive(true);
        UIcontroller.BossIndicatorTextName_Text.text = LanguageManager.Instance.GetTextValue(currentMonsterMonster.monsterNameKey).ToUpper();
        // The round label comes from level % 5: levels 6 to 9 show Round 1 to 4, and level 10
        // shows Final.
        UIcontroller.BossIndicatorTextRound_Text.text = "- " + (level % 5 != 0 ? LanguageManager.Instance.GetTextValue("Round") + " " + level % 5 : LanguageManager.Instance.GetTextValue("Final")) + " -";
        UIcontroller.BossIndicatorTextContainer_animator.SetTrigger("aparicion");
        // Restarts the boss countdown for this fight.
        bossCountdown.Reset();

        // Started for every boss; KillAHero itself returns at once unless the level qualifies.
        StartCoroutine(KillAHero());
        // Damage is turned back on only here, after the boss and props are in place. The rotation
        // tween still blocks hits until it ends.
        CanDamage = true;
        AnalyticsEventLauncher.StartBossBattle(level);
    }

    /// <summary>
    /// May kill one hero during a world's final boss fight. It runs only at levels that are
    /// multiples of 5 and at or above stopReduceDamageFromLevel. The chance is BossKillHeroChance
    /// times the kill-hero bonus, with the bonus never counted below 0.5.
    /// </summary>
    public IEnumerator KillAHero()
    {
        if (level < RemoteParameters.GetInstance().stopReduceDamageFromLevel || level % 5 != 0)
            yield break;
        
        if (Random.value < RemoteParameters.GetInstance().BossKillHeroChance * Math.Max(0.5, Bonuses.KillHeroChance))
        {
            DateTime lastTime = DateTime.Now;
            // Int overload of Random.Range, so the delay is a whole number of seconds from 5 to
            // 19.
            float timeSeconds = Random.Range(5, 20);
            Debug.Log("Voy a matar a un heroe en " + timeSeconds + " segundos");
            
            bool heroAlive = true;
            
            fightingAgainstBoss = true;
            
            // Polls every frame. Leaving or finishing the boss sets fightingAgainstBoss to false,
            // which cancels the kill.
            while (DateTime.Now < lastTime.AddSeconds(timeSeconds) && heroAlive)
            {
                if (!fightingAgainstBoss)
                {
                    heroAlive = false;
                    Debug.Log("Invalidando muerte de heroe");
                }
                yield return null;
            }

            if (heroAlive == true)
            {
                Debug.Log("MATANDO =D");

                // Damage values from before the death are stored for the kill panel.
                heroKillPanel.PreDeathDPS = HeroManager.instance.GetHeroDPS();
                heroKillPanel.PreDeathDPT = DamagePerTap();

                // Sequence: a dark fade, the kill with a camera shake, a white flash, dark again,
                // then back to transparent, taking a little over a second in all.
                Fade.DOColor(new Color(0, 0, 0, 75 / 255f), 0.5f);
                yield return new WaitForSeconds(0.6f);
				
                HeroManager.instance.KillRandomHero();
                CameraShake(faseManager.actualLevelFase.tw);
				
                yield return new WaitForSeconds(0.1f);
                Fade.DOColor(new Color(1, 1, 1, 180 / 255f), 0.1f);
                yield return new WaitForSeconds(0.2f);
                Fade.DOColor(new Color(0, 0, 0, 75 / 255f), 0.2f);
                yield return new WaitForSeconds(0.3f);
                Fade.DOColor(new Color(1, 1, 1, 0), 0.1f);

            }
        }
    }

    /// <summary>
    /// Moves the lightning only along X, keeping its Y and Z, then shows it.
    /// </summary>
    public void LaunchDeathLightning(float posX)
    {
        this.DeathLightning.position = new Vector3(posX, this.DeathLightning.position.y, this.DeathLightning.position.z);
        this.DeathLightning.gameObject.SetActive(true);
    }

    /// <summary>
    /// Ends a boss fight without a win: userPressed true is an abandon from the button, false is a
    /// loss. Either way a regular monster is loaded, and because bossAlreadyShown stays true the
    /// player keeps farming monsters. The loss counter grows, and a pending hero kill panel is
    /// shown.
    /// </summary>
    public void LeaveBoss(bool userPressed = true)
    {
        if (!fightingAgainstBoss)
		{
            return;
		}

        // Button presses are ignored while the monster is invulnerable.
        if (userPressed && monsterInvulnerable)
        {
            Debug.Log(2);
            return;
        }
        UIcontroller.TimeCountDownBossText.gameObject.SetActive(false);
        CanDamage = false;
        fightingAgainstBoss = false;

        UnityEngine.Debug.Log("Load monster 3: dejamos al boss");
        LoadNextMonster(false);
        UpdateUI();
        UIcontroller.ReloadHP();

        if (userPressed)
        {
            AnalyticsEventLauncher.EndBossBattle(AnalyticsEventLauncher.EndBossBattleOutcome.Abandon);
            if (LeaveBoss_Event != null)
                LeaveBoss_Event();
        }
        else
        {
            AnalyticsEventLauncher.EndBossBattle(AnalyticsEventLauncher.EndBossBattleOutcome.Lose);
            HeroDiedTopNotification.instance.ShowNotification(HeroDiedTopNotification.reason.LostBattle);

            if (LoseBoss_Event != null)
                LoseBoss_Event();
        }

        // Losses and abandons are counted alike; a boss win resets the count to zero in
        // monsterDeath.
        state.consecutiveBossLossesOrAbandon++;

        if (heroJustDied)
        {
            heroJustDied = false;
            heroKillPanel.UpdateHeroData(lastHeroDied);
            heroKillPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Turns a relic amount into several pickups, the same way SpawnCoins does. It takes 99% of the
    /// amount, rounded and at least 1, and splits it over 2 to 6 pickups (12 for bosses, goblins or
    /// maxCoins). When the amount is not above the pickup count, each pickup is worth one relic.
    /// </summary>
    public void SpawnRelics(double relicToSpawn, Vector3 position, bool autocoger = false, bool maxCoins = false)
    {
        relicToSpawn *= 0.99;
        relicToSpawn = Math.Round(relicToSpawn);
        if (relicToSpawn < 1)
        {
            relicToSpawn = 1;
        }

        int monedas = UnityEngine.Random.Range(2, 7);
        if (maxCoins || fightingAgainstBoss || currentMonsterIsGoblin)
        {
            monedas = 12;
        }
        if (relicToSpawn > monedas)
        {
            for (int i = 0; i < monedas; i++)
            {
                SpawnARelic(Math.Round(relicToSpawn / monedas), position, autocoger);
            }

            if (relicToSpawn % monedas != 0)
            {
                SpawnARelic(relicToSpawn - (Math.Round(relicToSpawn / monedas) * monedas), position, autocoger);
            }
        }
        else
        {
            for (int i = 1; i <= relicToSpawn; i++)
            {
                SpawnARelic(1, position, autocoger);
            }
        }
    }


    /// <summary>
    /// Each pickup reports its own value to analytics as a boss relic. It is then collected at once
    /// when autocoger is set, and launched with a random sideways and upward velocity.
    /// </summary>
    public void SpawnARelic(double value, Vector3 position, bool autocoger = false)
    {
        var coin = Instantiate(relicPrefab, position, coinSpawnPoint.rotation).GetComponent<Relic>();
        AnalyticsEventLauncher.RelicsEarned(AnalyticsEventLauncher.RelicSources.Boss, (int)value, level);
        coin.value = value;
        if (autocoger)
            coin.GetCoin();
        coin.GetComponent<Rigidbody>().velocity = (new Vector2(Random.Range(-2.5f, 2.5f), Random.Range(0, 5f)));
    }

    /// <summary>
    /// Splits a gold amount over several coin pickups. The amount is first cut to 99% and rounded,
    /// then shared over 2 to 6 coins (12 for bosses, goblins or maxCoins).
    /// </summary>
    public void SpawnCoins(double goldToSpawn, Vector3 position, bool autocoger = false, bool maxCoins = false)
    {
        goldToSpawn *= 0.99;
        goldToSpawn = Math.Round(goldToSpawn);
        // Every gold drop pays at least one coin of 1.
        if (goldToSpawn < 1)
        {
            goldToSpawn = 1;
        }

        // Int overload of Random.Range: 2 to 6 coins, the upper bound excluded.
        int monedas = UnityEngine.Random.Range(2, 7);
        if (maxCoins || fightingAgainstBoss || currentMonsterIsGoblin)
        {
            monedas = 12;
        }
        // For 100 gold, 99 is to be paid. With 6 coins, each is Math.Round(16.5) = 16 (banker's
        // rounding), 96 in all, so the check below adds a coin of 3 to reach 99. With 4 coins,
        // each is 25 and the coins pay 100 with no extra coin.
        if (goldToSpawn > monedas)
        {
            for (int i = 0; i < monedas; i++)
            {
                SpawnACoin(Math.Round(goldToSpawn / monedas), position, autocoger);
            }

            if (Math.Round(goldToSpawn / monedas) * monedas < goldToSpawn && goldToSpawn % monedas != 0)
            {
                SpawnACoin(goldToSpawn - (Math.Round(goldToSpawn / monedas) * monedas), position, autocoger);
            }
        }
        else
        {
            // Small amounts, at most the coin count, pay one coin of 1 per unit: 3 gold gives
            // three coins.
            for (int i = 1; i <= goldToSpawn; i++)
            {
                SpawnACoin(1, position, autocoger);
            }
        }
    }
    //Sobrecargado
    public void SpawnCoins(double goldToSpawn, bool autocoger = false, bool maxCoins = false)
    {
        SpawnCoins(goldToSpawn, coinSpawnPoint.position, autocoger, maxCoins);
    }

    /// <summary>
    /// Gold for a kill: the level's gold (the goblin value for goblins) times the all-gold and
    /// monster-gold bonuses and the given multiplier. Hand of Midas passes midas true to drop it as
    /// one coin instead of a spread.
    /// </summary>
    public void SpawnGoldCoinsMonsterDeath(double multiplier = 1, bool midas = false)
    {
        double onlineGold = faseManager.getGoldOfLevel(level, currentMonsterIsGoblin) * Bonuses.AllGold * Bonuses.MonstersGold * multiplier;
        // The scripted goblin on level 3 during the first playthrough pays a fixed 50.
        if (state.prestigesDone == 0 && level == 3 && monstersKilled == 8)
            onlineGold = 50;
        if (midas)
        {
            SpawnACoin(onlineGold);
        }
        else
        {
            SpawnCoins(onlineGold);
        }
    }

    public void SpawnACoin(double value, bool autocoger = false)
    {
        SpawnACoin(value, coinSpawnPoint.position, autocoger);
    }

    /// <summary>
    /// Instantiates one coin carrying the value. It is collected at once when autocoger is set, and
    /// launched with a random velocity.
    /// </summary>
    public void SpawnACoin(double value, Vector3 position, bool autocoger = false)
    {
        var coin = Instantiate(coinPrefab, position, coinSpawnPoint.rotation).GetComponent<Coin>();
        coin.value = value;
        if (autocoger)
            coin.GetCoin(autocoger);
        coin.GetComponent<Rigidbody>().velocity = (new Vector2(Random.Range(-2.5f, 2.5f), Random.Range(0, 5f)));
    }

    /// <summary>
    /// Splits a diamond amount over at most 20 pickups: count - 1 pickups of floor(value / count),
    /// then a last one holding the rest. 45 gives 19 pickups of 2 and one of 7; 5 gives five
    /// pickups of 1.
    /// </summary>
    public void SpawnDiamonds(double value)
    {
        int count = Math.Min((int)value, 20);//20 como tope para no lanzar mil diamantes 1 a 1 al vietnam
        double totalValue = 0;
        double cadaUno = Math.Floor(value / count);
        for (int i = 0; i < count - 1; i++)//El ultimo diamante es el que se encarga de poner el resto que queda
        {
            SpawnADiamond(cadaUno);
            totalValue += cadaUno;
        }
        if (value - totalValue > 0)
        {
            SpawnADiamond(value - totalValue);
        }
    }

    public void SpawnADiamond(double value)
    {
        SpawnADiamond(value, coinSpawnPoint.position);
    }

    /// <summary>
    /// Logs a warning when the prefab has no Diamond component, before the value is assigned.
    /// </summary>
    public void SpawnADiamond(double value, Vector3 position)
    {
        var coin = Instantiate(diamondPrefab, position, coinSpawnPoint.rotation).GetComponent<Diamond>();
        if (coin == null)
        {
            Debug.LogWarning("Diamond null");
        }
        coin.value = value;
        coin.GetComponent<Rigidbody>().velocity = (new Vector2(Random.Range(-2.5f, 2.5f), Random.Range(0, 5f)));
    }

    /// <summary>
    /// Loads the next regular monster. It hides and hands back the old one, fills health for the
    /// level, advances the prop ring and picks a goblin or the world's monster. It then turns the
    /// cylinder to the new spawn point and turns damage back on. firstTime only suppresses the
    /// arrival sound.
    /// </summary>
    public void LoadNextMonster(bool firstTime = false)
    {
        if (currentMonster != null)
        {
            // The renderer is hidden before the object is handed back, so it does not show for the
            // rest of the frame.
            currentMonster.GetComponent<MeshRenderer>().enabled = false;

            //desactivar el monstruo
            //uso el gameObject porque ya destruye al hijo
            faseManager.DestroyMonster(currentMonster.gameObject);
        }

        if (previousProps != null)
            faseManager.DestroyProp(previousProps, false);

        previousProps = currentProps;
        // Health comes from the level; the HP bar is refreshed once more after it is filled.
        currentMaxLife = faseManager.getHPMaxOfLevel(level);
        currentLife = currentMaxLife;
        UIcontroller.ReloadHP();

        GameObject currentCirclePoint = monsterSpawnPoints[nextSpawnPoint];
        GameObject nextCirclePoint = monsterSpawnPoints[(nextSpawnPoint + 1) % monsterSpawnPoints.Length];
        GameObject lastCirclePoint = monsterSpawnPoints[(nextSpawnPoint - 1 + monsterSpawnPoints.Length) % monsterSpawnPoints.Length];

        if (currentProps == null)
        { // En el primer caso hay que inicializar los props
            // First build of the ring: each prop is parented to its spawn point's parent and given
            // zero local rotation.
            previousProps = faseManager.getProp((level - 1) / 5);
            previousProps.transform.parent = lastCirclePoint.transform.parent;
            previousProps.transform.position = lastCirclePoint.transform.parent.position;
            previousProps.transform.rotation = lastCirclePoint.transform.parent.rotation;
            previousProps.transform.parent = lastCirclePoint.transform.parent;
            previousProps.transform.localRotation = Quaternion.identity;
            previousProps.SetActive(true);

            currentProps = faseManager.getProp((level - 1) / 5);
            currentProps.transform.parent = currentCirclePoint.transform.parent;
            currentProps.transform.position = currentCirclePoint.transform.parent.position;
            currentProps.transform.rotation = currentCirclePoint.transform.parent.rotation;
            currentProps.transform.parent = currentCirclePoint.transform.parent;
            currentProps.transform.localRotation = Quaternion.identity;
            currentProps.SetActive(true);

            nextProps = faseManager.getProp((level - 1) / 5);
            nextProps.transform.parent = nextCirclePoint.transform.parent;
            nextProps.transform.position = nextCirclePoint.transform.parent.position;
            nextProps.transform.rotation = nextCirclePoint.transform.parent.rotation;
            nextProps.transform.parent = nextCirclePoint.transform.parent;
            nextProps.transform.localRotation = Quaternion.identity;
            nextProps.SetActive(true);
        }
        else
        {
            // Usual case: next becomes current, and a fresh prop is placed at the next spawn
            // point.
            currentProps = nextProps;
            nextProps = faseManager.getProp((level - 1) / 5);

            nextProps.transform.position = nextCirclePoint.transform.parent.position;
            nextProps.transform.rotation = nextCirclePoint.transform.parent.rotation;
            nextProps.transform.parent = nextCirclePoint.transform.parent;
            nextProps.SetActive(true);
        }

        // && binds tighter than ||. On the first playthrough, a goblin is forced at level 3 when 7
        // monsters are already dead; that eighth monster is the one whose gold
        // SpawnGoldCoinsMonsterDeath fixes at 50. Otherwise goblins appear at random only above
        // level 10, with the remote probability times the goblin bonus.
        if ((state.prestigesDone == 0) && level == 3 && monstersKilled == 7 || UnityEngine.Random.Range(0f, 1f) < RemoteParameters.GetInstance().monsterGoblinApparitionProbability * Bonuses.GlobinAppearance && level > 10)
        {
            // Goblins are new instances. Regular monsters instead come from faseManager already
            // built and are only positioned and activated.
            currentMonster = Instantiate(faseManager.monsterGoblin, currentCirclePoint.transform.position, currentCirclePoint.transform.rotation * new Quaternion(0, 1, 0, 0));
            currentMonster.transform.parent = currentCirclePoint.transform;
            currentMonsterIsGoblin = true;
        }
        else
        {
            currentMonster = faseManager.getPrefabActualEneny((level - 1) / 5);
            currentMonster.transform.parent = currentCirclePoint.transform;
            currentMonster.transform.position = currentCirclePoint.transform.position;
            currentMonster.transform.rotation = currentCirclePoint.transform.rotation * new Quaternion(0, 1, 0, 0);
            currentMonster.SetActive(true);
            currentMonsterIsGoblin = false;
        }

        currentMonsterMonster = currentMonster.GetComponent<Monster>();
        // The dead flag is cleared before ApparitionThings, so Update treats the monster as alive
        // once the rotation ends.
        currentMonsterMonster.dead = false;
        currentMonsterMonster.ApparitionThings();

        //Esto es por la animacion de subir las cosas
        currentMonster.transform.parent = currentCirclePoint.transform;

        //Rotar el nivel a donde toca
        desiredCilinderRotation = -36 * nextSpawnPoint;
        if (desiredCilinderRotation < 0)
        {
            desiredCilinderRotation += 360; //Asegurar que es siempre un numero positivo
        }

        // Set again after the setter, so Update keeps the monster invulnerable until the rotation
        // completes.
        levelRotationAchieved = false;
        //Fin de rotar el nivel

        if (!firstTime)
            NextMonsterSound.Play();

        // Advanced after use and wrapped, so with 10 spawn points index 9 is followed by 0.
        nextSpawnPoint++;

        nextSpawnPoint = nextSpawnPoint % monsterSpawnPoints.Length;

        CanDamage = true;
        // Scripted balloon on level 4 after the first kill, if no balloon has ever been claimed.
        if (level == 4 && monstersKilled == 1 && state.totalBalloons == 0)
        {
            launchRandomFairy();
        }
        // On the first playthrough, the rating panel opens when the first monster of level 40 has
        // been killed.
        if (level == 40 && state.prestigesDone == 0 && monstersKilled == 1)
        {
            UIcontroller.RateThisPanel.SetActive(true);
        }
    }

    public event Action LevelReached;

    public void LoadNextLevel()
    {
        StartCoroutine(LoadNextLevelRoutine());
    }

    /// <summary>
    /// Advances one level after a boss win. On the first level of a new world it fades, loads the
    /// world and drops the old props, so the next load builds a fresh ring from the new world's
    /// set. It then records the max level, loads a monster or the boss, raises LevelReached and
    /// saves.
    /// </summary>
    public IEnumerator LoadNextLevelRoutine()
    {
        fightingAgainstBoss = false;
        bossAlreadyShown = false;
        monstersKilled = 0;

        // The level is incremented before the score report, so the leaderboard receives the newly
        // reached level.
        level++;
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(level, "LEADERBOARD_ID_PLACEHOLDER", (success) => {  });
        }
        // level % 5 == 1 marks levels 6, 11, 16 and so on, the first level of each later world;
        // Start loads the world for level 1.
        if (level % 5 == 1) //new world
        {
            StartCoroutine(UIcontroller.ShowNewLevelMsg());
            faseManager.whiteFade.gameObject.SetActive(true);
            faseManager.whiteFade.SetTrigger("FadeIn");
            yield return new WaitForSeconds(.7f);
            faseManager.LoadToWorld((level - 1) / 5);
            AnalyticsEventLauncher.NewWorld((level - 1) / 5);

            Destroy(currentProps.gameObject);
            Destroy(nextProps.gameObject);
            currentProps = null;
            nextProps = null;

            yield return new WaitForEndOfFrame();
            faseManager.whiteFade.gameObject.SetActive(false);
            faseManager.whiteFade.SetTrigger("FadeOut");

        }
        nextLevelFase();

        //Mira si hay que cargar el boss o el monstruillo.
        if (monstersLeft == 0)
        {
            // monstersKilled was just set to 0, so this branch runs only when monstersToKill is 0
            // or less. During a boss rush with the default 10, that sends each new level straight
            // to its boss.
            GoToBoss(false);
        }
        else
        {
            LoadNextMonster();
        }

        int skinNum = ((level - 1) % 5) + 1;
        string skin = "dragon" + skinNum;

        if (LevelReached != null)
        {
            LevelReached();
        }

        // Saved after the new monster is loaded, so a restart resumes on the new level.
        SaveData();
        yield return null;
    }

    public void UpdateGoldUI()
    {
        UIcontroller.UpdateGoldCount();
    }

    /// <summary>
    /// Shows the kill counter while monsters remain and hides it otherwise.
    /// ActivateGoToBossOrLeaveButtonInTime sets the boss buttons once the cylinder stops.
    /// </summary>
    public void UpdateUI()
    {
        StopCoroutine(ActivateGoToBossOrLeaveButtonInTime(1.5f));
        StartCoroutine(ActivateGoToBossOrLeaveButtonInTime(1.5f));

        if (monstersLeft <= 0)
        {
            UIcontroller.MonsterCountImage.gameObject.SetActive(false);
            UIcontroller.MonsterCountBackground.gameObject.SetActive(false);
            UIcontroller.CountMonsterText.gameObject.SetActive(false);
        }
        else
        {
            UIcontroller.CountMonsterText.gameObject.SetActive(true);
            UIcontroller.MonsterCountImage.gameObject.SetActive(true);
            UIcontroller.MonsterCountBackground.gameObject.SetActive(true);
            UIcontroller.GoToBossButton.gameObject.SetActive(false);
            UIcontroller.LeaveBossButton.gameObject.SetActive(false);
            UIcontroller.SliderTimeBoss.gameObject.SetActive(false);
            UIcontroller.CountMonsterText.gameObject.SetActive(true);
            UIcontroller.CountMonsterText.text = monstersKilled + "/" + monstersToKill;

        }
    }

    /// <summary>
    /// Keeps all three boss controls hidden while the cylinder turns, checking every 0.1 s. Then it
    /// shows Leave and the timer slider during a boss fight, Go To Boss when no monsters remain,
    /// and neither otherwise.
    /// </summary>
    public IEnumerator ActivateGoToBossOrLeaveButtonInTime(float seconds = 1.5f)
    {
        while (!levelRotationAchieved)
        {
            yield return new WaitForSeconds(.1f);
            UIcontroller.GoToBossButton.gameObject.SetActive(false);
            UIcontroller.LeaveBossButton.gameObject.SetActive(false);
            UIcontroller.SliderTimeBoss.gameObject.SetActive(false);
        }

        if (fightingAgainstBoss)
        {
            UIcontroller.GoToBossButton.gameObject.SetActive(false);
            UIcontroller.LeaveBossButton.gameObject.SetActive(true);
            UIcontroller.SliderTimeBoss.gameObject.SetActive(true);
        }
        else if (monstersLeft <= 0)
        {
            UIcontroller.GoToBossButton.gameObject.SetActive(true);
            UIcontroller.LeaveBossButton.gameObject.SetActive(false);
            UIcontroller.SliderTimeBoss.gameObject.SetActive(false);
        }
        else
        {
            UIcontroller.LeaveBossButton.gameObject.SetActive(false);
            UIcontroller.SliderTimeBoss.gameObject.SetActive(false);
        }


    }


    /// <summary>
    /// Loads the save each time the component is enabled, after Awake and before Start.
    /// </summary>
    void OnEnable()
    {
        LoadGame();
    }

    /// <summary>
    /// Computes offline gold since the last save. The time away, capped at three days, becomes a
    /// number of kills at the current level based on hero DPS, and each kill pays the level's gold.
    /// The result is added to the stored pendingGold and written back, and the timestamp is reset
    /// to now. The claim button and event appear when anything is pending.
    /// </summary>
    public void CheckPendingGold()
    {
        //Actualizar Interfaz
        if (GoldChanged != null)
            GoldChanged();
        //-- Actualizar El Day Reward Manager que actualiza el Pending Gold
        DailyRewardManager.Init(this);
        //--
        lastGoldSavedDate = PlayerPrefs.GetString("lastGoldSavedDate", DateTime.Now.ToString(DateTimeOffsetFormatString, CultureInfo.InvariantCulture));
        // Earlier unclaimed gold is read back and added to, so several absences accumulate until
        // claimed.
        pendingGold = Double.Parse(PlayerPrefs.GetString("pendingGold", "0"));
        double goldTime = (DateTime.Now - goldDate).TotalSeconds;
        goldTime = Math.Min(goldTime, 259200); //A lo sumo podemos acumular 3 dias
        // Seconds per kill are ceil(level HP / hero DPS) plus 2 for the gap between monsters. With
        // 1000 HP and 100 DPS that is 12 s per kill, so an hour away gives floor(3600 / 12) = 300
        // kills; at 5 gold per kill, that is 1500 times offlineGoldMultiplier. With zero hero DPS
        // the time per kill is infinite and nothing accrues.
        pendingGold += RemoteParameters.GetInstance().offlineGoldMultiplier * Math.Floor(faseManager.getGoldOfLevel(level, false) * (int)Math.Floor(goldTime / (Math.Ceiling(faseManager.getHPMaxOfLevel(level) / GetHeroesDPS()) + 2)));//2 es el tiempo etre monstruillo
        PlayerPrefs.SetString("pendingGold", pendingGold.ToString());
        // Resetting the timestamp here means the same absence is never counted twice.
        PlayerPrefs.SetString("lastGoldSavedDate", DateTime.Now.ToString(DateTimeOffsetFormatString, CultureInfo.InvariantCulture));

        if (pendingGold > 0)
        {
            PendingGoldButton.SetActive(true);

            if (PendingGold_Event != null)
                PendingGold_Event();
        }
    }



    void OnDisable()
    {

    }

    /// <summary>
    /// Losing focus is handled like a pause, so it also saves and queues the offline-gold check.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        OnApplicationPause(!hasFocus);
    }


    /// <summary>Cuando se pausa o despausa la aplicación</summary>
    void OnApplicationPause(bool pauseStatus)
    {

        // Only pausing acts here. The save stamps the time, and the flag makes Update compute
        // offline gold on the first frame after resuming.
        if (pauseStatus) //En este caso se ha pausado
        {
            needToCheckPendingGold = true;
            SaveData();
        }
    }

    /// <summary>
    /// Saves and queues the offline-gold notification, as SaveData also does.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveData();
        float daysToWaitForNextNotification = 3f;
        TapDragonNotifications.SendNotification(TapDragonNotifications.TDNotifType.OFFLINE_GOLD, (int)daysToWaitForNextNotification, 0, "Tus héroes han conseguido oro. ¡Vuelve a por el tesoro!");
    }

    /// <summary>
    /// Reads the JSON save into state, first creating and saving a new state when no file exists.
    /// It then copies the saved values into this manager's fields, the powers, heroes and
    /// artifacts, refreshes the UI and applies the stored volumes.
    /// </summary>
    public void LoadGame()
    {
        DESTROYSAVEDGAME = false;
        DEBUGMODE = false;
        // A new game goes through SaveData and is then read back like any other save, so both
        // paths leave state in the same form.
        if (!File.Exists(getFilePath()) || DESTROYSAVEDGAME)
        {
            state = new GameState();
            AnalyticsEventLauncher.SetCustomDimensionFacebook(AnalyticsEventLauncher.CustomFacebook.NotConnected);
            AnalyticsEventLauncher.SetCustomDimensionMoney(AnalyticsEventLauncher.CustomMoney.Initial);
            AnalyticsEventLauncher.SetCustomDimensionVideos(AnalyticsEventLauncher.CustomVideos.Initial);
            AnalyticsEventLauncher.NewWorld(0);
            Directory.CreateDirectory(Path.GetDirectoryName(getFilePath()));
            SaveData();
        }
        var data = File.ReadAllText(getFilePath());
        state = JsonMapper.ToObject<GameState>(data);
        state.LoadAchievementData();
        state.LoadPowers();

        level = state.fase;
        pjLvl = state.pjLvl;
        double totalGold = state.totalGold; // se asigna a si misma para no modificar el valor de state.totalgold
        // The gold setter adds the loaded amount to totalGold as if it were new earnings. The
        // total saved just before is restored right after, which undoes that.
        gold = Double.Parse(state.gold);
        state.totalGold = totalGold;
        relics = state.relics;
        monstersKilled = state.monstersKilled;
        // A save made with the monster count already done skips the automatic trip to the boss.
        // The player resumes on regular monsters with the Go To Boss button available.
        if (monstersLeft <= 0)
        {
            bossAlreadyShown = true; // no mostramos la animacion de ir a boss
        }

        PWSuperHit.level = state.pw1Lvl;
        PWBattleCry.level = state.pw2Lvl;
        PWClone.level = state.pw3Lvl;
        // The clone's hit rate depends on its level, so it is recomputed after the level is set.
        PWClone.UpdateHitsPerSecond();
        PWCriticalPower.level = state.pw4Lvl;
        PWPlayerDamage.level = state.pw5Lvl;
        PWHandOfMidas.level = state.pw6Lvl;

        // Heroes are restored before artifacts and before the hero panels are built.
        for (int i = 0; i < state.CurrentHeroes.Count; i++)
        {
            HeroManager.instance.LoadHero(state.CurrentHeroes[i]);
        }

        ArtifactManager._instance.LoadArtifacts();

        UIcontroller.RefreshHeroPanelContainers();

        if (HeroPanelManager.instance != null)
        {
            HeroPanelManager.instance.InitPanels();
        }
        // If no name has been entered yet, the name panel is shown; otherwise the saved name is
        // put into the UI.
        UpdateUI();
        if (!state.nameIntroduced)
            UIcontroller.showIntroduceNamePanel();
        else
            UIcontroller.loadNamePJInUI();

        // Applies the saved volumes through the same methods the toggles use, which also raise
        // VolumeChanged.
        ChangeMusicVolume(state.musicVolume);
        ChangeSoundVolume(state.soundVolume);
    }

    /// <summary>
    /// Copies the live fields into state and writes it as JSON to the save file. It then stamps the
    /// offline-gold time, queues the offline reminder and, when a cloud manager exists, saves there
    /// too.
    /// </summary>
    public void SaveData()
    {
        state.SaveAchievementData();
        state.SavePowers();

        state.fase = level;
        state.pjLvl = pjLvl;
        // Gold is saved as a string, matching the Double.Parse in LoadGame.
        state.gold = gold.ToString();
        state.relics = relics;
        state.monstersKilled = monstersKilled;

        state.pw1Lvl = PWSuperHit.level;
        state.pw2Lvl = PWBattleCry.level;
        state.pw3Lvl = PWClone.level;
        state.pw4Lvl = PWCriticalPower.level;
        state.pw5Lvl = PWPlayerDamage.level;
        state.pw6Lvl = PWHandOfMidas.level;

        // Hero data is gathered from this manager into the state before serialising.
        state.UpdateHeroData(this);

        var data = JsonMapper.ToJson(state);

        // The whole file is overwritten on each save.
        File.WriteAllText(getFilePath(), data);

        // Resets the offline reference point; CheckPendingGold measures time away from this stamp.
        goldDate = DateTime.Now;
        // Written and read in the invariant culture, so any device culture reads it back.
        PlayerPrefs.SetString("lastGoldSavedDate", DateTime.Now.ToString(DateTimeOffsetFormatString, CultureInfo.InvariantCulture));

        float daysToWaitForNextNotification = 3f;
        TapDragonNotifications.SendNotification(TapDragonNotifications.TDNotifType.OFFLINE_GOLD, (int)daysToWaitForNextNotification, 0, "Tus héroes han conseguido oro. ¡Vuelve a por el tesoro!");

        if (GPManager.instance)
        {
            GPManager.instance.SaveGame();
        }
    }

    public void SaveInCloud()
    {
        SaveData();//Primero estara guardado en local.
        var data = JsonMapper.ToJson(state);
    }

    public void LoadFromCloud()
    {
        var data = String.Empty;
        GameState cloudState = JsonMapper.ToObject<GameState>(data);
        if (cloudState.totalTaps > state.totalTaps)
        {
            //Si el guardado en la nube es más avanzado lo usamos
            state = cloudState;
            data = JsonMapper.ToJson(state);
            File.WriteAllText(getFilePath(), data);
            LoadGame();
        }
        else
        {
            SaveInCloud();
        }
    }



    /// <summary>
    /// Fixed save location under Unity's persistent data folder. LoadGame creates the userdata
    /// folder when it is missing.
    /// </summary>
    public static string getFilePath()
    {
        return Application.persistentDataPath + "/userdata/user.dat";
    }

    /// <summary>
    /// Formats large numbers with one suffix per power of a thousand; below 1000 only the whole
    /// part is shown. The loop finds the first multiple of 3 whose power of ten exceeds the number,
    /// then steps back one. 1500 stops at 6, goes back to 3 and prints 1500 / 10^3 with two
    /// decimals plus K. From 10^93 on, the suffix is E followed by the exponent. Digits and
    /// separators follow the current culture.
    /// </summary>
    public string formatBigNum(double num)
    {
        if (num < 1000)
            return ((int)num).ToString("N0");
        uint posSufix = 0;
        var sufix = string.Empty;

        while (num >= Math.Pow(10, posSufix))
        {
            posSufix += 3;
        }
        posSufix -= 3;
        if (posSufix < 3) return num + "";

        switch (posSufix)
        {
            case 3:// Thousands
                sufix = "K";
                break;
            case 6:// Millions
                sufix = "M";
                break;
            case 9:// Billions
                sufix = "B";
                break;
            case 12:// Trillions
                sufix = "T";
                break;
            case 15:// Quadrillion
                sufix = "aa";
                break;
            case 18:// Quintillion
                sufix = "bb";
                break;
            case 21:// Sextillion
                sufix = "cc";
                break;
            case 24:// Septillion
                sufix = "dd";
                break;
            case 27:// Octillion
                sufix = "ee";
                break;
            case 30:// Nonillion
                sufix = "ff";
                break;
            case 33:// Decillion
                sufix = "gg";
                break;
            case 36:// Undecillion
                sufix = "hh";
                break;
            case 39:// Duodecillion
                sufix = "ii";
                break;
            case 42:// Tredecillion
                sufix = "jj";
                break;
            case 45:// Quattuordecillion
                sufix = "kk";
                break;
            case 48:// Sexdecillion
                sufix = "ll";
                break;
            case 51:// Septdecillion
                sufix = "mm";
                break;
            case 54:// Octodecillion
                sufix = "nn";
                break;
            case 57:// Novemdecillion
                sufix = "oo";
                break;
            case 60:// Vigintillion
                sufix = "pp";
                break;
            case 63:// Unvigintillion
                sufix = "qq";
                break;
            case 66:// Duovigintillion
                sufix = "rr";
                break;
            case 69:// Tresvigintillion
                sufix = "ss";
                break;
            case 72:// Quattuorvigintilliom
                sufix = "tt";
                break;
            case 75:// Quinquavigintillion
                sufix = "uu";
                break;
            case 78:// Sesvigintilliom
                sufix = "vv";
                break;
            case 81:// Septemvigintillion
                sufix = "ww";
                break;
            case 84:// Octovigintillion
                sufix = "xx";
                break;
            case 87:// Novemvigintillion
                sufix = "yy";
                break;
            case 90:// Trigintillion
                sufix = "zz";
                break;
            default:
                sufix = "E" + posSufix;
                break;
        }
        return (num / Math.Pow(10, posSufix)).ToString("N2") + sufix;
    }

    IEnumerator TrackingAndUpdateTotalDPS()// Esta funcion se llama cada segundo y hace una media entre el ultimo segundo y los anteriores de manera que el DPS no se modifica al instante y es más suave pero si refleja los cambios. (Reutilizable para CPS).
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // Averages the previous value with each new second. Starting from 100, a second of 300
            // gives 200 and another gives 250, so a sudden change shows up gradually.
            TotalDPS = ((TotalDamageInLastSecond + TotalDPS) / 2);
            TotalDamageInLastSecond = 0;
            // Hero DPS is refreshed on the same tick and used by GetTapDamage.
            heroDamage = HeroManager.instance.GetHeroDPS();

            if (HeroDPSCalculated != null)
            {
                HeroDPSCalculated();
            }
        }
    }


    /// <summary>
    /// Plays the level animation, and records a new highest level once, with an analytics event.
    /// </summary>
    public void nextLevelFase()
    {
        UIcontroller.StartLevelFaseAnimation();
        if (level > state.maxLevel)
        {
            state.maxLevel = level;
            AnalyticsEventLauncher.MaxLevelReached(level);
        }
    }

    void UpdateLevelRotation()
    {
        if (Mathf.Abs(levelCilinder.transform.eulerAngles.z - desiredCilinderRotation) < 48f * Time.deltaTime)
        {
            levelCilinder.transform.eulerAngles = new Vector3(0, 90, desiredCilinderRotation);
            levelRotationAchieved = true;
        }
            
        else
            levelCilinder.transform.Rotate(0, 0, -48f * Time.deltaTime);

        canITap = levelRotationAchieved;
    }

    /// <summary>
    /// The periodic launcher sets it to true when it starts and loops while it stays true. Setting
    /// it to false ends the loop after the current wait.
    /// </summary>
    public bool launchingFairies=true;
    /// <summary>
    /// Waits FairyAtStartOnlyOnce_SecondsAfterStart, then launches one balloon if the level is high
    /// enough and no balloon prize panel is open. The balloon is marked so ClaimFairy treats it as
    /// the start-up balloon.
    /// </summary>
    IEnumerator LaunchFairyAtStartOnlyOnce()
    {
        // The start-up balloon comes only once FairyAtStartOnlyOnce_TimeBetweenFairies seconds
        // have passed since the last start-up balloon was claimed.
        if (RemoteParameters.GetInstance().FairyAtStartOnlyOnce_TimeBetweenFairies - (int)(DateTime.Now - GameManager._instance.state.LastTimeFirstBalloonPressed).TotalSeconds < 0)
        {
            yield return new WaitForSeconds(RemoteParameters.GetInstance().FairyAtStartOnlyOnce_SecondsAfterStart);
            if (level >= RemoteParameters.GetInstance().minLevelForFairy && UIcontroller.rewardBalloonPanel.IsPanelActive == false)
            {
                launchRandomFairy();
                waiting_claim_AtStart = true;
                if (LaunchBalloon != null)
                    LaunchBalloon();
            }
        }
    }


    /// <summary>
    /// Each round waits a random time between the remote minimum and maximum, both scaled by the
    /// balloon cooldown bonus (never below half). It then waits in 15 s steps while a balloon prize
    /// panel is open, and launches one balloon if the level allows it.
    /// </summary>
    IEnumerator fairyLauncher() //Lanza Fairies cada delay segundos
    {
        launchingFairies = true;
        while (launchingFairies)
        {
            // With 60 to 120 s and a cooldown bonus of 0.8, the delay falls between 48 and 96 s. A
            // bonus of 0.3 is treated as 0.5, giving 30 to 60 s.
            double delay = UnityEngine.Random.Range(RemoteParameters.GetInstance().FairyMinSecondsToAppear * Mathf.Max(.5f, Bonuses.BalloonCoolDown), RemoteParameters.GetInstance().FairyMaxSecondsToAppear * Mathf.Max(.5f, Bonuses.BalloonCoolDown));
            yield return new WaitForSeconds((float)delay);

            while (UIcontroller.rewardBalloonPanel.IsPanelActive == true)
            {
                yield return new WaitForSeconds(15f);
            }

            if (level >= RemoteParameters.GetInstance().minLevelForFairy && launchingFairies == true && UIcontroller.rewardBalloonPanel.IsPanelActive == false)
            {
                launchRandomFairy();
                if (LaunchBalloon != null)
                    LaunchBalloon();
            }
        }
        launchingFairies = false;
    }

    /// <summary>
    /// Creates the balloon at its start position under BalloonContainer, keeping its world
    /// position.
    /// </summary>
    public void launchRandomFairy()
    {
        var obj = Instantiate(BallonPrefab, BallonInitialPosition, transform.rotation);
        obj.transform.SetParent(BalloonContainer.transform, true);
        AnalyticsEventLauncher.BalloonEnterScreen();
    }
    #region Position of Indicators
    /// <summary>
    /// Picks and pays the prize for a popped balloon. The index is chosen in layers, each
    /// overriding the one before: a random pick, then the start-up balloon rule, then the scripted
    /// prizes for the first six balloons, then the first-balloon flag.
    /// </summary>
    public void ClaimFairy(Vector3 position)
    {
        state.totalBalloons++;
        if (PoppedBalloon != null)
            PoppedBalloon();
        int random = 0;

        // Prizes are counted only while the player is in a run of boss losses or abandons.
        if (state.consecutiveBossLossesOrAbandon > 0)
            state.prizesShowedSinceBossLostOrAbandoned++;

        // The int overload of Random.Range excludes the top. Outside a boss fight, with
        // probability FairyPrizeAdProbability the pick is an ad offer (7 to 14), otherwise
        // anything from 0 to 14. During a boss fight only the direct prizes 0 to 6 are possible.
        if (!fightingAgainstBoss)
        {
            if (Random.Range(0f, 1f) > RemoteParameters.GetInstance().FairyPrizeAdProbability)
            {
                random = Random.Range(0, 15);
            }
            else
            {
                random = Random.Range(7, 15);
            }
        }
        else
        {
            random = Random.Range(0, 7);
        }

        // The start-up balloon stores its claim time, which gates the next start-up balloon. It
        // gives a direct prize during a boss fight, and one of the first two ad offers (7 or 8)
        // otherwise.
        if (waiting_claim_AtStart)
        {
            state.LastTimeFirstBalloonPressed = DateTime.Now;

            if (fightingAgainstBoss)
            {
                random = Random.Range(0, 7);
            }
            else
            {
                random = Random.Range(7, 9);
            }
            waiting_claim_AtStart = false;
        }

        // totalBalloons has already been incremented, so the first and second balloons give 1, the
        // third 7, the fourth 5, the fifth 2 and the sixth 11. From the seventh balloon on, the
        // earlier pick stands.
        if (state.totalBalloons < 3)
        {
            random = 1;
        }
        else if (state.totalBalloons < 4)
        {
            random = 7;
        }
        else if (state.totalBalloons < 5)
        {
            random = 5;
        }
        else if (state.totalBalloons < 6)
        {
            random = 2;
        }
        else if (state.totalBalloons < 7)
        {
            random = 11;
        }

        // Overrides everything, once: the very first balloon gives 1, and the cleared flag is
        // saved right away.
        if (state.FirstBalloon)

        {
            random = 1;
            state.FirstBalloon = false;
            SaveData();
        }

        // Indexes 0 to 5 pay a prize at once and log it. Index 6 is the social-page like offer, or
        // a clone once the like has been done. Indexes 7 to 14 open the reward panel with a video
        // offer.
        switch (random)
        {
            case 0:
                PrizeHardCurrency(position);
                AnalyticsEventLauncher.BalloonExitScreen(true, "PowerUp:Hard");
                AnalyticsEventLauncher.BalloonPowerUp("Hard");
                break;
            case 1:
                PrizeSoftCurrency(position);
                AnalyticsEventLauncher.BalloonExitScreen(true, "PowerUp:Soft");
                AnalyticsEventLauncher.BalloonPowerUp("Soft");
                break;
            case 2:
                PrizePlayerDamage(position);
                AnalyticsEventLauncher.BalloonExitScreen(true, "PowerUp:PlayerDamage");
                AnalyticsEventLauncher.BalloonPowerUp("PlayerDamage");
                break;
            case 3:
                PrizeHeroDamage(position);
                AnalyticsEventLauncher.BalloonExitScreen(true, "PowerUp:BattleCry");
                AnalyticsEventLauncher.BalloonPowerUp("BattleCry");
                break;
            case 4:
                PrizeCritical(position);
                AnalyticsEventLauncher.BalloonExitScreen(true, "PowerUp:Critical");
                AnalyticsEventLauncher.BalloonPowerUp("Critical");
                break;
            case 5:
                PrizeClone(position);
                AnalyticsEventLauncher.BalloonExitScreen(true, "PowerUp:Clone");
                AnalyticsEventLauncher.BalloonPowerUp("Clone");
                break;
            case 6:
                PrizeSoftCurrencyByLikeFacebook(position);
                break;
            case 7:
                PrizeShowAdsForSoft(position);
                break;
            case 8:
                PrizeShowAdsForMidas(position);
                break;
            case 9:
                PrizeShowAdsForCritical(position);
                break;
            case 10:
                PrizeShowAdsForPlayerDamage(position);
                break;
            case 11:
                PrizeShowAdsForClones(position);
                break;
            case 12:
                PrizeShowAdsForHeroDamage(position);
                break;
            case 13:
                PrizeShowAdsForHard(position);
                break;
            case 14:
                PrizeShowAdsForReduceCooldown(position);
                break;
            default:
                PrizeCritical(position);
                AnalyticsEventLauncher.BalloonExitScreen(true, "PowerUp:Critical");
                AnalyticsEventLauncher.BalloonPowerUp("Critical");
                break;
        }
    }
    #endregion

    /// <summary>
    /// Power prizes activate the power with the true argument and post a message, with the power's
    /// icon and the balloon sprite, for half the power's duration.
    /// </summary>
    private void PrizeHeroDamage(Vector3 position)
    {
        PWBattleCry.ActivatePower(true);// Se activa con el panel.
        PowerUpActivatedMessageManager.instance.AddMessage("+" + _instance.PWBattleCry.damageMultiplier.ToString("P0") + " " + LanguageManager.Instance.GetTextValue("PW.BattleCry.Message"), _instance.PWBattleCry.GetDuration() / 2, PWBattleCry.image.sprite, UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
    }

    private void PrizePlayerDamage(Vector3 position)
    {
        PWPlayerDamage.ActivatePower(true);
        PowerUpActivatedMessageManager.instance.AddMessage("+" + _instance.PWPlayerDamage.damageMultiplier.ToString("P0") + " " + LanguageManager.Instance.GetTextValue("PW.DamageYami.Message"), _instance.PWPlayerDamage.GetDuration() / 2, PWPlayerDamage.image.sprite, UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
    }

    private void PrizeCritical(Vector3 position)
    {
        PWCriticalPower.ActivatePower(true);
        PowerUpActivatedMessageManager.instance.AddMessage("+" + _instance.PWCriticalPower.criticalMultiplier.ToString("P0") + " " + LanguageManager.Instance.GetTextValue("PW.Critical.Message"), _instance.PWCriticalPower.GetDuration() / 2, PWCriticalPower.image.sprite, UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
    }

    /// <summary>
    /// Ad prizes only open the reward panel with their offer type and log the offer.
    /// </summary>
    private void PrizeShowAdsForMidas(Vector3 position)
    {
        UIcontroller.rewardBalloonPanel.LoadInfoAndShow(RewardBalloonPanel.RewardBalloonPanel_TypeReward.AD_GODFAVOR);
        AnalyticsEventLauncher.NavigationVideoOffer("Midas");
    }

    private void PrizeShowAdsForClones(Vector3 position)
    {
        UIcontroller.rewardBalloonPanel.LoadInfoAndShow(RewardBalloonPanel.RewardBalloonPanel_TypeReward.AD_METEOR);
        AnalyticsEventLauncher.NavigationVideoOffer("Clones");
    }

    private void PrizeShowAdsForCritical(Vector3 position)
    {
        UIcontroller.rewardBalloonPanel.LoadInfoAndShow(RewardBalloonPanel.RewardBalloonPanel_TypeReward.AD_CRITICAL);
        AnalyticsEventLauncher.NavigationVideoOffer("Critical");
    }

    private void PrizeShowAdsForPlayerDamage(Vector3 position)
    {
        UIcontroller.rewardBalloonPanel.LoadInfoAndShow(RewardBalloonPanel.RewardBalloonPanel_TypeReward.AD_PLAYERDAMAGE);
        AnalyticsEventLauncher.NavigationVideoOffer("PlayerDamage");
    }

    private void PrizeShowAdsForHeroDamage(Vector3 position)
    {
        UIcontroller.rewardBalloonPanel.LoadInfoAndShow(RewardBalloonPanel.RewardBalloonPanel_TypeReward.AD_BATTLECRY);
        AnalyticsEventLauncher.NavigationVideoOffer("BattleCry");
    }

    /// <summary>
    /// Offers the like dialog until LikeFacebookDone is set; after that, this slot gives a clone
    /// power instead.
    /// </summary>
    void PrizeSoftCurrencyByLikeFacebook(Vector3 position)
    {
        if (this.state.LikeFacebookDone == false)
        {
            UIcontroller.ShowRewardedAdDialogLikeFacebook();
        }
        else
        {
            PrizeClone(position);
        }
    }

    private void PrizeClone(Vector3 position)
    {
        PWClone.ActivatePower(true);
        PowerUpActivatedMessageManager.instance.AddMessage(LanguageManager.Instance.GetTextValue("PW.Clon.Message") + " " + _instance.PWClone.hitsPerSecond + " " + LanguageManager.Instance.GetTextValue("TimesPerSec"), _instance.PWClone.GetDuration() / 2, PWClone.image.sprite, UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
    }

    private void PrizeShowAdsForHard(Vector3 position)
    {
        UIcontroller.rewardBalloonPanel.LoadInfoAndShow(RewardBalloonPanel.RewardBalloonPanel_TypeReward.AD_HARD);
        AnalyticsEventLauncher.NavigationVideoOffer(5 + "hard");
    }

    private void PrizeShowAdsForReduceCooldown(Vector3 position)
    {
        UIcontroller.rewardBalloonPanel.LoadInfoAndShow(RewardBalloonPanel.RewardBalloonPanel_TypeReward.AD_REDUCECOOLDOWN);
        AnalyticsEventLauncher.NavigationVideoOffer("ReduceCooldown");
    }

    public void PrizeShowAdsForGoldx2() // llamado desde el panel de reduce cooldowns
    {
        UIcontroller.rewardBalloonPanel.LoadInfoAndShow(RewardBalloonPanel.RewardBalloonPanel_TypeReward.AD_GOLDx2);
        AnalyticsEventLauncher.NavigationVideoOffer("AD_GOLDx2");
    }

    /// <summary>
    /// Drops one diamond at the balloon's position and shows a five-second message.
    /// </summary>
    private void PrizeHardCurrency(Vector3 position)
    {
        SpawnADiamond(1, position);
        PowerUpActivatedMessageManager.instance.AddMessage("+" + 1 + " " + LanguageManager.Instance.GetTextValue("Diamond.Message"), 5, UIcontroller.HardCurrency_Sprite, UIcontroller.rewardBalloonPanel.Balloon_Sprite);
        AnalyticsEventLauncher.GemsReward(1, "Egg", "Reward");
    }

    /// <summary>
    /// Drops the level's gold times the all-gold bonus and the egg multiplier at the balloon, and
    /// shows the same amount formatted.
    /// </summary>
    private void PrizeSoftCurrency(Vector3 position)
    {
        SpawnCoins(faseManager.getGoldOfLevel(level, false) * Bonuses.AllGold * RemoteParameters.GetInstance().softCurrencyEggMultiplier, position);
        PowerUpActivatedMessageManager.instance.AddMessage("+" + formatBigNum(faseManager.getGoldOfLevel(level, false) * Bonuses.AllGold * RemoteParameters.GetInstance().softCurrencyEggMultiplier) + " " + LanguageManager.Instance.GetTextValue("Gold.Message"), 5, UIcontroller.SoftCurrency_Sprite, UIcontroller.rewardBalloonPanel.Balloon_Sprite);
    }

    private void PrizeKillMonster()
    {
        damageMonster(currentLife);
    }

    /// <summary>
    /// Logs, as the offer name, the gold the offer would pay with the rewarded-ad multiplier.
    /// </summary>
    void PrizeShowAdsForSoft(Vector3 position)
    {
        UIcontroller.rewardBalloonPanel.LoadInfoAndShow(RewardBalloonPanel.RewardBalloonPanel_TypeReward.AD_SOFT);
        AnalyticsEventLauncher.NavigationVideoOffer((faseManager.getGoldOfLevel(level, false) * Bonuses.AllGold * RemoteParameters.GetInstance().softCurrencyRewardedAdMultiplier).ToString());
    }

    /// <summary>
    /// The rewarded-video methods follow the same order: hide the offer dialog, note the time,
    /// count the view for the viewer tier and log the acceptance. They then ask the video manager
    /// to play, passing a callback object for their reward type.
    /// </summary>
    public void ShowRewardedAd()
    {
        UIcontroller.HideRewardedAdDialog();
        LastTimeAds = Time.time;

        UpdateTotalVideoViews();

        AnalyticsEventLauncher.BalloonVideoAccepted("Soft", true);

        FyberManagement.instance.ShowRewardedVideo(new RewardedAdCallback());
    }

    public void ShowRewardedAdHard()
    {
        UIcontroller.HideRewardedAdDialogHard();
        LastTimeAds = Time.time;

        UpdateTotalVideoViews();

        AnalyticsEventLauncher.BalloonVideoAccepted("5hard", true);

        FyberManagement.instance.ShowRewardedVideo(new RewardedAdCallbackHard());
    }

    public void ShowRewardedAdMidas()
    {
        UIcontroller.HideRewardedAdDialogMidas();

        LastTimeAds = Time.time;

        UpdateTotalVideoViews();

        AnalyticsEventLauncher.BalloonVideoAccepted("Midas", true);


        FyberManagement.instance.ShowRewardedVideo(new RewardedAdCallbackMidas());
    }

    public void ShowRewardedAdCritical()
    {
        UIcontroller.HideRewardedAdDialogCritical();

        LastTimeAds = Time.time;

        UpdateTotalVideoViews();

        AnalyticsEventLauncher.BalloonVideoAccepted("Critical", true);


        FyberManagement.instance.ShowRewardedVideo(new RewardedAdCallbackCritical());
    }

    public void ShowRewardedAdPlayerDamage()
    {
        UIcontroller.HideRewardedAdDialogPlayerDamage();

        LastTimeAds = Time.time;

        UpdateTotalVideoViews();

        AnalyticsEventLauncher.BalloonVideoAccepted("PlayerDamage", true);


        FyberManagement.instance.ShowRewardedVideo(new RewardedAdCallbackPlayerDamage());
    }

    public void ShowRewardedAdBattleCry()
    {
        UIcontroller.HideRewardedAdDialogHeroDamage();

        LastTimeAds = Time.time;

        UpdateTotalVideoViews();

        AnalyticsEventLauncher.BalloonVideoAccepted("BattleCry", true);


        FyberManagement.instance.ShowRewardedVideo(new RewardedAdCallbackBattleCry());
    }

    public void ShowRewardedAdClones()
    {
        UIcontroller.HideRewardedAdDialogClones();

        LastTimeAds = Time.time;

        UpdateTotalVideoViews();

        AnalyticsEventLauncher.BalloonVideoAccepted("Clones", true);


        FyberManagement.instance.ShowRewardedVideo(new RewardedAdCallbackClones());
    }

    /// <summary>
    /// Marks the like as done and saves before opening the page, so the offer does not return even
    /// if the app is left for the browser. The gold reward is paid at once.
    /// </summary>
    public void ShowRewardedLikeFacebook()
    {
        UIcontroller.HideRewardedAdDialogLikeFacebook();

        LastTimeAds = Time.time;

        state.LikeFacebookDone = true;

        SaveData();

        Application.OpenURL(RemoteParameters.GetInstance().FacebookPage);

        // Reward User
        _instance.SpawnCoins(_instance.faseManager.getGoldOfLevel(_instance.level, false) * Bonuses.AllGold * RemoteParameters.GetInstance().softCurrencyRewardedAdMultiplier);
        AnalyticsEventLauncher.NavigationVideoView("softByLikeFB");
    }

    /// <summary>
    /// Viewer tier by total views: up to 5, up to 20, and above 20.
    /// </summary>
    public void UpdateTotalVideoViews()
    {
        state.videoViews++;

        if (state.videoViews <= 5)
        {
            AnalyticsEventLauncher.SetCustomDimensionVideos(AnalyticsEventLauncher.CustomVideos.Chair);
        }
        else if (state.videoViews <= 20)
        {
            AnalyticsEventLauncher.SetCustomDimensionVideos(AnalyticsEventLauncher.CustomVideos.Sofa);
        }
        else
        {
            AnalyticsEventLauncher.SetCustomDimensionVideos(AnalyticsEventLauncher.CustomVideos.Bed);
        }
    }

    /// <summary>
    /// Counts a soft reward paid by a rewarded video. The callers already spawn the coins, so this
    /// only keeps the tally (PlayerPrefs "softRewardsFromVideo").
    /// </summary>
    public void AddSoftFromVideo()
    {
        PlayerPrefs.SetInt("softRewardsFromVideo", PlayerPrefs.GetInt("softRewardsFromVideo", 0) + 1);
    }

    /// <summary>
    /// Counts a hard reward paid by a rewarded video; the callers already spawn the diamonds.
    /// </summary>
    public void AddHardFromVideo()
    {
        PlayerPrefs.SetInt("hardRewardsFromVideo", PlayerPrefs.GetInt("hardRewardsFromVideo", 0) + 1);
    }

    /// <summary>
    /// Spending tier by total spent in USD: up to 5, up to 20, and above 20. For example, 4.99 then
    /// 9.99 gives 14.98, the middle tier.
    /// </summary>
    public void UpdateTotalMoneySpent(float moneyInUSD)
    {
        state.moneySpent += moneyInUSD;
        if (state.moneySpent <= 5)
        {
            AnalyticsEventLauncher.SetCustomDimensionMoney(AnalyticsEventLauncher.CustomMoney.Minnow);
        }
        else if (state.moneySpent <= 20)
        {
            AnalyticsEventLauncher.SetCustomDimensionMoney(AnalyticsEventLauncher.CustomMoney.Dolphin);
        }
        else
        {
            AnalyticsEventLauncher.SetCustomDimensionMoney(AnalyticsEventLauncher.CustomMoney.Whale);
        }
    }

    /// <summary>
    /// Each power activation adds one lifetime use to state and raises its event. The five methods
    /// after this one do the same for their own power.
    /// </summary>
    public void SuperHitActivated()
    {
        state.totalRaikiriUses++;
        if (SuperHitUsed != null)
            SuperHitUsed();
    }
    public void BattleCryActivated()
    {
        state.totalBattleCryUses++;
        if (BattleCryUsed != null)
            BattleCryUsed();
    }
    public void CloneActivated()
    {
        state.totalCloneUses++;
        if (CloneUsed != null)
            CloneUsed();
    }
    public void CriticalPowerActivated()
    {
        state.totalCriticalPowerUses++;
        if (CriticalPowerUsed != null)
            CriticalPowerUsed();
    }
    public void PlayerDamageActivated()
    {
        state.totalPlayerDamageUses++;
        if (PlayerDamageUsed != null)
            PlayerDamageUsed();
    }
    public void HandOfMidasActivated()
    {
        state.totalHandOfMidasUses++;
        if (HandOfMidasUsed != null)
            HandOfMidasUsed();
    }

    public void SpawnHero(Transform hero)
    {
        hero.gameObject.SetActive(true);
    }

    public void ChangeDebugMode()
    {
        DEBUGMODE = !DEBUGMODE;
    }

    /// <summary>
    /// Stores the address in state right away, and sets mailSavedToCloud only if the request
    /// returns without an error.
    /// </summary>
    public IEnumerator RegisterEmail(string mail)
    {
        state.userEmail = mail;

        WWW www = new WWW("http://mail-register.example/?mail=" + WWW.EscapeURL(mail ?? string.Empty));
        yield return www;

        if (www.error == null || www.error == string.Empty)
        {
            state.mailSavedToCloud = true;
        }

    }

    /// <summary>devuelve el DPS de todos los heroes sumados</summary>
    public double GetHeroesDPS()
    {
        return HeroManager.instance.GetHeroDPS();
    }

    /// <summary>
    /// For the usual values this flips between full and muted: 1 becomes 0 and 0 becomes 1.
    /// </summary>
    public void ToggleMusicVolume()
    {
        ChangeMusicVolume(1 - state.musicVolume);
    }

    public void ToggleSoundVolume()
    {
        ChangeSoundVolume(1 - state.soundVolume);
    }

    public void ChangeMusicVolume(float volume)
    {
        state.musicVolume = volume;
        AudioController.instance.SetMusic(state.musicVolume);

        if (VolumeChanged != null)
        {
            VolumeChanged();
        }
    }

    public void ChangeSoundVolume(float volume)
    {
        state.soundVolume = volume;
        AudioController.instance.SetAudio(state.soundVolume);

        if (VolumeChanged != null)
        {
            VolumeChanged();
        }
    }




    #region CameraShake
    public void CameraShake(Tween tween)
    {
        if (tw != null)
        {
            tw.Complete();
        }
    }

    void resetPosition()
    {
        cameraUITransform.position = cameraPostion;
    }
    #endregion

    #region Prestige
    /// <summary>Relics * nivel que tienen los Heores (Sin fusiones)*</summary>
    public double Prestige_HeroLevelBonusRelics()
    {
        // Hero level bonus: the summed levels of current heroes, including levels held in their
        // fusion recipes, divided by 1000 with long division. 2500 levels give 2 relics, and 999
        // give 0.
        long numLevels = 0;
        foreach (string key in HeroManager.instance.CurrentHeroes.Keys)
        {
            numLevels+= levelOfHeroRecursive(key);
        }
        return (numLevels / 1000);
    }

    /// <summary>Sume el nivel del heroe + recursivamente las dos recetas de la fusión de este nivel</summary>
    /// <param name="hkey">Hero key en el juego</param>
    /// <returns>Nivel del heroe + fusion de los heroes que han hecho esta fusion</returns>
    private long levelOfHeroRecursive(string hkey) {
        // For a hero that needs a fusion, adds the FusionLevel of both recipe heroes and recurses
        // into them, so deeper fusions count every ingredient. The hero's own level counts only
        // when it is currently owned.
        long level = 0;
        if (HeroManager.instance.HeroNeedFusionToPurchase(hkey))
        {
            level += HeroManager.instance.HeroesByKey[HeroManager.instance.FusionGuide[hkey][0]].FusionLevel + levelOfHeroRecursive(HeroManager.instance.FusionGuide[hkey][0]);
            level += HeroManager.instance.HeroesByKey[HeroManager.instance.FusionGuide[hkey][1]].FusionLevel + levelOfHeroRecursive(HeroManager.instance.FusionGuide[hkey][1]);
        }

        if (HeroManager.instance.CurrentHeroes.ContainsKey(hkey))
        {
            level += HeroManager.instance.CurrentHeroes[hkey].level;
        }

        return level;
    }

    public double Prestige_StageCompletionBonusRelics()
    {
        // Stage bonus: level / 15 in integer division, minus 5 and floored at 0, raised to 1.7 and
        // floored, with a minimum of 1. Level 150 gives 10 - 5 = 5, and 5^1.7 ≈ 15.4, so 15. Any
        // level below 105 gives 1.
        return Math.Max(1, Math.Floor(Math.Pow((level / 15) - 5 < 0 ? 0 : (level / 15) - 5, 1.7)));
    }
    /// <summary>
    /// Same formula, for the level passed in.
    /// </summary>
    public double Prestige_StageCompletionBonusRelics(int level)
    {
        return Math.Max(1, Math.Floor(Math.Pow((level / 15) - 5 < 0 ? 0 : (level / 15) - 5, 1.7)));
    }

    /// <summary>Prestigio_HeroLevelBonusRelics + Prestigio_StageCompletionBonusRelics si estan todos los heroes vivos</summary>
    public double Prestige_FullTeamBonusRelics()
    {
        // Pays the hero and stage bonuses a second time only when every current hero is alive; a
        // single dead hero makes it 0.
        bool esTodoVivo = true;
        foreach (string key in HeroManager.instance.CurrentHeroes.Keys)
        {
            esTodoVivo = esTodoVivo && HeroManager.instance.CurrentHeroes[key].alive;
            if (!esTodoVivo) return 0;
        }
        return Prestige_HeroLevelBonusRelics() + Prestige_StageCompletionBonusRelics();
    }

    public double Prestige_ExtractoGrandezaBonusRelics()
    {
        // Holding at least one ExtractoGrandeza item pays the hero and stage bonuses once more.
        if (ItemBalanceRegister.BalanceOf("ItemParameters.Name.ExtractoGrandeza") > 0)
            return Prestige_HeroLevelBonusRelics() + Prestige_StageCompletionBonusRelics();
        return 0f;
    }

    public double Prestige_TotalRelics()
    {
        // Total relics for a prestige. With a full living team and the item, the hero and stage
        // bonuses are each counted three times: a hero bonus of 2 and a stage bonus of 15 give 17
        // + 17 + 17 = 51.
        return Prestige_FullTeamBonusRelics() + Prestige_HeroLevelBonusRelics() + Prestige_StageCompletionBonusRelics() + Prestige_ExtractoGrandezaBonusRelics();
    }

    public double Prestige_RewardInitialGold()
    {
        // The three prestige rewards share windows of 15 levels, counted from
        // minLevelForPrestigeReward - 15. With a minimum of 100 and level 190, that is (190 - 85)
        // / 15 = 7 windows.
        int minLevelPrestigio = RemoteParameters.GetInstance().minLevelForPrestigeReward - 15;
        int windows = Mathf.FloorToInt(((_instance.level - minLevelPrestigio) / 15f));
        // For non-negative counts this is ceil(windows / 3), so 7 windows give 2 + 1 = 3. That
        // number times rewardInitialGoldLevelMultiplier chooses the level whose gold is paid,
        // multiplied by rewardInitialGoldMonstersAmmount and the all-gold bonus.
        int reward = Mathf.FloorToInt(windows / 3f) + ((windows % 3) > 0 ? 1 : 0);
        if (reward <= 0)
            return 0;
        return RemoteParameters.GetInstance().rewardInitialGoldMonstersAmmount * faseManager.getGoldOfLevel(reward * RemoteParameters.GetInstance().rewardInitialGoldLevelMultiplier, false) * Bonuses.AllGold;
    }

    public int Prestige_RewardBossRush()
    {
        int minLevelPrestigio = RemoteParameters.GetInstance().minLevelForPrestigeReward - 15;
        int windows = Mathf.FloorToInt(((_instance.level - minLevelPrestigio) / 15f));
        // Boss rush tickets: one per full three windows, plus one when the remainder is 2. 7
        // windows give 2 and 8 give 3; negative counts, below the minimum level, give 0.
        int reward = Mathf.FloorToInt(windows / 3f) + ((windows % 3) > 1 ? 1 : 0);
        return Mathf.Max(0, reward);
    }

    public int Prestige_RewardDiamonds()
    {
        int minLevelPrestigio = RemoteParameters.GetInstance().minLevelForPrestigeReward - 15;
        int windows = Mathf.FloorToInt(((_instance.level - minLevelPrestigio) / 15f));
        // Diamonds: two per full three windows, so 7 windows give 4.
        int reward = Mathf.FloorToInt(windows / 3f);
        return Mathf.Max(0, reward * 2);
    }

    /// <summary>
    /// Performs the prestige. Rewards are computed and granted first, while the level, heroes and
    /// item still hold their pre-prestige values. The run is then reset, saved, and the scene named
    /// Blanca is loaded.
    /// </summary>
    public void Prestigio()
    {
        if (state.prestigesDone == 0 && Social.localUser.authenticated == true)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100.0, (bool success) => { });
        }
        AnalyticsEventLauncher.Prestige(state.prestigesDone);
        state.prestigesDone++;
        state.lastTimePrestiged = DateTime.Now;
        // Prestige_TotalRelics is evaluated before the item is used below, so the item's bonus is
        // included in both the logged and the granted amount.
        AnalyticsEventLauncher.RelicsEarned(AnalyticsEventLauncher.RelicSources.Prestige, (int)Prestige_TotalRelics(), level);
        relics += Prestige_TotalRelics();
        if (ItemBalanceRegister.BalanceOf("ItemParameters.Name.ExtractoGrandeza") > 0)
        {
            ItemBalanceRegister.UseOneOf("ItemParameters.Name.ExtractoGrandeza");
        }
        // The starting-gold reward is written as the stored pending gold, so CheckPendingGold
        // picks it up and the pending-gold claim pays it out.
        PlayerPrefs.SetString("pendingGold", Prestige_RewardInitialGold().ToString());

        for (int i = 0; i < Prestige_RewardBossRush(); i++)
            ItemBalanceRegister.AddOneOf("ItemParameters.Name.BossRushTicket");
        HardCurrency += Prestige_RewardDiamonds();

        // Run reset: gold, player level, stage, heroes and all power levels return to their
        // starting values.
        gold = 0;
        pjLvl = 1;
        level = 1;
        HeroManager.instance.ResetAllForPrestige();
        PWBattleCry.level = 0; // multiplicador del dmg de los heroes durante 30 s
        PWClone.level = 0; // clon que da el tocao durante 15 s
        PWSuperHit.level = 0;
        PWCriticalPower.level = 0; // multiplicador del dmg critico de pj y jumper durante 30 s
        PWHandOfMidas.level = 0; // multiplicador de las monedas durante 30 s
        PWPlayerDamage.level = 0; // multiplicador del dmg de yami durante 30 s
        #region Nuevo reset de Yami para cuando se prestigia
        PJ.isPretigioTime = false;
        PJ.gameObject.transform.position = PJ.firstPosition;
        PJ.PrestigioFX.SetActive(false);
        #endregion

        // The keys are copied first because the loop writes to the same dictionary. Nodes with
        // status 2 are set back to 1.
        var auxiliarFusionMapNodoHeroKey = state.FusionMapNodeStatusByHeroKey.Keys.ToArray();
        foreach (var nodeHeroKey in auxiliarFusionMapNodoHeroKey)
        {
            if (state.FusionMapNodeStatusByHeroKey[nodeHeroKey] == 2)
                state.FusionMapNodeStatusByHeroKey[nodeHeroKey] = 1;
        }

        ArtifactManager._instance.UnApplyAllArtifactsClaimed();

        monstersKilled = 0;
        bossAlreadyShown = false;
        // Saved before the scene load, so the reset state is what LoadGame reads next.
        SaveData();
        if (GoldChanged != null)
            GoldChanged();

        if (PrestigioRealizado != null)
        {
            PrestigioRealizado();
        }

        AchievementsInfoViewer.infos.Clear();

        SceneManager.LoadScene("Blanca");
    }
    #endregion

    /// <summary>
    /// Drops the make-it-rain gold: the level's gold times the all-gold bonus and the remote perk
    /// multiplier.
    /// </summary>
    public void PerkMakeItRain()
    {
        SpawnCoins(GetGoldFromMakeItRain());
    }

    public double GetGoldFromMakeItRain()
    {
        return faseManager.getGoldOfLevel(level, false) * Bonuses.AllGold * RemoteParameters.GetInstance().softCurrencyPerk;
    }

    /// <summary>
    /// Deals the monster's whole remaining health as one hit with an indicator, so damageMonster's
    /// guards still apply. isZantetsukenActive reports whether such a hit would land right now.
    /// </summary>
    public void PerkZantetsuken()
    {
        damageMonster(currentLife, true);
    }

    #region Perk de Pociones
    public void PerkPocionRayo()
    {
        StartCoroutine("PocionRayoCoroutine");
    }

    /// <summary>
    /// Storm potion: for 30 seconds, while the screen or mouse button is held, it taps at the
    /// remote rate. Frame time is banked and spent in steps of 1 / hitsPerSecond. At 10 per second,
    /// a 0.25 s frame gives two taps and carries 0.05 s over.
    /// </summary>
    public IEnumerator PocionRayoCoroutine()
    {
        DateTime startTime = DateTime.Now;
        PocionRayoFinishTime = startTime.AddSeconds(30);
        PowerUpActivatedMessageManager.instance.AddMessage(LanguageManager.Instance.GetTextValue("StormPotion.TextWhenActive"), 30, handImage, null, true);

        float accTime = 0;
        float hitsPerSecond = RemoteParameters.GetInstance().PocionRayoHitsPerSecond;
        float timeBetweenHits = 1 / hitsPerSecond;

        while (PocionRayoFinishTime >= DateTime.Now)
        {
            accTime += Time.deltaTime;
            while (accTime > timeBetweenHits)
            {
                if (Input.touchCount > 0 || Input.GetMouseButton(0))
                {
                    // Goes through Tap with its normal limits, so the rate cap and rotation blocks
                    // still apply.
                    Tap(false);
                }
                accTime -= timeBetweenHits;
            }
            yield return new WaitForEndOfFrame();
        }

        // Lets listeners refresh once the potion has ended.
        if (HardCurrencyChanged != null)
        {
            HardCurrencyChanged();
        }
    }
    #endregion

    #region Perk de Fenix
    public void PerkColaDeFenix()
    {
        HeroManager.instance.PerkColaDeFenix();
    }
    #endregion

    #region Perk de Proteccion de muerte de héroes
    /// <summary>
    /// Método del botón de Perk de protección de muerte de héroes
    /// </summary>
    public void PerkProtectHeroesFromDeath()
    {
        // Protection lasts 24 hours from now and replaces any earlier end time.
        state.heroesCantDieUntil = DateTime.Now.AddHours(24);
    }
    /// <summary>
    /// Método que comprueba si esta activada la protección de los héroes
    /// </summary>
    /// <returns>Bool que indica si esta activada la protección de los héroes</returns>
    public bool isProtectHeroesActive()
    {
        return state.heroesCantDieUntil > DateTime.Now;
    }

    /// <summary>
    /// Método que comprueba si la poción de rayo está activa
    /// </summary>
    /// <returns>Bool que dice si la poción de rayo está activa</returns>
    public bool isPocionRayoActive()
    {
        return PocionRayoFinishTime > DateTime.Now;
    }

    /// <summary>
    /// Método que comprueba si se puede usar el Zantetsuken
    /// </summary>
    /// <returns>Bool que dice si se puede dañar al monstruo actual</returns>
    public bool isZantetsukenActive()
    {
        // True when a hit would be accepted right now: damage is on and the cylinder has stopped.
        return CanDamage && levelRotationAchieved;
    }

    #endregion

    public void HeroLeveled()
    {
        state.totalHeroLevelUp++;
        if (HeroLevelUp != null)
            HeroLevelUp();
    }
    public void PJLevelUp()
    {
        PJLevelUp(1);
    }
    /// <summary>
    /// Adds n to the lifetime count but raises PJLeveled only once, however many levels were
    /// bought.
    /// </summary>
    public void PJLevelUp(int n)
    {
        state.totalPJLevelUp += n;
        if (PJLeveled != null)
            PJLeveled();
    }

    /// <summary>
    /// Half-second throttle shared with PlayWhenUpCoinSound, so a burst of coins plays a single
    /// sound.
    /// </summary>
    public void PlayTakeCoinSound()
    {
        if (lastCoinSound + 0.5f <= Time.time)
        {
            CoinAudioSound.Play();
            lastCoinSound = Time.time;
        }
    }

    public void PlayWhenUpCoinSound()
    {
        if (lastCoinSound + 0.5f <= Time.time)
        {
            CoinWhenUpAudioSound.Play();
            lastCoinSound = Time.time;
        }
    }

    /// <summary>
    /// Opens achievements when the user is signed in, and starts sign-in otherwise.
    /// </summary>
    public void AchievementButton()
    {
        if (Social.localUser.authenticated)
            GPManager.instance.ShowAchievementsUI();
        else
            GPManager.instance.AuthenticateLocalUser();
    }

    public void UnloadSplash()
    {
        SceneManager.UnloadScene("Splash");
    }

    /// <summary>
    /// The QA panel toggles on every eleventh call, after which the counter starts over.
    /// </summary>
    public void IncreaseQA_PANEL_CURRENT_TAPS()
    {
        QA_PANEL_CURRENT_TAPS++;
        if (QA_PANEL_CURRENT_TAPS > 10)
        {
            QA_PANEL_CURRENT_TAPS = 0;
            SHOW_HIDE_QA_PANEL();
        }
    }

    /// <summary>
    /// Entering the exact QA code unlocks the QA methods and shows their buttons; any other text
    /// changes nothing.
    /// </summary>
    public void CheckQA_ID()
    {
        if (QA_CHECKING.text == "ID_QA")
        {
            QA_PANEL_UNLOCKED = true;
            QA_PANEL_OUT.text = "Identificado como QA";
            QA_Buttons.ForEach(o => o.SetActive(true));
        }
    }

    public void SHOW_HIDE_QA_PANEL()
    {
        QA_PANEL.SetActive(!QA_PANEL.activeSelf);
    }

    ///------- QA Panel Methods
    public void QAPANEL_Getme_gold()
    {
        if (!QA_PANEL_UNLOCKED)
            return;
        // Sets gold to 10^100; the setter counts the rise towards totalGold.
        gold = Math.Pow(10, 100);
    }

    public void QAPANEL_Getme_diamonds()
    {
        if (!QA_PANEL_UNLOCKED)
            return;
        HardCurrency = Mathf.Pow(10f, 30f);
    }

    public void QAPANEL_Getme_relics()
    {
        if (!QA_PANEL_UNLOCKED)
            return;
        relics = Mathf.Pow(10f, 30f);
    }

    public void QAPANEL_Getme_Reborn()
    {
        if (!QA_PANEL_UNLOCKED)
            return;

        Prestigio();
    }

    public void QAPANEL_Kill_Random_Hero()
    {
        if (!QA_PANEL_UNLOCKED)
            return;
        HeroManager.instance.KillRandomHero();
    }

    /// <summary>
    /// Sets the next available time of BattleCry, Clone, CriticalPower, PlayerDamage and
    /// HandOfMidas to now plus each power's getSecsActive, and SuperHit's to now.
    /// </summary>
    public void PWResetCooldown()
    {
        PWBattleCry.nextTimeAvailable = DateTime.Now.AddSeconds(PWBattleCry.getSecsActive());
        PWClone.nextTimeAvailable = DateTime.Now.AddSeconds(PWClone.getSecsActive());
        PWCriticalPower.nextTimeAvailable = DateTime.Now.AddSeconds(PWCriticalPower.getSecsActive());
        PWPlayerDamage.nextTimeAvailable = DateTime.Now.AddSeconds(PWPlayerDamage.getSecsActive());
        PWHandOfMidas.nextTimeAvailable = DateTime.Now.AddSeconds(PWHandOfMidas.getSecsActive());
        PWSuperHit.nextTimeAvailable = DateTime.Now;
    }

    public void ShowCloudGamesUI()
    {
        GPManager.instance.ShowSelectUI();
    }

    public void NewArtifactBought()
    {
        state.totalArtifacts++;
        if (ArtifactBought != null)
        {
            ArtifactBought();
        }
    }

    public void DeleteGameAndRestart()
    {
        SceneManager.LoadScene("BorrarPartida");
    }

    public void ShowInterstitial()
    {
        AdsLibTDManager.instance.ShowInterstitial();

    }

    /// <summary>
    /// Moves every power's next available time earlier by the given seconds: 60 turns a cooldown
    /// ending in 90 s into one ending in 30 s.
    /// </summary>
    public void ReduceCooldown(int seconds)
    {
        PWBattleCry.nextTimeAvailable = PWBattleCry.nextTimeAvailable.AddSeconds(-seconds);
        PWClone.nextTimeAvailable = PWClone.nextTimeAvailable.AddSeconds(-seconds);
        PWCriticalPower.nextTimeAvailable = PWCriticalPower.nextTimeAvailable.AddSeconds(-seconds);
        PWHandOfMidas.nextTimeAvailable = PWHandOfMidas.nextTimeAvailable.AddSeconds(-seconds);
        PWPlayerDamage.nextTimeAvailable = PWPlayerDamage.nextTimeAvailable.AddSeconds(-seconds);
        PWSuperHit.nextTimeAvailable = PWSuperHit.nextTimeAvailable.AddSeconds(-seconds);
    }

    /// <summary>
    /// Makes all six powers available now.
    /// </summary>
    public void RestartCooldown()
    {
        PWBattleCry.nextTimeAvailable = DateTime.Now;
        PWClone.nextTimeAvailable = DateTime.Now;
        PWCriticalPower.nextTimeAvailable = DateTime.Now;
        PWHandOfMidas.nextTimeAvailable = DateTime.Now;
        PWPlayerDamage.nextTimeAvailable = DateTime.Now;
        PWSuperHit.nextTimeAvailable = DateTime.Now;
    }

    /// <summary>
    /// Only shows the boss rush animation object; the rush itself starts in
    /// StartBossRushImmediately.
    /// </summary>
    public void PerkBossRush()
    {
        this.BossRushAnimation.SetActive(true);
    }

    /// <summary>
    /// Starts the timed rush, posts its message for the rush duration and sends the player to the
    /// boss at once.
    /// </summary>
    public void StartBossRushImmediately()
    {
        StartCoroutine(CoroutineBossRush());
        PowerUpActivatedMessageManager.instance.AddMessage(LanguageManager.Instance.GetTextValue("BossRushMessage"), RemoteParameters.GetInstance().perkBossRushTime, BossRushMessageIcon, null, true);
        GoToBoss(false);
    }

    public event Action BossRushStart;
    public event Action BossRushEnd;
    /// <summary>
    /// For perkBossRushTime seconds the kill target is 10 lower. With the default of 10,
    /// monstersLeft becomes 0, so after each boss win LoadNextLevelRoutine goes straight to the
    /// next boss. Afterwards the target is restored and the UI refreshed.
    /// </summary>
    private IEnumerator CoroutineBossRush()
    {
        isBossRushActive = true;
        if (BossRushStart != null)
            BossRushStart();
        GameManager._instance.monstersToKill -= 10;
        yield return new WaitForSeconds(RemoteParameters.GetInstance().perkBossRushTime);
        GameManager._instance.monstersToKill += 10;
        UpdateUI();
        isBossRushActive = false;
        if (BossRushEnd != null)
            BossRushEnd();
    }
    #endregion
    #endregion
}
