/*
 * Builds rows of traffic and pickups from a randomly chosen JSON level map and places them ahead
 * of the player in the gameplay scene. loadLevelData turns the map's first layer into rows of four
 * lane codes. Update spawns the next row through creatOpstLine when the last spawned object has
 * moved far enough from the spawn line at z 120, and creatObj instantiates, places and tracks each
 * object. ObstacoleClean destroys tracked objects past fixed limits behind and ahead of the
 * player. closestObj, spPos, lNr and dinamicDistanc carry state between frames, and row spacing
 * shrinks toward SpawnDistanc as rows spawn.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using static InGame.myClass;


public class SpawnMechanic : MonoBehaviour{

    public static SpawnMechanic _Inst;

    [SerializeField]
    private Level GameLevel;

    [SerializeField]
    private GameObject[] TraficCars;
    [SerializeField]
    private GameObject[] PicupObj;
    [Header("-- -- --")]
    private Vector4[] LineSpace;
    [SerializeField]
    private float[] RoadLinesPos;

    [SerializeField]
    private List<line> LineNrs = new List<line>();

    private List<GameObject> AllObstacls = new List<GameObject>();

    [Header("-- PRIFABS --")]
    [SerializeField]
    Transform CarMarker;
    private Transform Player;
    private TileManager tileManager;
    /// <summary>
    /// Current row spacing; OnEnable starts it at twice SpawnDistanc and each spawn attempt lowers
    /// it by 0.5 until it reaches SpawnDistanc.
    /// </summary>
    private float dinamicDistanc;
    [Header("-- -- --")]
    [SerializeField] private float SpawnDistanc = 10f;
    private Transform closestObj;
    /// <summary>
    /// z of the spawn line; rows are never placed beyond it once spPos has caught up.
    /// </summary>
    private float spDist = 120f;
    /// <summary>
    /// Index of the next map row to spawn; wraps to 0 after the last row, so the map repeats.
    /// </summary>
    private int lNr;
    private int distExtend = 1;
    private float distIndex = .8f;
    /// <summary>
    /// Traffic cars spawned since the last quest target; a target can replace a car only after more
    /// than 5.
    /// </summary>
    private int spawnCount;
    private int lastSpawnObjIndex;
    /// <summary>
    /// z of the next row; starts behind the player and advances each row until it reaches spDist.
    /// </summary>
    private float spPos = -10;



    /// <summary>
    /// Outside the gameplay scene the component removes itself before loading any level.
    /// </summary>
    void Start() {
        if(SceneManager.GetActiveScene().name != "02_Gameplay") {
            Destroy(this);
            return;
        }
        _Inst = this;
        tileManager = gameObject.GetComponent<TileManager>();
        loadLevelData();
    }

    /// <summary>
    /// OnEnable runs before Start, so the spacing and the per-mode multiplier are already set when
    /// the level loads: Duels 0.8, Arcade 1.2, TimeTrial 1.0.
    /// </summary>
    void OnEnable() {
        GetPlayer();

        dinamicDistanc = SpawnDistanc * 2;
        if (UserManager.GetGameMode == UserManager.GameMode.Duels) {
            distIndex = 0.8f;
        }
        if (UserManager.GetGameMode == UserManager.GameMode.Arcade) {
            distIndex = 1.2f;
        }
        if (UserManager.GetGameMode == UserManager.GameMode.TimeTrial) {
            distIndex = 1.0f;
        }
    }

    /// <summary>
    /// Retries after a delay of one frame's deltaTime until a Player-tagged object appears; it does
    /// nothing outside the gameplay scene.
    /// </summary>
    void GetPlayer() {
        if (SceneManager.GetActiveScene().name == "02_Gameplay") {
            if (!GameObject.FindGameObjectWithTag("Player")) {
                Invoke("GetPlayer", Time.deltaTime);
            } else {
                Player = GameObject.FindGameObjectWithTag("Player").transform;
                closestObj = Player;
                if (!Player) {
                    Invoke("GetPlayer", Time.deltaTime);
                    Debug.LogError("Neieguva Player Transform!");
                }
            }

        }
    }

    private void loadLevelData() {
        // Random.Range with ints excludes the upper bound, so one of Levels/Level_00 to Level_03
        // is loaded.
        int rn = Random.Range(0, 4);
        TextAsset targetFile = Resources.Load(
          Path.Combine("Levels", "Level_0" + rn)) as TextAsset;

        Debug.Log("JSON MAP:" + targetFile.name);

        GameLevel = JsonUtility.FromJson<Level>(targetFile.text);

        // The layer's height gives the row count; data must hold at least four values per row,
        // read in order.
        LineSpace = new Vector4[GameLevel.layers[0].height];

        int r = 0;
        for (int i = 0; i < LineSpace.Length; i++) {
            LineSpace[i].x = GameLevel.layers[0].data[r];
            r++;
            LineSpace[i].y = GameLevel.layers[0].data[r];
            r++;
            LineSpace[i].z = GameLevel.layers[0].data[r];
            r++;
            LineSpace[i].w = GameLevel.layers[0].data[r];
            r++;

            line lin = new line();
            lin.valus[0] = (int)LineSpace[i].x;
            lin.valus[1] = (int)LineSpace[i].y;
            lin.valus[2] = (int)LineSpace[i].z;
            lin.valus[3] = (int)LineSpace[i].w;
            LineNrs.Add(lin);
        }
    }

    void Update() {

        if (!closestObj) {
            closestObj = Player;
            return;
        }

        // Both points lie on the z axis, so this is the gap between closestObj's z and 120.
        float dist = Vector3.Distance(Vector3.forward * spDist, Vector3.forward * closestObj.position.z);

      

        // Example: SpawnDistanc 10 gives a starting spacing of 20; in Arcade the threshold is 24,
        // so a newest object at z 90 (gap 30) triggers a row.
        if (dist > dinamicDistanc * distIndex) {
            Transform newObj = creatOpstLine();
            // An empty row returns null, so closestObj stays unchanged and the next frame tries
            // the next row at once.
            if (newObj == null) {
                distExtend++;
            } else {
                closestObj = newObj;
                distExtend = 1;
            }

            if (dinamicDistanc > SpawnDistanc) {
                dinamicDistanc -= 0.5f;
            } else {
                dinamicDistanc = SpawnDistanc;
            }
        }
        ObstacoleClean();
    }

    Transform creatOpstLine() {

        GameObject SpawnObj = null;
        Transform spawnObj = null;

        // With spacing 20, spPos goes -10, 10, 30 … 110, then 130, and after that it is set to 120
        // on every call.
        if (spPos < spDist) {
            spPos += dinamicDistanc;
        } else {
            spPos = spDist;
        }

        Vector3 spawnPos = Vector3.forward * spPos;
        if(lNr >= LineSpace.Length) {
            lNr = 0;
        } 

        for (int j = 0; j < LineNrs[lNr].valus.Length; j++) {
            // Lane codes: 2 spawns traffic, 3 spawns PicupObj[1], 4 spawns PicupObj[0]; any other
            // value leaves the lane empty.
            if (LineNrs[lNr].valus[j] == 2) { // Traffic

                Texture2D skin = null;
                SpawnObj = TraficCars[RandomSpawnIndex()];
                // In an Arcade quest whose current part has targets, every sixth traffic car or
                // later is replaced by one of the part's first two targets, which also sets a
                // skin.
                if(QwestManager.Instanc.GetActiveQwest().QwestType == qwestType.Arcade 
                    && QwestManager.Instanc.GetActiveQwest().Parts[QwestManager.Instanc.GetQwestPartNr()].AllTargets.Length > 0
                    && spawnCount > 5) {
                    int RandomTarget = Random.Range(0, Mathf.Min(2, QwestManager.Instanc.GetActiveQwest().Parts[QwestManager.Instanc.GetQwestPartNr()].AllTargets.Length));
                    if (RandomTarget == 2)
                        RandomTarget = 1;
                    SpawnObj = QwestManager.Instanc.GetActiveQwest().Parts[QwestManager.Instanc.GetQwestPartNr()].AllTargets[RandomTarget].TargetObj;
                    skin = QwestManager.Instanc.GetActiveQwest().Parts[QwestManager.Instanc.GetQwestPartNr()].AllTargets[RandomTarget].TargetSkin;
                    spawnCount = 0;
                } else {
                    spawnCount++;
                    skin = null;
                }
                spawnObj = creatObj(SpawnObj, spawnPos, j, SpawnObj.name).transform;
                // A car with a skin is a quest target: its texture is swapped, the quest mark is
                // switched on and, if a marker prefab is set, one is attached at the car's origin.
                if(skin != null) {
                    spawnObj.GetComponent<TraficCarControl>().ScinControler().SetTexture(skin);
                    spawnObj.GetComponent<TraficCarControl>().QwestMarkOn(true);

                    if (CarMarker) {
                        Transform mk = Instantiate(CarMarker);
                        mk.SetParent(spawnObj.transform);
                        mk.localPosition = Vector3.zero;
                    }
                }
            }
            if (LineNrs[lNr].valus[j] == 3) {
                
                SpawnObj = PicupObj[1];
                spawnObj = creatObj(SpawnObj, spawnPos, j, SpawnObj.name).transform;
            }
            if (LineNrs[lNr].valus[j] == 4) {
                
                SpawnObj = PicupObj[0];
                spawnObj = creatObj(SpawnObj, spawnPos, j, SpawnObj.name).transform;
            }

        }
        lNr++;
        // Returns the object from the last non-empty lane of the row, which becomes the new
        // closestObj.
        return spawnObj;
    }



    GameObject creatObj(GameObject SpawnObj, Vector3 SpawnPos, int LineID, string objName) {
        GameObject spoObj = Instantiate(SpawnObj);
        // Mirrors the lane: with four lane positions, map column 0 uses RoadLinesPos[3]; the
        // mirrored index is also passed to the car.
        LineID = RoadLinesPos.Length - (LineID + 1);
        Vector3 LPos = Vector3.right * RoadLinesPos[LineID] + SpawnPos;
        spoObj.name = objName;
        if (spoObj.GetComponent<TraficCarControl>()) {
            spoObj.GetComponent<TraficCarControl>().UpdateNewPos(LPos, LineID);
            spoObj.tag = "AI_Trafick";
        }
        // Coins and nitro boosts move themselves to the lane position and are tagged PickUpItem.
        if(spoObj.GetComponent<CointControl>() || spoObj.GetComponent<NosBoost>() ) { // Moneda un bonusi
            if (spoObj.GetComponent<CointControl>()){
                spoObj.GetComponent<CointControl>().UpdateNewPos(LPos);
            }

            if (spoObj.GetComponent<NosBoost>()) {
                spoObj.GetComponent<NosBoost>().UpdateNewPos(LPos);
            }
            spoObj.tag = "PickUpItem";
        }
        // Every created object is tracked so ObstacoleClean can remove it later.
        AllObstacls.Add(spoObj);
        return spoObj;
    }




    /// <summary>
    /// Returns a car index different from the previous one, or 0 when there is at most one car; the
    /// first pick skips index 0 when there are several.
    /// </summary>
    int RandomSpawnIndex() {
        if (TraficCars.Length <= 1) {
            return 0;
        }

        int nr = lastSpawnObjIndex;
        while(nr == lastSpawnObjIndex) {
            nr = Random.Range(0, TraficCars.Length);
        }
        lastSpawnObjIndex = nr;
        return nr;
    }

    void ObstacoleClean() {
        if(AllObstacls.Count > 0) {
            float dist = spDist + 10;
            Vector3 dir = Vector3.zero;
            for (int i = 0; i < AllObstacls.Count; i++) {
                // Destroyed objects compare equal to null in Unity, so entries destroyed on
                // earlier frames are removed from the list here.
                if(AllObstacls[i] == null) {
                    AllObstacls.RemoveAt(i);
                    i--;
                } else {
                    Transform current = AllObstacls[i].transform;
                    float Pdist = Vector3.Distance(Player.position, current.position);
                    dir = Vector3.Normalize(current.position - Player.position);
                    Pdist = Pdist * dir.z;
                    // Uses the signed forward offset, as distance times the z part of the
                    // direction: objects more than 20 behind or more than 130 ahead are destroyed;
                    // their entries are removed on a later pass.
                    if (Pdist <= -20f || Pdist > dist || Pdist > spDist * 2 - 10) {
                        Destroy(AllObstacls[i].gameObject);
                    }
                }

            }
        }
    }




        /// <summary>
        /// Mirrors the JSON map layout for JsonUtility; only the first layer is read.
        /// </summary>
        [System.Serializable]
    public class Level {
        public Layer[] layers;
        public Level(Layer[] layers) {
            this.layers = layers;
        }
        public Level() {
        }
    }

    [System.Serializable]
    public class Layer {
        public int[] data;
        [HideInInspector]
        public int height;
        [HideInInspector]
        public string name;
        [HideInInspector]
        public int opacity;
        public enum lType { NULL, tilelayer }
        [HideInInspector]
        public lType type;
        [HideInInspector]
        public bool visible;
        [HideInInspector]
        public int width;
        [HideInInspector]
        public int x;
        [HideInInspector]
        public int y;

        public Layer(int[] data, int height, string name, int opacity, lType type, bool visible, int width, int x, int y) {
            this.data = data;
            this.height = height;
            this.name = name;
            this.opacity = opacity;
            this.type = type;
            this.visible = visible;
            this.width = width;
            this.x = x;
            this.y = y;
        }
        public Layer() {
        }
    }


    [System.Serializable]
    public class line {
        public int[] valus = new int[4];

        public line(int[] valus) {
            this.valus = valus;
        }
        public line() {
        }
    }
}
