/*
 * Runs one level's mission in each scene. On enable it waits for the player car, picks the level
 * to play from saved progress, spawns police-chase target cars when needed, and copies the first
 * part's time limit into ActiveTime. Each frame Update enables the current part and passes it to
 * the free-ride, time-trial, arcade or police-chase check. It then moves to the next part when the current one
 * ends, opens the win or game-over window once, and ticks the countdown through TimeCount.
 * Progress is kept in PlayerPrefs under keys built from the game mode and level number, and static
 * flags expose the mission state to other scripts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InGame;
using UnityEngine.SceneManagement;
using static InGame.myClass;

/* Klase nodrošina Qwest loģiku.*/
public class QwestManager : MonoBehaviour
{
    /// <summary>
    /// Set to this component in Start. It stays null in the lobby scene, where the component
    /// removes itself instead.
    /// </summary>
    public static QwestManager Instanc = null;
    /// <summary>
    /// The four static flags are read through the properties below. ResetQwestManager clears them
    /// on every enable, and Update copies quest completion and start state into g_qwestComplet and
    /// g_qwestStarted every frame after setup.
    /// </summary>
    private static bool g_qwestBegans;
    private static bool g_qwestStarted;
    private static bool g_qwestComplet;
    private static bool g_qwestEnded;

    public static bool QwestBegans { get { return g_qwestBegans; } }
    public static bool QwestStarted { get { return g_qwestStarted; } }
    public static bool QwestComplet { get { return g_qwestComplet; } }
    public static bool QwestEnded { get { return g_qwestEnded; } }

    /// <summary>
    /// Minutes and seconds of the countdown. sec may exceed 59 for a moment after part times are
    /// added together, and TimeCount carries the excess into min.
    /// </summary>
    [System.Serializable]
    public class qtime
    {
        public int min;
        public int sec;
        
        public qtime(int min, int sec)
        {
            this.min = min;
            this.sec = sec;
        }
        public qtime()
        { }
    }
    [Header("Uzdevums")]
    [SerializeField]
    private qwest UserQwest;
    [SerializeField]
    private List<GameObject> allTargets = new List<GameObject>();
    [Header("In Game Prifabs.")]
    [SerializeField]
    private Transform TargetIndic;


    private Transform Player;
    private GameObject QwestTarget;
    private QwestSetings QwSETINGS;
    /// <summary>
    /// Remaining stage time. SetupQwestManager fills it from the current part, and Update increases
    /// it by each following part's limit.
    /// </summary>
    private qtime ActiveTime = new qtime(0, 0);

    /// <summary>
    /// Requirement flags raised during the current part, each held at most once through
    /// ChekInwolment. The list is cleared when play moves to the next part.
    /// </summary>
    private List<requirement> Requirements = new List<requirement>();
    private bool QwestManagerReady;
    private bool QwestFailed;
    /// <summary>
    /// Index into UserQwest.Parts. It starts at 0 and is only ever increased.
    /// </summary>
    private int partNr;
    private UserManager.GameMode GamePlayMode;
    private int qwestLevel;
    private Loader LoaderInst;
    private bool windIsOpen;
    private float startTime=1;
    /// <summary>
    /// Counts down one second of scaled time between decrements of ActiveTime.sec.
    /// </summary>
    private float Sec60Time = 1;
    private float HoldTimer=2;
    /// <summary>
    /// Sum of Amount / 100 over the parts already passed, in the units of TileManager's travel
    /// distance. DistancCompleted adds the current part's share on top of it.
    /// </summary>
    private float FinishtDist;

    private void Start()
    {
        // In the lobby scene the component removes itself. Everywhere else it registers as Instanc
        // and reads the game mode.
        if (SceneManager.GetActiveScene().name == "01_CarLoby")
        { Destroy(this); }
        else
        {
            Instanc = GetComponent<QwestManager>();
            GamePlayMode = UserManager.GetGameMode;
            g_qwestComplet = false;
            g_qwestStarted = false;
        }
 
    }
    private void Awake()
    {
    }
    /// <summary>
    /// The static flags are cleared right after the setup call, even when setup defers itself
    /// through Invoke and finishes on a later frame.
    /// </summary>
    private void OnEnable()
    {
        SetupQwestManager();
        ResetQwestManager();
    }

    private void ResetQwestManager()
    {
        g_qwestBegans = false;
        g_qwestStarted = false;
        g_qwestComplet = false;
        g_qwestEnded = false;
        startTime = 1;
    }
    /// <summary>
    /// Saves the quest as JSON under "&lt;mode&gt;_&lt;level&gt;", records that level as the mode's
    /// latest, and stores its completed flag under "&lt;mode&gt;_&lt;level&gt;_Com". For example,
    /// PoliceChase and level 2 give the keys PoliceChase_2, LatestLevelPoliceChase and
    /// PoliceChase_2_Com.
    /// </summary>
    public void SaveQwestProgres(qwest ActQwest, int level)
    {
        string qwestString = JsonUtility.ToJson(ActQwest);
        PlayerPrefs.SetString(GamePlayMode.ToString() + "_" + level ,qwestString);
        PlayerPrefs.SetInt("LatestLevel" + GamePlayMode.ToString(), level);
        PlayerPrefsX.SetBool(GamePlayMode.ToString() + "_" + level + "_Com", ActQwest.Completed);
    }
    public qwest ReQwestProgres(UserManager.GameMode ReqGameMode, int level)
    {
        string qwestString = PlayerPrefs.GetString(ReqGameMode.ToString() + "_" + level);
        return JsonUtility.FromJson<qwest>(qwestString);
    }
    /// <summary>
    /// Before the first play (PlayCount 0) it returns 0 and writes 0 as the latest level under the
    /// current GamePlayMode key. After that it reads the stored latest level for the requested
    /// mode.
    /// </summary>
    public int GatLastLevel(UserManager.GameMode ReqGameMode)
    { 
        int level = 0;
        if (UserManager.PlayCount > 0)
        { level = PlayerPrefs.GetInt("LatestLevel" + ReqGameMode.ToString()); }
        else
        { PlayerPrefs.SetInt("LatestLevel" + GamePlayMode.ToString(), level); }
        return level;
    }
    public bool ReQwestCompleted(UserManager.GameMode ReqGameMode, int level)
    {
        return PlayerPrefsX.GetBool(ReqGameMode.ToString() + "_" + level + "_Com");
    }
        

    /// <summary>
    /// Chooses the level and stores it in qwestLevel, which SaveQwestProgres later uses. It takes
    /// the latest stored level, or the next one if that level was completed and another entry
    /// exists. With 5 entries, a completed level 2 gives 3, while a completed level 4 stays at 4.
    /// It needs a Loader on the same GameObject and returns null when that Loader holds no quests.
    /// </summary>
    private qwest LoadActiveQwest()
    {
        qwest ActiveQwest = null;
        LoaderInst = GetComponent<Loader>();
        if (LoaderInst.InGameQwests.Length > 0)
        {
            qwestLevel = GatLastLevel(GamePlayMode);
            if (ReQwestCompleted(GamePlayMode, qwestLevel))
            { 
                if (qwestLevel < LoaderInst.InGameQwests.Length - 1)
                { qwestLevel++;
                    Debug.Log("SĀKAM LĪMENI (Level:" + qwestLevel + ")");
                }
                else
                { Debug.Log("<!> VAIRĀK JAUNU LĪMEŅU NAV. <!>"); }
            }
            ActiveQwest = LoaderInst.InGameQwests[qwestLevel];
            
        }
        return ActiveQwest;
    }

    private void SetupQwestManager()
    {
        
        // Retries itself one frame later until the player car exists and a quest is loaded. Only
        // then does it set QwestManagerReady, so Update does nothing before that point.
        if (!PlayerCarControl._Inst)
        {
            Invoke("SetupQwestManager", Time.deltaTime);
        }
        else
        {
            Player = PlayerCarControl._Inst.transform;
            Debug.Log("GameMode: " + GamePlayMode.ToString());
            UserQwest = LoadActiveQwest();
            if (UserQwest == null)
            { Invoke("SetupQwestManager", Time.deltaTime); return; }

            // In police-chase mode, every target named in each part is matched by name against the
            // car prefabs loaded from Resources/Cars. Each match is spawned with an indicator,
            // given Vector3.forward * 200 through UpdateNewPos, and added to allTargets.
            if (GamePlayMode == UserManager.GameMode.PoliceChase)
            {
                GameObject[] AllCarsOnDisck = Resources.LoadAll<GameObject>("Cars/");
                if (UserQwest.QwestType == InGame.myClass.qwestType.PoliceChase)
                {
                    for (int i = 0; i < UserQwest.Parts.Count; i++)
                    {
                        for (int j = 0; j < UserQwest.Parts[i].AllTargets.Length; j++)
                        {
                            GameObject CarPrjfabe = null;
                            for (int n = 0; n < AllCarsOnDisck.Length; n++)
                            {
                                if (UserQwest.Parts[i].AllTargets[j].TargetName == AllCarsOnDisck[n].name)
                                {
                                    CarPrjfabe = AllCarsOnDisck[n];
                                }
                            }
                            if (CarPrjfabe)
                            {
                                UserQwest.Parts[i].AllTargets[j].TargetObj = CreatTargetObj(CarPrjfabe);
                                UserQwest.Parts[i].AllTargets[j].TargetObj.GetComponent<TraficCarControl>().UpdateNewPos(Vector3.forward * 200, 0);
                                allTargets.Add(UserQwest.Parts[i].AllTargets[j].TargetObj);
                            }
                        }
                    }
                
                }
            }

            // The countdown starts from the current part's limit, and later parts add their own
            // limits in Update.
            ActiveTime.min = UserQwest.Parts[partNr].min;
            ActiveTime.sec = UserQwest.Parts[partNr].sec;
            QwestManagerReady = true;
            UserQwest.Completed = false;
            QwestFailed = false;
            Invoke("SetReadyTargetObj", 1.0f);
        }
    }

    //Set target speed after 1 sec for start (wate for two target icon).
    private void SetReadyTargetObj()
    {
        // Disabling the part here makes the next Update enable it again and raise g_qwestBegans.
        UserQwest.Parts[partNr].Enabled = false;
        SetTargetCarSpeed(UserQwest.Parts[partNr].speedLimit);
    }

    /// <summary>
    /// Restores the prefab name on the clone, since Instantiate appends "(Clone)". It tags the
    /// clone AI_Racer and hands it to a new TargetCarIndicator through SetTarget.
    /// </summary>
    private GameObject CreatTargetObj(GameObject prifObj)
    {
        string carName = prifObj.name;
        GameObject QwestTarget = Instantiate(prifObj);
        QwestTarget.name = carName;
        QwestTarget.tag = "AI_Racer";
        GameObject TargetCarIndicator = Instantiate(TargetIndic.gameObject);
        TargetCarIndicator.GetComponent<TargetCarIndicator>().SetTarget(QwestTarget);
        return QwestTarget;
    }
    private void getTargets()
    {
        
    }
    /// <summary>
    /// Applies one speed limit to every spawned target, and each target must carry AiCarControl.
    /// Outside police-chase mode the list is empty and nothing happens.
    /// </summary>
    private void SetTargetCarSpeed(float speed = 70)
    {
        for (int i = 0; i < allTargets.Count; i++)
        {
            AiCarControl Car = allTargets[i].GetComponent<AiCarControl>();
            Car.SetSpeedLimit(speed);
        }

        
    }

    private float getDistanc(Transform target)
    {
        return Vector3.Distance(Player.transform.position, target.position);
    }
    /// <summary>
    /// Uzdevumu pārvaldīšanas Update metode, kura uzrauga uzdevuma izpildes stāvokļus un progresu.
    /// </summary>
    private void Update()
    {
        if (QwestManagerReady)
        {
            // Once the quest is completed, the part checks and the countdown stop, and only the
            // static flags below are refreshed.
            if (!QwestFailed && !UserQwest.Completed)
            {
                item QwestPart = UserQwest.Parts[partNr];
                if (!QwestPart.Completed)
                {
                    // A part spends its first frame being enabled and raising g_qwestBegans. Its
                    // mode check starts on the following frame.
                    if (!QwestPart.Enabled)
                    {
                        QwestPart.Enabled = true;
                        g_qwestBegans = true;
                    }
                    else
                    {
                        if (UserQwest.QwestType == qwestType.FreeRide)
                        {
                            FreeRideQwest(QwestPart);
                        }
                         if (UserQwest.QwestType == qwestType.TimeTrial)
                        {
                            TimeTrialQwest(QwestPart);
                        }
                         if(UserQwest.QwestType == qwestType.Arcade)
                        {
                            ArcadeQwest(QwestPart);
                        }
                         if (UserQwest.QwestType == qwestType.PoliceChase)
                        {
                            PoliceQwest(QwestPart);
                        }
                    }
                }

                // Runs only in the frame the quest becomes completed, because the outer check
                // skips completed quests after that. The travelled distance is recorded into the
                // play stats at that moment.
                if (UserQwest.Completed)
                {
                    OpenGameEndWind(UiPopUpManager.Wind.Complete);
                    UserManager.PlayTimeStats.distanc=TileManager.Instanc.GetTravelDistance();
                    Debug.Log("QWEST UZDEVUMS IZPILDĪTS.");
                }
                else if (UserQwest.Parts[partNr].Completed || UserQwest.Parts[partNr].Failed)
                {
                    if (!g_qwestEnded)
                    {
                        // When more parts remain, play advances only while partNr is below
                        // UiTimeTrialPos.qNr(). Otherwise the same finished part is looked at
                        // again next frame.
                        if (partNr < UserQwest.Parts.Count - 1)
                        {
                            if (partNr < UiTimeTrialPos.Instanc.qNr())
                            {
                                // Example: after a first part with Amount 500, FinishtDist becomes
                                // 5, so a second part with Amount 800 finishes at travel distance
                                // 5 + 8 = 13.
                                FinishtDist += QwestPart.Amount / 100;
                                partNr++;
                                // Time is added rather than reset, so leftover time carries over.
                                // For example, 0:40 left plus a 1:30 part gives 1:70, which
                                // TimeCount turns into 2:10.
                                ActiveTime.min += UserQwest.Parts[partNr].min;
                                ActiveTime.sec += UserQwest.Parts[partNr].sec;
                                UserQwest.Parts[partNr].Enabled = true;
                                Requirements.Clear();
                            }
                            Debug.Log("QWEST UZDEVUMA DAĻA NR: " + partNr);
                        }
                        else
                        {
                            Debug.Log("QWEST UZDEVUMA DAĻAS IZPILDĪTAS?!");
                            // For time trials the final result looks at all parts. One completed
                            // part is enough for the win window and for saving progress; otherwise
                            // the game-over window opens.
                            if (UserQwest.QwestType == qwestType.TimeTrial)
                            {
                                bool compleded = false;
                                for (int i = 0; i < UserQwest.Parts.Count; i++)
                                {
                                    if (UserQwest.Parts[i].Completed)
                                    {
                                        compleded = true;
                                        break;
                                    }
                                }
                                UserQwest.Completed = compleded;

                                if (UserQwest.Completed)
                                {
                                    OpenGameEndWind(UiPopUpManager.Wind.Complete);
                                    // Saving the completed flag here is what lets LoadActiveQwest
                                    // move on to the next level on the following load.
                                    SaveQwestProgres(UserQwest, qwestLevel);
                                }
                                else
                                { OpenGameEndWind(UiPopUpManager.Wind.GameOver); }
                            }
                            if (UserQwest.QwestType == qwestType.Arcade)
                            {
                                // For arcade quests, a destroyed count equal to or above the last
                                // part's Amount opens the win window.
                                if (UserManager.PlayTimeStats.destroid >= QwestPart.Amount)
                                {
                                    OpenGameEndWind(UiPopUpManager.Wind.Complete);
                                }
                            }
                            if (UserQwest.QwestType == qwestType.PoliceChase)
                            {
                                OpenGameEndWind(UiPopUpManager.Wind.Complete);
                            }

                        }
                    }
                }


                // The countdown runs only while the quest is not completed.
                TimeCount();
            }
            g_qwestComplet = UserQwest.Completed;
            g_qwestStarted = UserQwest.itStarted;
        }
    }

    private void OpenGameEndWind(UiPopUpManager.Wind windType)
    {
        // Acts only after a part has begun and before the quest has ended, and windIsOpen keeps
        // the popup to a single opening. Setting g_qwestEnded also stops part advancement in
        // Update. SetGameReady(false) is called on every call, whichever branch runs.
        if (g_qwestBegans && !g_qwestEnded)
        {
            if (!windIsOpen)
            {
                UiPopUpManager.Instanc.OpenWind(windType);
                windIsOpen = true;
            }
            // A won level of the other modes is marked completed and saved here (time trials save in
            // Update), so LoadActiveQwest picks the next level on the next load.
            if (windType == UiPopUpManager.Wind.Complete && UserQwest.QwestType != qwestType.TimeTrial)
            {
                UserQwest.Completed = true;
                SaveQwestProgres(UserQwest, qwestLevel);
            }
            g_qwestEnded = true;
            Debug.Log("ATVERAM LOGU: (" + windType.ToString() + ")");

        }
        UserManager.Instanc.SetGameReady(false);
    }
    /// <summary>
    /// Var izvēlēties vienu no četriem punktiem ievītojoties situācijas norisei spēlē.
    /// Punkti ar ir,un (Qwest kompletejs atzīmēts ar *):
    ///1.1*. Noģeneretam Policijas auto un sākam posmenī tajā virzīties.
    ///2.1.ActiveQwest.comleats = true pēc policijas auto = noķeršana. Pārtraucam stāvokļa pārvaldību un Atverm beigu logu.
    ///3.2. ActiveQwest.comleats = false kad pēc noteikta laika de posmam policijas auto = noķeršana.
    /// Pārtraucam stāvokļa pārvaldību un Atverm beigu logu.
    /// </summary>
    private void PoliceQwest(item QwestPart)
    {
        
        GameObject TargetPolice = allTargets[0];
        TargetPolice.GetComponent<Rigidbody>().isKinematic=false;
        float dist = getDistanc(TargetPolice.transform);
        //Pasīvais uzdevums (izvēlams sacensību režīmā).
        if (QwestPart.Involment == TaskType.PASIVE && !QwestPart.Completed)
        {
            
            if (QwestPart.Enabled)
            {
                if (ActiveTime.min <= 0 && ActiveTime.sec <= 0)
                { QwestPart.Completed = true; }

            }
            else
            {
                if (dist < 35) {
                    SetTargetCarSpeed(110);
                    if (Player.GetComponent<TraficCarControl>().PoliceLithsOn)
                    {
                        QwestPart.Enabled = true;
                    }
                    else
                    {
                        Player.GetComponent<TraficCarControl>().CarSignal();
                    }

                } 
            }
        }
        //Aktīvais uzdevums (izvēlams mierīgā režīmā)
        if (QwestPart.Involment == TaskType.ACTIVE && !QwestPart.Completed && QwestPart.Enabled)
        {
            TraficCarControl CarTarget = TargetPolice.GetComponent<TraficCarControl>();
            AiCarControl CarAI = TargetPolice.GetComponent<AiCarControl>();
            if (dist > 35) { SetTargetCarSpeed(95f); }
            if (dist < 35 && !g_qwestBegans)
            {
                SetTargetCarSpeed(125);
                g_qwestBegans = true;
            }

            if (g_qwestBegans)
            {
                QwestPart.Enabled = true;
                if (CarTarget.GetSpeedIndex() <= 0 && CarAI.CarAtFront() != null)
                {
                    Debug.Log("(Q) Priekšā ir auto un ātrums ir 0!");
                    Transform CarAtFront = CarAI.CarAtFront();

                    if (CarAtFront.tag == "Player")
                    {
                        if (HoldTimer > 0)
                        { HoldTimer -= Time.deltaTime; }
                        else
                        {
                            QwestPart.Completed = true;
                            Debug.Log("(Q) Qwest Comleted 1");
                        }
                        Debug.Log("(Q) QwestManager: " + CarAtFront.name);
                    }
                    else
                    { HoldTimer = 2; }
                }


              
                    if (Player.GetComponent<TraficCarControl>().PoliceLithsOn && TargetPolice.GetComponent<CollisionManager>().GetHitCount() > 0)
                    {
                        if (CarTarget.GetSpeedIndex() > 0)
                        {
                            SetTargetCarSpeed(60);
                        }
                        else
                        {
                            QwestPart.Completed = true;
                        
                        }
                    }
            }
        }

    }

    /// <summary>
    /// Kontroles metode brīvās brākašanas režīma uzdevumam
    /// </summary>
    private void FreeRideQwest(item QwestPart)
    {
        // Opens the win window when at least one requirement flag has been raised and the part's
        // own requirement list contains DontGetDestroyd.
        if (Requirements.Count > 0)
        {
            for (int j = 0; j < QwestPart.Requirements.Length; j++)
            {
                if (QwestPart.Requirements[j] == requirement.DontGetDestroyd)
                {
                    QwestPart.Completed = true;
                    OpenGameEndWind(UiPopUpManager.Wind.Complete);
                }
            }

        }
    }
    /// <summary>
    /// Uzdevuma tīmas izpildes metode
    /// </summary>
    private void TimeTrialQwest(item QwestPart)
    {
        UiGameModePanel.Instanc.OpenTimeTrialPanel(true);
        // Completion is recomputed every frame from the travelled distance, so it can only become
        // true once the finish distance is reached.
        QwestPart.Completed = DistancCompleted(QwestPart);
        // When the time reaches 0:00, the part and the quest fail and game over opens. The method
        // returns before the requirement checks.
        if (ActiveTime.min <= 0 && ActiveTime.sec <= 0)
        {
            QwestPart.Failed = true;
            QwestPart.Completed = false;
            UserQwest.Completed = false;
            OpenGameEndWind(UiPopUpManager.Wind.GameOver);
            return;
        }
        if (Requirements.Count > 0)
        {
            for (int i = 0; i < Requirements.Count; i++)
            {
                // A DontGetDestroyd flag in the raised list fails the part.
                if (Requirements[i] == requirement.DontGetDestroyd)
                {
                    QwestPart.Failed = true;
                    QwestPart.Completed = false;
                    OpenGameEndWind(UiPopUpManager.Wind.GameOver);
                    return;
                }
            }
        }
    }
    private float TimeTrialTotalDistanc(qwest activQwest)
    {
        float totalDistanc = 0;
        for (int i = 0; i < activQwest.Parts.Count; i++)
        {
            totalDistanc += activQwest.Parts[i].Amount;
        }
        return totalDistanc;
    }

    /// <summary>
    /// Arkādes režīma uzdevuma kontroles metode
    /// </summary>
    private void ArcadeQwest(item QwestPart)
    {
        QwestPart.Completed = DistancCompleted(QwestPart);
      
        // The count must be strictly above Amount, so with Amount 10 the eleventh destroyed car
        // wins the whole quest.
        if (UserManager.PlayTimeStats.destroid > QwestPart.Amount)
        {
            QwestPart.Completed = true;
            UserQwest.Completed = true;
            OpenGameEndWind(UiPopUpManager.Wind.Complete);
           
        }
        // A timeout marks the part failed and clears quest completion. The check below then opens
        // game over, unless an end window was already opened.
        if (ActiveTime.min <= 0 && ActiveTime.sec <= 0)
        {
            QwestPart.Completed = false;
            QwestPart.Failed = true;
            UserQwest.Completed = false;
        }
        if (QwestPart.Failed && !UserQwest.Completed)
        {
            OpenGameEndWind(UiPopUpManager.Wind.GameOver);
           
        }
    }
    /// <summary>
    /// Metode kura raksturo vai ir sasniegts uzdevuma norādītais attālums (posms) vai ne.
    /// </summary>
    public bool DistancCompleted(item QwestPart)
    {
        bool distanc = false;
        // Example: with FinishtDist 5 and Amount 800, the part needs a travel distance of 13.
        // Every frame at or past that distance passes FinishInTime to ChekInwolment, which keeps a
        // single entry.
        float dist = FinishtDist+QwestPart.Amount/100;
        if (TileManager.Instanc.GetTravelDistance() >= dist)
        {
            ChekInwolment(requirement.FinishInTime);
            distanc = true;
        }
        return distanc;
    }
    /// <summary>
    /// Pulksteņa mehānisms, kurš katru sekundi atskaita viņa aktīvā laika vērtību un pārvērš viniu 
    /// mīnūtēs ja pēc sekndes aprēķiniem laiks pārsniedz  >= 60 sek.
    /// </summary>
    public void TimeCount()
    {
        // The clock only ticks while UserManager.GameEnabled is true.
        if (UserManager.GameEnabled)
        {
            if (ActiveTime.sec > 59)
            {
                ActiveTime.sec = ActiveTime.sec - 60;
                ActiveTime.min++;
            }
            // The borrow happens in the same frame, so 2:00 becomes 1:59 at once.
            if (ActiveTime.sec <= 0 && ActiveTime.min > 0)
            {
                ActiveTime.min--;
                ActiveTime.sec = 59;
            }
            // At 0:00 nothing changes, and that state is what the mode handlers read as time up.
            // Each decrement waits for Sec60Time to run down from 1.
            if (ActiveTime.sec > 0)
            {
                if (Sec60Time > 0)
                {
                    Sec60Time -= Time.deltaTime;
                }
                else
                {
                    Sec60Time = 1;
                    ActiveTime.sec--;
                }
            }
        }
    }

    /// <summary>
    /// "Tag" mehanising saglabā sevi uz droši kauz uzdevuma noteiktos nosacājumos. 
    /// Metode nodrošina parādību ka pārveum ciklā izpildās divas reizes, kad kāda 
    /// nosacajuma pazmīme parādās pirmoreiz tā tiek pievineta nosacījumu saraksta beigām.
    /// </summary>
    /// <param name="requirement">nosacījuma pazīme</param>
    public void ChekInwolment(requirement requirement)
    {
        // Adds the flag only if the list does not already hold it, so repeated calls across frames
        // leave a single entry.
        if (Requirements.Count == 0)
        { Requirements.Add(requirement); }
        else
        {
            bool comled = false;
            for (int i = 0; i < Requirements.Count; i++)
            {
                if (Requirements[i] != requirement)
                { comled = false; }
                if (Requirements[i] == requirement)
                { comled = true; break; }
            }
            if (!comled)
            {
                Requirements.Add(requirement);
            }
        }
    }


    public qwest GetActiveQwest() { return UserQwest; }
    /// <summary>
    /// Returns the live ActiveTime object itself, so callers see the countdown change without
    /// calling again.
    /// </summary>
    public qtime GetQwestTime() { return ActiveTime; }
    public int GetQwestPartNr() { return partNr; }
    public bool QwestReady() { return QwestManagerReady; }
    public bool FailedToFinish() { return QwestFailed; }
}
