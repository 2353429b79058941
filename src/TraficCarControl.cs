/*
 * Drives one car in the "02_Gameplay" scene as the player, an AI racer or traffic, chosen by its
 * tag. Awake finds the game manager. Start picks the driver type, and GetThisCarSetings then looks
 * up engine stats in the loader's car tables by matching the prefab name. SetUpCar stores those
 * stats and starts GetReady, which loads lane positions from PlayerPrefsX and adds the player or
 * AI control component. Each frame, Update turns the smoothed throttle from UpdateAxeleration into
 * speed, forward motion, a lateral pull toward the lane, and tilt. Damaghe lowers hitpoints,
 * spawns smoke and flame, and reports hits and destruction to the quest and user managers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InGame;

public class TraficCarControl : MonoBehaviour {

    /// <summary>
    /// Lane index that GetReady passes to UpdateNewPos for the player car; it indexes RoadLinesPos.
    /// </summary>
    public int startLine;

    [Header("--- Auto komponenti ---")]
    //Komponenti//
    [SerializeField] Transform Smoke;
    [SerializeField] Transform Flame;
    [SerializeField] Transform CarBoostEfx;
    [SerializeField] Animator AnimComp;
    /// <summary>
    /// Spawned damage effects. They stay null until Damaghe creates them and are created only while
    /// null, so each appears once.
    /// </summary>
    Transform activeSmoke;
    Transform activeFlame;
    Transform InGameSetings;
    [SerializeField] TrafikCarSkin CarScinControler;
    PlayerCarControl PlayerControler;
    CollisionManager CollManager;
    AiCarControl AiControler;
    [Header("--- Auto parametri ---")]
    [SerializeField] AnimationCurve CarAxelCurv;
    [SerializeField] myClass.driverType Driver;
    [SerializeField] myClass.Engane CarStats;
    [SerializeField] myClass.Damage ReceivedDamage;


    [SerializeField] PoliceCarLiths PoliceLights;

    [Header("-- RayCast Points --")]
    [SerializeField] CollisionManager.sensors aiSensors;

    /// <summary>
    /// Set by the first UpdateNewPos call; any later call only logs an error.
    /// </summary>
    bool CarStartPosSet = false;
    /// <summary>
    /// Set only when a player or AI racer car drops to zero hitpoints; traffic cars never set it.
    /// </summary>
    bool CarIsDestroid = false;
    Transform playerTransform;
    /// <summary>
    /// Point the transform eases toward each frame. Update lerps x to the lane, pins y to 0 and,
    /// for AI cars, shifts z.
    /// </summary>
    Vector3 newPos;
    /// <summary>
    /// Index into RoadLinesPos, kept within 0..Count-1 by UpdateLine.
    /// </summary>
    int line;
    Google.Traker GoogleTraker;
    GameObject GameManagerObj;
    TileManager g_TileManager;

    /// <summary>
    /// Becomes true on the first SetUpCar call and makes later calls only warn.
    /// </summary>
    bool readyToDrive = false;
    /// <summary>
    /// Ends the player's table search at the first matching table.
    /// </summary>
    bool playerSet = false;

    InGame.Loader LoaderInst;

    float actSpeed = 0;
    float actHitpoints = 0;

    [Header("--- Citi parametri ---")]
    [SerializeField] List<float> RoadLinesPos = new List<float>();

    bool tr_policeLightsOn = false;

    /// <summary>
    /// Quest mark set by QwestMarkOn. It raises damage in Arcade quests and makes a kill count as a
    /// destroyed car.
    /// </summary>
    bool thisQwestTarget = false;
    /// <summary>
    /// Smoothed euler angles kept between frames so the tilt eases instead of snapping.
    /// </summary>
    Vector3 newRot = Vector3.zero;

    /// <summary>
    /// Last lane step (+1 or -1) given to UpdateLine, or 0 when none is pending; a collision uses
    /// it to undo that step.
    /// </summary>
    int LastDir;
    int lineSwich = 0;
    /// <summary>
    /// Player's lateral target, moved and clamped by UpdateUserLine and used in place of the lane
    /// position.
    /// </summary>
    float UserYpos;

    /// <summary>
    /// Smoothed throttle that follows axelerat; speed, steering and tilt are all derived from it.
    /// </summary>
    float lateAxelerat;
    float axelerat = 0;
    /// <summary>
    /// +1 while the raw throttle is above the smoothed one, -1 while below, 0 once they match.
    /// </summary>
    float axelDirec = 0;

    bool carIsBracking = false;

    float playerSpeedIndex = 0;

    /// <summary>
    /// Cumulative gear thresholds filled in Start and read by RPMUpdate.
    /// </summary>
    float[] grRatio = new float[5];

    float EnginRpmIndex;
    int activGear;

    float[] RoadLinePos = new float[4];


    void Start()
    {
        float spread = 0.035f;

        // Each entry adds spread times its gear number to the sum of all earlier entries. With
        // spread 0.035 this gives 0.035, 0.105, 0.245, 0.525 and 1.085.
        grRatio[0] = spread * 1;
        grRatio[1] = (spread * 2) + grRatio[0];
        grRatio[2] = (spread * 3) + grRatio[0] + grRatio[1];
        grRatio[3] = (spread * 4) + grRatio[0] + grRatio[1] + grRatio[2];
        grRatio[4] = (spread * 5) + grRatio[0] + grRatio[1] + grRatio[2] + grRatio[3];

        // In any other scene, removes the AI, player and collision components and this script, so
        // nothing below runs there.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "02_Gameplay")
        {

            if (GetComponent<AiCarControl>())
            {
                Destroy(GetComponent<AiCarControl>());
            }

            if (GetComponent<PlayerCarControl>())
            {
                Destroy(GetComponent<PlayerCarControl>());
            }

            if (GetComponent<CollisionManager>())
            {
                Destroy(GetComponent<CollisionManager>());
            }

            Destroy(this);
            return;

        }

        // Any tag other than Player or AI_Racer makes the car traffic.
        if (gameObject.tag == "Player")
        {
            Driver = myClass.driverType.PLAYER_;
        }
        else
        {
            if (gameObject.tag == "AI_Racer")
            {
                Driver = myClass.driverType.AI_RASER;
            }
            else
            {
                Driver = myClass.driverType.AI_TRAFIK;
            }

        }
        CollManager = GetComponent<CollisionManager>();
        aiSensors = CollManager.GetSensors();
        // Needs an object tagged Player in the scene; FindWithTag returns null otherwise, and
        // reading .transform then throws.
        playerTransform = GameObject.FindWithTag("Player").transform;
        GetThisCarSetings();
    }

    /// <summary>
    /// Runs before Start, so g_TileManager exists before Update first uses it; requires an object
    /// named "[GameManager]".
    /// </summary>
    void Awake()
    {
        if (gameObject.tag == "Player")
        {
            GoogleTraker = GameObject.Find("GoogleTraker").GetComponent<Google.Traker>();
        }
        GameManagerObj = GameObject.Find("[GameManager]");
        g_TileManager = GameManagerObj.GetComponent<TileManager>();
    }


    void OnEnable()
    {

    }

    void GetThisCarSetings()
    {

        LoaderInst = GameObject.Find("[GameManager]").GetComponent<InGame.Loader>();

        // With no driver type known yet, retries after a delay of one frame's length instead of
        // reading the tables.
        if (Driver == myClass.driverType.NULL)
        {
            Invoke("GetThisCarSetings", Time.deltaTime);
            return;
        }

        CarAxelCurv = LoaderInst.CarAxelCurv;

        //Ja auto diveris ir spēlētajs//
        if (Driver == myClass.driverType.PLAYER_)
        {

            //Meklēsana pa policijas auto datu bāzi//
            if (playerSet == false)
            {
                // The player's car is searched in the police table first, then traffic, then
                // racer; the first name match wins.
                for (int a = 0; a < LoaderInst.PoliceCarSet.Length; a++)
                {
                    //Ja atrasts glabājošās auto prifabes vārds un spēles objekta vārds sakrist//
                    if (LoaderInst.PoliceCarSet[a].CarPrifabe.name == gameObject.name)
                    {
                        SetUpCar(LoaderInst.PoliceCarSet[a].CarEngane, LoaderInst.Damage);
                        Debug.Log("PLAYER - SET - POLICE CAR!");
                        playerSet = true;
                        break;
                    }
                }
            }

            //Meklēsana pa parastu auto datu bāzi//
            if (playerSet == false)
            {
                for (int a = 0; a < LoaderInst.TrafickCarSet.Length; a++)
                {
                    //Ja atrasts glabājošās auto prifabes vārds un spēles objekta vārds sakrist//
                    if (LoaderInst.TrafickCarSet[a].CarPrifabe.name == gameObject.name)
                    {
                        SetUpCar(LoaderInst.TrafickCarSet[a].CarEngane, LoaderInst.Damage);
                        Debug.Log("PLAYER - SET - TRAFICK CAR!");
                        playerSet = true;
                        break;
                    }
                }
            }

            //Meklēsana pa racer auto datu bāzi//
            if (playerSet == false)
            {
                for (int a = 0; a < LoaderInst.RacerCarSet.Length; a++)
                {
                    //Ja atrasts glabājošās auto prifabes vārds un spēles objekta vārds sakrist//
                    if (LoaderInst.RacerCarSet[a].CarPrifabe.name == gameObject.name)
                    {
                        SetUpCar(LoaderInst.RacerCarSet[a].CarEngane, LoaderInst.Damage);
                        Debug.Log("PLAYER - SET - RACE CAR!");
                        playerSet = true;
                        break;
                    }
                }
            }


            // Replaces the serialized prefab reference with a parented instance whose particles
            // stay stopped until Update sees boost active.
            CarBoostEfx = Instantiate(CarBoostEfx);
            CarBoostEfx.SetParent(transform);
            CarBoostEfx.position = Vector3.zero;
            CarBoostEfx.GetChild(0).GetComponent<ParticleSystem>().Stop();
        }

        //Ja trafika auto//
        if (Driver == myClass.driverType.AI_TRAFIK)
        {

            for (int a = 0; a < LoaderInst.TrafickCarSet.Length; a++)
            {
                //Ja atrasts glabājošās auto prifabes vārds un spēles objekta vārds sakrist//
                if (LoaderInst.TrafickCarSet[a].CarPrifabe.name == gameObject.name)
                {
                    SetUpCar(LoaderInst.TrafickCarSet[a].CarEngane, LoaderInst.Damage);
                    Debug.Log("AI_TRAFIC SET IELĀDĒTS!");
                    break;
                }
            }

            // Traffic cars get a ScoringCar component if they lack one.
            if (!GetComponent<ScoringCar>())
            {
                gameObject.AddComponent<ScoringCar>();
            }

        }

        //Ja racer AI auto//
        if (Driver == myClass.driverType.AI_RASER)
        {
            for (int r = 0; r < LoaderInst.RacerCarSet.Length; r++)
            {
                //Ja atrasts glabājošās auto prifabes vārds un spēles objekta vārds sakrist//
                if (LoaderInst.RacerCarSet[r].CarPrifabe.name == gameObject.name)
                {
                    SetUpCar(LoaderInst.RacerCarSet[r].CarEngane, LoaderInst.Damage);
                    Debug.Log("AI_RASER SET IELĀDĒTS!");
                    break;
                }
            }
        }

        // Zeroes the acceleration rate so the car starts at rest until UpdateAxeleration writes a
        // curve value.
        CarStats.axelerationRate = 0;
    }

    /// <summary>
    /// Applies stats once and fills hitpoints to maximum. readyToDrive turns true right away,
    /// before GetReady has loaded lanes or added controls.
    /// </summary>
    public void SetUpCar(myClass.Engane c_carStats, myClass.Damage c_receivedDamage)
    {
        if (readyToDrive == false)
        {
            CarStats = c_carStats;
            ReceivedDamage = c_receivedDamage;
            actHitpoints = CarStats.maxHitpoints;
            StartCoroutine(GetReady()); //Gaidis līdz kamēr instestlotie iestatījumu objekts ir uzģenerets, un tad ielādē iestatījumus.		    
            readyToDrive = true;
        }
        else
        {
            Debug.LogWarning("Auto jau vienreiz tika nosetots!");
        }
    }

    public bool ReadyToGo()//Pārbauda ka auto ir gatavs///
    {
        return readyToDrive;
    }

    IEnumerator GetReady()
    {
        // Waits one frame's length so the lane data and control objects can be created first.
        yield return new WaitForSeconds(Time.deltaTime);

        //Deffinējam celiņu pozīsijas lai pareizi novirzītu auto pa celiņiem
        RoadLinesPos.Clear();
        // Rebuilds RoadLinesPos from the stored float array; Update indexes it, so it must be
        // filled before driving.
        RoadLinePos = PlayerPrefsX.GetFloatArray("RoadLinePos");
        for (int linePosCount = 0; linePosCount < RoadLinePos.Length; linePosCount++)
        {
            RoadLinesPos.Add(RoadLinePos[linePosCount]);
        }

        //Deffinējam pievienojam auto komanda fišas//
        if (Driver == myClass.driverType.PLAYER_)
        {
            if (!GetComponent<PlayerCarControl>())
            {
                gameObject.AddComponent<PlayerCarControl>();
            }
            PlayerControler = GetComponent<PlayerCarControl>();
            // The player car is placed at the world origin in lane startLine.
            UpdateNewPos(Vector3.zero, startLine);
        }
        if (Driver == myClass.driverType.AI_RASER || Driver == myClass.driverType.AI_TRAFIK)
        {
            if (!GetComponent<AiCarControl>())
            {
                AiCarControl aiControl = gameObject.AddComponent<AiCarControl>();
                // The AI collision mask covers the Cars and PlayerCar layers; it is set only when
                // this code adds the component.
                aiControl.CollisLayer = ((1 << LayerMask.NameToLayer("Cars")) | (1 << LayerMask.NameToLayer("PlayerCar")));
            }
            // Only racers keep a reference to their AI control.
            if (Driver == myClass.driverType.AI_RASER)
            {
                AiControler = GetComponent<AiCarControl>();
            }
        }

    }

    public void UpdateNewPos(Vector3 pos, int newLine)
    {
        if (CarStartPosSet == false)
        {
            transform.position = pos;
            newPos = transform.position;
            line = newLine;
            CarStartPosSet = true;
        }
        else
        {
            Debug.LogError("(!): Vienreiz var tikai noteikt auto pozīcīju, tikai pie tā uzspawnošanas. (Auto:" + name + ")");
        }
    }

    public myClass.driverType ThisDriverType()
    {
        return Driver;
    }

    public bool PoliceLithsOn
    {
        get
        {
            return tr_policeLightsOn;
        }
    }

    /// <summary>
    /// Toggles the lights only for police-type cars with lights assigned, and pushes the new state
    /// to PoliceLights.
    /// </summary>
    public void CarSignal()
    {
        if (CarStats.CarType == myClass.carType.PoliceCar)
        {
            if (PoliceLights != null)
            {
                if (tr_policeLightsOn == true)
                {
                    tr_policeLightsOn = false;
                }
                else
                {
                    tr_policeLightsOn = true;
                }
                PoliceLights.Enable(tr_policeLightsOn);
            }
        }
    }

    public int linePosition()
    {
        return line;
    }

    /// <summary>
    /// Fraction of maximum hitpoints, e.g. 30 of 120 gives 0.25. Damaghe does not clamp, so an
    /// overkill hit makes it negative.
    /// </summary>
    public float GetHitpoints()
    {
        return actHitpoints / CarStats.maxHitpoints;
    }

    public myClass.Engane GetCarStats()
    {
        return CarStats;
    }

    public myClass.Damage ReadDamage()
    {
        return ReceivedDamage;
    }

    public bool CarDestroid()
    {
        return CarIsDestroid;
    }

    void Damaghe(float hit)
    {
        //Spēlētijam tikai ap papildinājumu
        if (QwestManager.Instanc.GetActiveQwest().QwestType == myClass.qwestType.Arcade && Driver != myClass.driverType.PLAYER_ && thisQwestTarget
            || Driver != myClass.driverType.PLAYER_ && PlayerCarControl._Inst.isBoostActive())
        {
            // && binds before ||: the boost triples nothing. Damage grows sixfold for a non-player
            // car that is either a marked target in an Arcade quest or hit while the player's
            // boost is active, so a hit of 10 becomes 60.
            hit *= 6;
        }

        // A car already at zero or below takes no further hits, effects or reports.
        if (actHitpoints > 0)//Ja auto vel nav izverasts, piekerst dažādus trakumus
        {
            //Atņemam paturību 
            if (QwestManager.Instanc.GetActiveQwest().QwestType != myClass.qwestType.Arcade || QwestManager.Instanc.GetActiveQwest().QwestType == myClass.qwestType.Arcade && Driver != myClass.driverType.PLAYER_)
            {
                // In Arcade quests the player car loses no hitpoints; every other case does.
                actHitpoints -= hit;

                //Ja mašīnai sāk beigties spēks piekerst kūpēšanu. Tikai reizvienu.//
                if (activeSmoke == null)
                {
                    // Smoke starts below half of maximum hitpoints, e.g. under 50 of 100.
                    if (actHitpoints < CarStats.maxHitpoints / 2)
                    {
                        activeSmoke = Instantiate(Smoke, transform.position, Quaternion.identity);
                        activeSmoke.eulerAngles = Vector3.left * 90;
                        activeSmoke.SetParent(transform.GetChild(0));
                        activeSmoke.localPosition = (Vector3.up * 0.2f) + Vector3.forward;
                    }
                }
                // Flame needs existing smoke and hitpoints below a quarter. A single hit from 60
                // to 20 of 100 spawns both in one call, since smoke is set first.
                if (activeFlame == null && activeSmoke != null)
                {
                    if (actHitpoints < CarStats.maxHitpoints / 4)
                    {
                        activeFlame = Instantiate(Flame, transform.position, Quaternion.identity);
                        activeFlame.eulerAngles = Vector3.left * 90;
                        activeFlame.SetParent(transform.GetChild(0));
                        activeFlame.localPosition = (Vector3.up * 0.2f) + Vector3.forward;
                    }
                }

                //Ja auto tiek nogalināts, atjaunojam parametrus//
                if (actHitpoints <= 0)
                {

                    // Only the player and racers are flagged destroyed and checked against the
                    // DontGetDestroyd quest requirement.
                    if (Driver == myClass.driverType.PLAYER_ || Driver == myClass.driverType.AI_RASER)
                    {
                        CarIsDestroid = true;
                        Debug.Log("AUTO IZNĪCINATS.");
                        QwestManager.Instanc.ChekInwolment(myClass.requirement.DontGetDestroyd);
                    }

                    // Any marked AI car counts toward destroyed cars, whatever its type.
                    if ((Driver == myClass.driverType.AI_RASER || Driver == myClass.driverType.AI_TRAFIK) && thisQwestTarget == true)
                    {
                        UserManager.Instanc.AddDestroidCar();
                    }

                    if (Driver == myClass.driverType.PLAYER_ && GoogleTraker)
                    {
                        GoogleTraker.LogEvent("RACE", "(" + name + ") Car destroid in " + UserManager.GetGameMode, "", 1);
                    }

                }
                else
                {
                    // A non-fatal hit on a traffic car counts as a hit car.
                    if (Driver == myClass.driverType.AI_TRAFIK)
                    {
                        UserManager.Instanc.AddHitCar();
                    }
                }
            }
        }
    }

    public void QwestMarkOn(bool active)
    {
        thisQwestTarget = active;
    }

    public bool isThisCarMarkt()
    {
        return thisQwestTarget;
    }

    /// <summary>
    /// Ignored for the player car on mobile. Otherwise the lane index moves by the step and is
    /// clamped, e.g. with 4 lanes, lane 3 plus 1 stays 3.
    /// </summary>
    void UpdateLine(int newline)
    {
        if (Driver != myClass.driverType.PLAYER_ || !Application.isMobilePlatform)
        {
            LastDir = newline;

            line += newline;
            if (line < 0)
            {
                line = 0;
            }
            if (line > RoadLinesPos.Count - 1)
            {
                line = RoadLinesPos.Count - 1;
            }
        }
    }

    void UpdateUserLine(float LineFlow)
    {
        // Moves the target by LineFlow at 50 units per second, e.g. flow 1 over a 0.02 s frame
        // adds 1.
        UserYpos += LineFlow * Time.deltaTime * 50;

        // The clamp uses the last lane as the lower bound and the first as the upper, which holds
        // only for positions stored from high to low.
        if (UserYpos < RoadLinesPos[RoadLinesPos.Count - 1])
        {
            UserYpos = RoadLinesPos[RoadLinesPos.Count - 1];
        }
        if (UserYpos > RoadLinesPos[0])
        {
            UserYpos = RoadLinesPos[0];
        }
    }

    /// <summary>
    /// Takes the raw throttle, sets axelDirec, smooths the value into lateAxelerat and maps it
    /// through CarAxelCurv into the acceleration rate.
    /// </summary>
    void UpdateAxeleration(float _axelerat)
    {
        axelerat = _axelerat;

        if (QwestManager.Instanc)
        {
            // Once the quest is completed or failed, the smoothed throttle drops to 0 and the
            // acceleration rate keeps its previous value.
            if (QwestManager.Instanc.GetActiveQwest().Completed || QwestManager.Instanc.FailedToFinish())
            {
                lateAxelerat = 0;
                return;
            }
        }

        if (axelerat > lateAxelerat)
        {
            axelDirec = 1f;
        }

        if (axelerat < lateAxelerat)
        {
            axelDirec = -1f;
        }

        if (CollManager.GotHitFront() == false)
        {
            // At 60 fps the lerp factor is about 0.83, so the value nearly catches up in a frame
            // or two; a front hit snaps it to the raw value.
            lateAxelerat = Mathf.Lerp(lateAxelerat, axelerat, Time.deltaTime * 50f);
        }
        else
        {
            lateAxelerat = axelerat;
        }

        CarStats.axelerationRate = CarAxelCurv.Evaluate(lateAxelerat);
    }

    /// <summary>
    /// Runs after Update. It clamps the raw throttle to 0..1 and flags braking while the throttle
    /// falls and the smoothed value is above 0.05.
    /// </summary>
    void LateUpdate()
    {
        if (axelerat > 1)
        {
            axelerat = 1;
        }
        if (axelerat < 0)
        {
            axelerat = 0;
        }

        if (axelDirec < 0)
        {
            if (GetSpeedIndex() > 0.05f)
            {
                carIsBracking = true;
            }
        }
        if (axelDirec >= 0)
        {
            carIsBracking = false;
        }
    }

    void Update()
    {
        // Nothing moves until the game reports it is enabled.
        if (UserManager.GameEnabled == false)//Ja speles inicializacija nav veikusies gaidam// 
        {
            return;
        }

        if (axelerat == lateAxelerat)
        {
            axelDirec = 0;
        }

        if (PlayerCarControl._Inst)
        {
            if (Driver == myClass.driverType.AI_TRAFIK || Driver == myClass.driverType.AI_RASER)
            {
                playerSpeedIndex = (1 - PlayerCarControl._Inst.GetAxeleration()) + Time.deltaTime;
            }
        }

        // For non-player cars, having no touch or key input held resets the tilt direction and
        // braking flag.
        if (Driver != myClass.driverType.PLAYER_)
        {
            //Ja kustibu vadibas tiek atlaistas, atstajam mehaniku botam// 
            if (Application.isMobilePlatform)
            {
                if (Input.touchCount == 0)
                {
                    axelDirec = 0;
                    carIsBracking = false;
                }
            }
            else
            {
                if (Input.anyKey == false)
                {
                    axelDirec = 0;
                    carIsBracking = false;
                }
            }
        }
        else
        {
            //Aizsargamies no robēžās iznākšanas//
            if (lateAxelerat > 1)
            {
                lateAxelerat = 1;
                axelDirec = 0f;
            }
        }

        // Speed is 30% of max scaled by the smoothed throttle, e.g. 200 × 0.3 × 0.5 = 30.
        actSpeed = CarStats.maxSpeed * 0.3f * lateAxelerat;
        //Ja ir auto priekšā
        if (Driver != myClass.driverType.PLAYER_ && CollManager)
        {
            // An AI car blocked in front stops dead, and one hit from behind gets 40 extra.
            if (CollManager.GotHitFront())
            {
                actSpeed = 0;
            }
            if (CollManager.GotHitBack())
            {
                actSpeed += 40;
            }
        }

        //Kustināsana uz priekšu pa celiņiem//
        float f_Toble = Time.deltaTime * CarStats.agility * g_TileManager.GetTileSpeed() * 0.3f * CarAxelCurv.Evaluate(lateAxelerat);
        // Lateral pull weakens as speed rises: the factor is 1.3 with no throttle and 0.3 at full
        // throttle.
        f_Toble *= 1.3f - lateAxelerat;
        // Reads the lane position, so line must be in range and RoadLinesPos already loaded by
        // GetReady.
        float linPos = RoadLinesPos[line];

        //Kustibu sistema tikai users, premium skatums//
        if (Driver == myClass.driverType.PLAYER_)
        {

            //Apturām spēlētaju ja viņš ir mirris//
            if (GetHitpoints() <= 0 || lateAxelerat <= 0)
            {
                // A player car with no hitpoints or no throttle stops.
                actSpeed = 0;
            }

            linPos = UserYpos;
            // The player car stays in place along z; its speed drives the tile scroll instead.
            g_TileManager.SetTileSpeed(actSpeed);

            //Aktivē auto turbo//
            if (CarBoostEfx)
            {
                if (PlayerControler)
                {
                    if (PlayerControler.isBoostActive())
                    {
                        CarBoostEfx.gameObject.SetActive(true);
                        CarBoostEfx.GetChild(0).GetComponent<ParticleSystem>().Play();
                    }
                    else
                    {
                        CarBoostEfx.GetChild(0).GetComponent<ParticleSystem>().Stop();
                        // The effect object is hidden only once its particles report stopped, so
                        // the trail fades out first.
                        if (CarBoostEfx.GetChild(0).GetComponent<ParticleSystem>().isStopped)
                        {
                            CarBoostEfx.gameObject.SetActive(false);
                        }
                    }
                }
            }

        }
        else
        {
            //Nomaina AI auto pozīciju uz priekšu
            newPos.z -= Time.deltaTime * (g_TileManager.GetTileSpeed() - actSpeed);
        }

        //Ģenerē jaunu pozīciju
        newPos.x = Mathf.Lerp(newPos.x, linPos, f_Toble * (3.2f - GetSpeedIndex()));
        // Before this, AI cars move newPos.z by the gap between tile speed and their own speed,
        // e.g. tile 30 and actSpeed 20 drift 10 units per second toward -z. The x lerp rate is
        // f_Toble × (3.2 − smoothed throttle).
        newPos.y = 0;

        // Easing the transform at rate 16 per second softens both the lane pull and the z drift.
        transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * 16);

        //Griež auto uz to pusi kurā notiek pārvietošanās//
        if (actSpeed > 0 && !QwestManager.Instanc.GetActiveQwest().Completed && !QwestManager.Instanc.FailedToFinish())
        {
            Vector3 NewRot = new Vector3();
            // The yaw target is −8 degrees per unit of offset from the lane (20 / 2.5), e.g. 1
            // unit off gives −8. Pitch is 3.5 degrees against the throttle direction.
            NewRot.y = (newPos.x - linPos) / 2.5f;
            NewRot.x = 3.5f * -axelDirec;

            newRot.y = Mathf.Lerp(newRot.y, 20 * -NewRot.y, Time.deltaTime * 6f);
            newRot.x = Mathf.Lerp(newRot.x, NewRot.x, Time.deltaTime * 6f);

            transform.eulerAngles = newRot;
        }

        //Nomē līnju//
        if (CollManager)
        {

            // A car directly ahead or behind clears the pending step, so a later collision does
            // not reverse a finished lane change.
            if (CollManager.isCarAtFront() || CollManager.isCarAtBack())
            {
                LastDir = 0;
            }

            // A front or side hit during a lane change reverses that step once and resets the
            // collision flags.
            if (CollManager.GotHitFront() || CollManager.GotHitLeft() || CollManager.GotHitRight())
            {
                if (LastDir != 0)
                {
                    UpdateLine(-LastDir);
                    CollManager.resetCollision();
                    LastDir = 0;
                }
            }

        }

        if (LastDir != 0)
        {
            lineSwich = LastDir;
        }

        // lineSwich keeps the last direction until yaw reads within 0.1 of zero at a speed above
        // 15.
        if (transform.eulerAngles.y <= 0.1f)
        {
            if (transform.eulerAngles.y >= -0.1f)
            {
                if (GetActualSpeed() > 15)
                {
                    lineSwich = 0;
                }
            }
        }

        if(Driver == myClass.driverType.PLAYER_){
                RPMUpdate();
        }

    }


    /// <summary>
    /// Shifts at most one gear per frame against thresholds of 30% of grRatio. With throttle 0.5 it
    /// climbs to gear index 4 (0.3255 &lt; 0.5), giving an RPM target of 0.5 / 1.085 ≈ 0.46.
    /// </summary>
    void RPMUpdate(){
            //Izvēlās ātrumu pec speluetaja lietotajam rezglim//
            if(axelerat > grRatio[activGear] * 0.3f && activGear < grRatio.Length -1){
                activGear += 1;
            }
            if(axelerat < grRatio[activGear] * 0.3f && activGear > 0){
                activGear -= 1;
            }

            //Aprekina nepieciesamo RPM//
            float newRpm = axelerat / grRatio[activGear];

            //Uzdevam auto rpm//
            EnginRpmIndex = Mathf.Lerp(EnginRpmIndex, newRpm, Time.deltaTime * 10);
    }

    public float GetRpmIndex(){
        return EnginRpmIndex;
    }

    /// <summary>
    /// Gear number counted from 1.
    /// </summary>
    public int GetGear(){
        return activGear + 1;
    }

    public bool IsCarStoping()
    {
        return carIsBracking;
    }

    public int changLineDir()
    {
        return lineSwich;
    }

    public float GetSpeedIndex()
    {
        return lateAxelerat;
    }

    /// <summary>
    /// Player cars report max speed × smoothed throttle. AI cars undo the 0.3 factor from actSpeed,
    /// so a blocked car reads 0 and a rear-hit bonus of 40 adds about 133.
    /// </summary>
    public int GetActualSpeed()
    {
        float Speed = CarStats.maxSpeed * lateAxelerat;
        if (Driver != myClass.driverType.PLAYER_)
        {
            Speed = actSpeed / 0.3f;
        }
        return Mathf.RoundToInt(Speed);
    }

    public bool CarControlSet()
    {
        return CarStartPosSet;
    }

    public int carAtLine()
    {
        return line;
    }

    public TrafikCarSkin ScinControler()
    {
        return CarScinControler;
    }

}
