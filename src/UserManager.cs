/*
 * Keeps the player's profile and coins, the statistics of the current run and the per-mode career
 * totals, persisting them through PlayerPrefs. Start loads or seeds the profile, spawns the chosen
 * car outside the lobby scene, and schedules pop-up and profile UI calls that retry each frame
 * until their singletons exist. Update copies instance state into static mirrors read by other
 * scripts, drives the speed particles, and counts high-speed and play time while no window is
 * open. resetGamePlayReward folds the run into the mode totals, banks the run's coins and zeroes
 * the run stats, while OnDisable saves coins and mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UserManager : MonoBehaviour
{
    /// <summary>
    /// Profile data; the static UserGameStats instance is the one read and changed through
    /// UserStats.
    /// </summary>
    [System.Serializable]
    public class User
    {
        public string name;
        public int coins;

        public User(string name, int coins)
        {
            this.name = name;
            this.coins = coins;
        }

        public User() { }
    }

    /// <summary>
    /// Holds one run's figures or, inside GameModStats, the accumulated totals of one mode keyed by
    /// inGame; JsonUtility serializes its public fields.
    /// </summary>
    [System.Serializable]
    public class Stats
    {
        public int level;
        public GameMode inGame;
        public float distanc;
        public int overtaks;
        public float highspeed;
        public int coins;
        public int destroid;
        public int hitCount;
        public int time;

        public Stats(int level, GameMode inGame, float distanc, int overtaks, float highspeed, int coins, int destroid, int hitCount, int time)
        {
            this.level = level;
            this.inGame = inGame;
            this.distanc = distanc;
            this.overtaks = overtaks;
            this.highspeed = highspeed;
            this.coins = coins;
            this.destroid = destroid;
            this.hitCount = hitCount;
            this.time = time;
        }

        public Stats() { }
    }

    /// <summary>
    /// Per-unit reward rates when set in the inspector; GetReward reuses the type to return
    /// computed amounts.
    /// </summary>
    [System.Serializable]
    public class reward
    {
        public int distancRew = 1;
        public int overtakeRew = 1;
        public int hiSpeedRew = 1;
        public int MissAcomplisht = 100;

        public reward(int distancRew, int overtakeRew, int hiSpeedRew, int MissAcomplisht)
        {
            this.distancRew = distancRew;
            this.overtakeRew = overtakeRew;
            this.hiSpeedRew = hiSpeedRew;
            this.MissAcomplisht = MissAcomplisht;
        }

        public reward() { }
    }

    public enum GameMode { FreeRide, PoliceChase, Arcade, TimeTrial, Duels, Null }

    public static UserManager Instanc;              //patiesais vadtiba singls

    public static float inGameSpeed = 0f;

    [Header("- --- -")]
    [SerializeField]
    private User UserProfile;                       //profila informācija
    [Header("- Spēles režīms -")]
    [SerializeField]
    private GameMode GamePlayMode = new GameMode(); //izvēlētais spēles režīms

    [SerializeField]
    private Stats UserPlayStats;                  //patreizeja spēle lietotaja Statistika
    /// <summary>
    /// Read from PlayerPrefs in Start; a value below one marks a first launch.
    /// </summary>
    public static int PlayCount = 0;

    [SerializeField]
    private Stats[] GameModStats;                //visi sasniegumi konkretoje spēles režīmā

    [Header("- Balva par 1 vienību. -")]
    [SerializeField]
    private reward RewardIndex;                   //balvas par progresu

    [Header("- ... -")]
    [SerializeField]
    private int BoostAmount = 0;                  //turbo levelis lietotajam

    [Header("- SpecFX -")]
    [SerializeField]
    private ParticleSystem SpeedParticle;
    /// <summary>
    /// Minutes and seconds of unpaused play, advanced by SimpleTimeCounter.
    /// </summary>
    private QwestManager.qtime TravelTime = new QwestManager.qtime();

    /// <summary>
    /// Static so it survives scene loads; Start sets it false and only SetGameReady changes it
    /// afterwards.
    /// </summary>
    private static bool q_GameEnabled = true;
    /// <summary>
    /// True outside the lobby scene; gates the per-frame speed effects and counters.
    /// </summary>
    private bool gameplaytime = false;

    //speles mainigie.
    private static User UserGameStats = new User();       //lietotaja progress
    /// <summary>
    /// Reassigned each Update to the same object as UserPlayStats, so readers of PlayTimeStats see
    /// live values.
    /// </summary>
    private static Stats g_PlayStats = new Stats();
    private static GameObject q_UserCar;          //lietota vadamais speles objekts
    private Google.Traker GoogleTraker;
    private static GameMode q_PlayMode;
    public static bool FirstCallInApp = true;

    //----PUB-CLASS<->LINK.
    public static User UserStats { get { return UserGameStats; } }              //lietotaja progress
    public static Stats PlayTimeStats { get { return g_PlayStats; } }             //hitCount,overtaks,distanc
    public static bool GameEnabled { get { return q_GameEnabled; } }
    public static GameMode GetGameMode { get { return q_PlayMode; } }
    public static GameObject UserCar { get { return q_UserCar; } }                 //spēlētaja tēriņš lietotaja objekts


    #region DATA-SAVE-LOAD

    //--- SĀKUMS ---
    void Start()
    {
        // Set only when Start runs, so the singleton is not available during this object's Awake.
        Instanc = GetComponent<UserManager>();
        if (SceneManager.GetActiveScene().name != "01_CarLoby") { gameplaytime = true; }

        SpeedParticle.Stop();
        // Runs before saved stats are loaded, so any run figures already on the component are
        // folded into the mode totals and their coins banked.
        resetGamePlayReward();
        UserStats.name = PlayerPrefs.GetString("UserName");

        //SpawnUserCar if u r in game...
        if (SceneManager.GetActiveScene().name != "01_CarLoby")
        {
            //lasa lietotaja objektu no resursiem.
            string U_Car = PlayerPrefs.GetString("PlayerCarName");
            Vector3 pos = Vector3.zero;

            // Loads the prefab named in PlayerPrefs from the Cars folder under Resources and
            // spawns it at the world origin; with no prefab of that name Resources.Load returns
            // null and Instantiate throws.
            q_UserCar = Instantiate(Resources.Load("Cars/" + U_Car), pos, Quaternion.identity) as GameObject;
            q_UserCar.tag = "Player";
            // Renaming drops the "(Clone)" suffix that Instantiate adds.
            q_UserCar.name = U_Car;
        }

        //palaistjot spēli pirmoreiz.
        PlayCount = PlayerPrefs.GetInt("PlayCount");
        // GetInt returns 0 for a missing key, so a first launch seeds 18000 coins, picks FreeRide
        // and stores the counter as 1 so later launches take the load branch.
        if (PlayCount < 1)
        {
            UserStats.coins += 18000;
            SetGameMode(GameMode.FreeRide);
            PlayCount++;
            PlayerPrefs.SetInt("PlayCount", PlayCount);
            SAVE_UserStats();
        }
        else
        {
            // Coins are restored before SetGameMode because SetGameMode calls SaveData, which
            // writes UserStats.coins back to CoinAmount.
            UserStats.coins = PlayerPrefs.GetInt("CoinAmount");
            SetGameMode((GameMode)PlayerPrefs.GetInt("UserPlayMode"));
            LOAD_UserStats();
        }

        // Play stays disabled until SetGameReady(true) is called.
        q_GameEnabled = false;
        // Delaying by Time.deltaTime defers the call about one frame; OpenStarPopUp re-invokes
        // itself until the pop-up manager exists.
        Invoke("OpenStarPopUp", Time.deltaTime);
        if (UserPlayStats.coins > 0) { UserPlayStats.coins = 0; }
    }

    private void OnEnable()
    {
    }

    private void Awake()
    {
        // Needs an object named GoogleTraker in the scene, otherwise GetComponent is called on
        // null and Awake throws.
        GoogleTraker = GameObject.Find("GoogleTraker").GetComponent<Google.Traker>();
        if (SceneManager.GetActiveScene().name == "01_CarLoby")
        {
            GoogleTraker.LogScreen("MenuScene");
        }
        else
        {
            // Awake runs before Start, so q_PlayMode still holds the mode set earlier in the
            // session, or FreeRide as the enum default on a fresh launch.
            GoogleTraker.LogScreen("GamePlayScene." + q_PlayMode.ToString());
        }

        Invoke("SetUiUserProfile", Time.deltaTime);
    }

    void SetUiUserProfile()
    {
        // An empty name or the input placeholder text sends the lobby to the profile window;
        // otherwise the name is shown once UiUserProfile exists, polling each frame until then.
        if (UserStats.name == string.Empty || UserStats.name == "Enter Your Name")
        {
            LobbyNavigatation.Instanc.SetNewLobbyWind(LobbyNavigatation.lobby.UserProfile);
        }
        else
        {
            if (UiUserProfile.Instanc)
            {
                UiUserProfile.Instanc.ProfUpdate(UserStats.name);
            }
            else
            {
                Invoke("SetUiUserProfile", Time.deltaTime);
            }
        }
    }

    void OnApplicationQuit()
    {
        // Counts sessions on quit; any stored value of one or more sends later launches down the
        // load branch of Start.
        PlayCount++;
        PlayerPrefs.SetInt("PlayCount", PlayCount);
    }

    void OpenStarPopUp()
    {
        if (UiPopUpManager.Instanc)
        {
            UiPopUpManager.Instanc.OpenWind(UiPopUpManager.Wind.Start);
        }
        else
        {
            Invoke("OpenStarPopUp", Time.deltaTime);
        }
    }

    /// <summary>
    /// Sets the PlayerCar layer on the parent, its children and grandchildren; deeper descendants
    /// keep their layer.
    /// </summary>
    private void SetChildLayers(Transform parent)
    {
        parent.gameObject.layer = LayerMask.NameToLayer("PlayerCar");

        foreach (Transform child in parent)
        {
            child.gameObject.layer = LayerMask.NameToLayer("PlayerCar");

            for (int i = 0; i < child.childCount; i++)
            {
                child.GetChild(i).gameObject.layer = LayerMask.NameToLayer("PlayerCar");
            }
        }

    }

    void OnDisable()
    {
        // Also runs when a scene unloads, since components are disabled before being destroyed.
        SaveData();
    }

    /// <summary>
    /// Writes only the mode and banked coins; per-mode totals are stored by SAVE_UserStats under
    /// separate keys.
    /// </summary>
    void SaveData()
    {
        PlayerPrefs.SetInt("UserPlayMode", (int)GamePlayMode);
        PlayerPrefs.SetInt("CoinAmount", UserStats.coins);
    }

    public void SaveUserProfile(string Name)
    {
        UserStats.name = Name;
        PlayerPrefs.SetString("UserName", Name);
    }

    #endregion

    void Update()
    {
        //skatoties statistiku.
        g_PlayStats = UserPlayStats;
        // Copies the reference, so the inspector's UserProfile field shows the static profile.
        UserProfile = UserGameStats;

        if (gameplaytime)
        {
            // Particles start above 0.75 of the speed index and stop below it; exactly 0.75 leaves
            // the current state.
            if (!SpeedParticle.isPlaying && q_UserCar.GetComponent<TraficCarControl>().GetSpeedIndex() > 0.75f) { SpeedParticle.Play(); }
            if (SpeedParticle.isPlaying && q_UserCar.GetComponent<TraficCarControl>().GetSpeedIndex() < 0.75f) { SpeedParticle.Stop(); }

            // Counters advance only while no pop-up is open, so paused time is left out of
            // high-speed seconds and play time.
            if (!UiPopUpManager.Instanc.isEnyWindOpen())
            {
                // Uses a slightly higher 0.78 threshold than the particles and accumulates real
                // seconds.
                if (q_UserCar.GetComponent<TraficCarControl>().GetSpeedIndex() > 0.78f)
                { UserPlayStats.highspeed += Time.deltaTime; }
                SimpleTimeCounter();
            }

            // A zero or negative reading leaves the stored distance unchanged.
            if (TileManager.Instanc.GetTravelDistance() > 0) { UserPlayStats.distanc = TileManager.Instanc.GetTravelDistance(); }
        }

        // In the editor only, pressing C banks 18000 coins straight into the profile.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.C)) { UserManager.Instanc.AddCoin(18000); }
    }

    /// <summary>
    /// Seconds accumulated toward the next whole second of play.
    /// </summary>
    float time;
    void SimpleTimeCounter()
    {

        time += Time.deltaTime;
        // Crossing one second adds a second to both clocks and restarts at zero, dropping the
        // excess: with 0.4 s frames, 0.4, 0.8, 1.2 counts one second.
        if (time > 1) { TravelTime.sec++; UserPlayStats.time++; time = 0; }
        // Sixty seconds roll over into one minute.
        if (TravelTime.sec > 59) { TravelTime.sec = 0; TravelTime.min++; }

        Debug.Log("LAIKS: " + TravelTime.min + ":" + TravelTime.sec);
    }

    public QwestManager.qtime PlayTimeClok() { return TravelTime; }
    public bool GamePlayTime() { return gameplaytime; }



    //gameplay-info--------------------------

    public void SetGameMode(GameMode Mode)
    {
        // The mode goes into the inspector field, the static mirror read by GetGameMode and the
        // run stats, then is persisted at once.
        GamePlayMode = Mode;
        q_PlayMode = Mode;
        UserPlayStats.inGame = Mode;
        SaveData();
    }

    public void AddCoin(int amount, bool PlayTime = false)
    {
        // Run coins accumulate in UserPlayStats until resetGamePlayReward banks them; a direct add
        // banks at once and clears any unbanked run coins.
        if (PlayTime)
        {
            UserPlayStats.coins += amount;
        }
        else
        {
            UserStats.coins += amount;
            UserPlayStats.coins = 0;
        }

        SaveData();
    }

    public void RemuveCoin(int amount, bool PlayTime = false)
    {
        UserStats.coins -= amount;

        SaveData();
    }

    public void AddOvertak(int score)
    {
        UserPlayStats.overtaks += score;
    }

    public void AddHitCar()
    {
        UserPlayStats.hitCount++;
    }

    public void AddDestroidCar()
    {
        UserPlayStats.destroid++;
    }

    public int DestroydCount() { return UserPlayStats.destroid; }

    //Balva vietnes beigās
    public reward GetReward()
    {
        reward reward = new reward();

        // Rates are multiplied by run totals and float products rounded: with distancRew 1 and
        // distance 245.6 the distance reward is 246, while overtakes multiply exactly.
        reward.distancRew = Mathf.RoundToInt(RewardIndex.distancRew * UserPlayStats.distanc);
        reward.overtakeRew = RewardIndex.overtakeRew * UserPlayStats.overtaks;
        reward.hiSpeedRew = Mathf.RoundToInt(RewardIndex.hiSpeedRew * UserPlayStats.highspeed);

        //balva prēmija par mērķi.
        int mission = 0;
        // The mission bonus is paid only in TimeTrial and Arcade.
        if (GetGameMode == GameMode.TimeTrial || GetGameMode == GameMode.Arcade)
        {
            mission = RewardIndex.MissAcomplisht;
        }

        reward.MissAcomplisht = mission;
        return reward;
    }

    public int GetTotalReward()
    {
        // Each call recomputes the reward from the current run stats.
        return GetReward().distancRew + GetReward().overtakeRew + GetReward().hiSpeedRew + GetReward().MissAcomplisht;
    }

    //nominet visu ieguvto
    public void resetGamePlayReward()
    {
        // Must come first: SAVE_UserStats folds the run's distance, counters and coins into the
        // mode totals before they are zeroed below.
        SAVE_UserStats();
        // AddCoin banks the leftover run coins, zeroes them and saves.
        if (UserPlayStats.coins > 0) { AddCoin(UserPlayStats.coins); }

        UserPlayStats.level = 0;
        UserPlayStats.distanc = 0;
        UserPlayStats.destroid = 0;
        UserPlayStats.highspeed = 0;
        UserPlayStats.hitCount = 0;
        UserPlayStats.overtaks = 0;
        UserPlayStats.coins = 0;
        UserPlayStats.time = 0;
    }

    //======================STICK ON PLAYER
    public int GetBoost() { return BoostAmount; }

    public void AddBoost(int amount)
    {
        BoostAmount += amount;
    }

    public void RemuveBoost(int amount)
    {
        // Does nothing at zero or below; otherwise subtracts and plays the boost sound.
        if (BoostAmount > 0)
        {
            BoostAmount -= amount;
            CarSoundControler.Instanc.PlayBoostSound();
        }
    }

    public void SetGameReady(bool ready) { q_GameEnabled = ready; }

    /// <summary>
    /// Both static queries read TraficCarControl on the spawned car, so they need Start to have
    /// spawned it outside the lobby.
    /// </summary>
    public static bool IsCarDestroyd() { return q_UserCar.GetComponent<TraficCarControl>().CarDestroid(); }
    public static float CarHitPointCount() { return q_UserCar.GetComponent<TraficCarControl>().GetHitpoints(); }


    //Atsevišķie sasniegumi karjeras režīmos.
    void LOAD_UserStats()
    {
        for (int i = 0; i < GameModStats.Length; i++)
        {
            string data = PlayerPrefs.GetString("UserProgres_" + GameModStats[i].inGame.ToString());
            Stats loadStat = JsonUtility.FromJson<Stats>(data);
            // A missing, unparsable or mismatched entry keeps the inspector value for that slot.
            if (loadStat != null && loadStat.inGame == GameModStats[i].inGame)
            { GameModStats[i] = loadStat; }
        }
    }

    void SAVE_UserStats()
    {
        // The returned Stats is the array element itself, so the additions below change
        // GameModStats in place; an unmatched mode yields a new Stats whose inGame defaults to
        // FreeRide and is saved under that key.
        Stats sts = GetGameModeStats(GetGameMode);

        // Runs with no distance are not recorded.
        if (UserPlayStats.distanc > 0)
        {
            sts.level = PlayerPrefs.GetInt("LatestLevel" + GamePlayMode.ToString());
            sts.destroid += UserPlayStats.destroid;
            sts.highspeed += UserPlayStats.highspeed;
            sts.hitCount += UserPlayStats.hitCount;
            sts.overtaks += UserPlayStats.overtaks;
            sts.coins += UserPlayStats.coins;

            // FreeRide keeps the best single run, replacing distance and its time only when
            // exceeded (stored 800, run 950 gives 950); other modes add distance and time across
            // runs.
            if (sts.inGame == GameMode.FreeRide)
            {
                if (UserPlayStats.distanc > sts.distanc)
                {
                    sts.distanc = UserPlayStats.distanc;
                    sts.time = UserPlayStats.time;
                }
            }
            else
            {
                sts.distanc += UserPlayStats.distanc;
                sts.time += UserPlayStats.time;
            }

            string data = JsonUtility.ToJson(sts);
            // The key matches the one LOAD_UserStats reads for that mode.
            PlayerPrefs.SetString("UserProgres_" + sts.inGame.ToString(), data);
        }
    }

    public Stats GetGameModeStats(GameMode Mode)
    {
        // Returns the first matching element by reference, or this new unattached Stats when none
        // matches.
        Stats m = new Stats();
        for (int i = 0; i < GameModStats.Length; i++)
        {
            if (Mode == GameModStats[i].inGame)
            {
                m = GameModStats[i];
                break;
            }
        }
        return m;
    }
}
