/*
 * Scrolls a chain of road tiles toward the player and recycles them so a fixed number stay in
 * view. Start lays out the first tiles. Update moves the shared TileHolder back by the accumulated
 * tileSpeed, and when the oldest tile is more than one tile length behind the origin it adds a new
 * tile at the front and destroys the oldest. Stretches of random countryside tiles alternate with
 * mountain groups built from start, middle and end prefabs, points of interest attach to the
 * newest tile, and travelled distance places the time-trial finish line. Other scripts set the
 * speed through SetTileSpeed and read the distance through GetTravelDistance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static InGame.myClass;

public class TileManager : MonoBehaviour {

    public static TileManager Instanc;
    [Header("--- Ceļa Sastāvdaļas ---")]
    [SerializeField]
    private float tileLength = 27.85f; // garums tile
    [SerializeField]
    private int amountTilesOnScrean = 6; // Tiļu daudzums Screan ainā
    [Header("--- Ceļa Resursi / Pieturvietas ---")]
    [SerializeField]
    private List<GameObject> PointsOfInterest = new List<GameObject>();
    [SerializeField]
    private Platform[] Platforms;
    [Header("--- Ceļa parametri ---")]
    public float[] RoadLinesPos;

    /// <summary>
    /// Tiles in spawn order, oldest first; index 0 is checked and removed when tiles are recycled.
    /// </summary>
    private List<GameObject> activeTiles = new List<GameObject>();
    private List<GameObject> activeObj = new List<GameObject>();

    [Header("-- Īpašie objekti --")]
    [SerializeField]
    private GameObject FinishLine;
    private float tileSpeed;
    private int lastPrifabeIndex;
    /// <summary>
    /// Countryside tiles that must pass before a mountain group starts; rerolled to 4–9 after each
    /// group.
    /// </summary>
    private int afterTiles = 5;
    /// <summary>
    /// Length of the current mountain group; rerolled to 2–8 after each group.
    /// </summary>
    private int afterGrupTiles = 3;
    private Vector3 mouveDir;
    private Transform tileHolder;
    private TraficCarControl playerCarControler;
    private PlayerCarControl PlayerInst;
    private GameObject PlayerObj;
    private float spawnAtDist;
    private int tilecount;
    private int grupTileNr;
    /// <summary>
    /// Picks which of the first two Decorations children a mountain tile shows; after each group it
    /// flips between 0 and 1.
    /// </summary>
    private int LeftRight;
    /// <summary>
    /// Accumulated travel distance, scaled down by 1000 from tile-speed units.
    /// </summary>
    private float distanc = 0;
    private bool finishReady;
    /// <summary>
    /// Newest tile; new tiles are placed relative to it and points of interest and the finish line
    /// attach to it.
    /// </summary>
    private GameObject lastPlatform;

    void Start() {
        PlayerObj = GameObject.FindGameObjectWithTag("Player");
        // Destroy is deferred, so in the lobby the rest of Start still runs and the lane positions
        // are still saved.
        if (SceneManager.GetActiveScene().name == "01_CarLoby") {
            Destroy(this);
        } else {

            Instanc = transform.GetComponent<TileManager>();

            tileHolder = transform.Find("TileHolder").transform;

            // Every call here is Countryside, so each tile is a random prefab from Platforms[0].
            for (int i = 0; i < amountTilesOnScrean; i++) {
                if (i < 2) {
                    SpawnTile(0, Platform.Type.Countryside);
                } else {
                    SpawnTile(-1, Platform.Type.Countryside);
                }

            }
            // With the default values this is 6 × 27.85 = 167.1.
            spawnAtDist = amountTilesOnScrean * tileLength;
            SetTileSpeed(0);
        }
        PlayerPrefsX.SetFloatArray("RoadLinePos", RoadLinesPos);
    }

    // Update is called once per frame
    void Update() {

        // Nothing moves until the game is enabled and a player exists.
        if(!UserManager.GameEnabled || !PlayerObj) {
            PlayerObj = GameObject.FindGameObjectWithTag("Player");
            return;
        }

        // Recycling keeps the tile count constant: one tile is added at the front and one removed
        // at the back.
        if (activeTiles[0].transform.position.z < -tileLength)  {
            if(tilecount > afterTiles) {

                int splatfType = 0;
                // In a group of three the prefab indexes are 0, 1, 2: start, middle, end; in a
                // group of two both conditions hold on the second tile, giving 0, 2.
                if(grupTileNr > 0 && grupTileNr < afterGrupTiles) {
                    splatfType = 1;
                }
                if(grupTileNr >= afterGrupTiles -1) {
                    splatfType = 2;
                }

                SpawnTile(splatfType, Platform.Type.Mounten);

                grupTileNr++;
                // After a group ends, counters reset, new stretch and group lengths are rolled,
                // and the decoration side flips.
                if(grupTileNr >= afterGrupTiles) {

                    grupTileNr = 0;
                    tilecount = 0;
                    afterTiles = Random.Range(4, 10);
                    afterGrupTiles = Random.Range(3, 10) - 1;
                    if(LeftRight > 0) {
                        LeftRight = -1;
                    }
                    LeftRight++;
                }
                // The second tile of a group of three or more gets point of interest 4.
                if(grupTileNr == 2) {
                    SpawnPointsOfInterest(4);
                }
            } else {
                SpawnTile(-1, Platform.Type.Countryside);
                
            }


            // Two tiles before a group is due, a random point of interest is attached to the new
            // tile.
            if(tilecount == afterTiles -2) {
                SpawnPointsOfInterest(Random.Range(0, PointsOfInterest.Count));
            }

            tilecount++;
            DeleteTile();
        }



        if (PlayerObj != null) {
            PlayerInst = PlayerCarControl._Inst;
            if (!PlayerInst) {
                return;
            }
            playerCarControler = PlayerCarControl._Inst.getPlayerControler();

            // A stopped player also stops the road.
            if (playerCarControler.GetSpeedIndex() <= 0) {
                tileSpeed = 0;
            }
        }

        mouveDir.z += Time.deltaTime * tileSpeed;
        // Moving the single holder moves every tile, because each tile is nested under the holder
        // through the chain of newer tiles.
        tileHolder.position = Vector3.forward * -mouveDir.z;
        // Example: speed index 1 and tileSpeed 30 for one second add 0.03.
        distanc += PlayerObj.GetComponent<TraficCarControl>().GetSpeedIndex() * tileSpeed * Time.deltaTime / 1000;

        // In TimeTrial the finish line is placed once, when distance passes 20 and comes within
        // 0.15 of the quest total.
        if (UserManager.GetGameMode == UserManager.GameMode.TimeTrial && TileManager.Instanc.GetTravelDistance() > 20f 
            && TileManager.Instanc.GetTravelDistance() > TimeTrialDistanc(QwestManager.Instanc.GetActiveQwest()) - .15f
            && !finishReady) {
            SpawnFinishLine(Vector3.zero);
        } 

    }

    /// <summary>
    /// Sums each part's Amount divided by 100; parts of 1500 and 1000 give 25.
    /// </summary>
    float TimeTrialDistanc(qwest activQwest) {
        float distanc = 0;
        for (int i = 0; i < activQwest.Parts.Count; i++) {
            distanc += (activQwest.Parts[i].Amount / 100);
        }
        return distanc;
    }

    void SpawnPointsOfInterest(int nr = -1) {

        GameObject points = null;

        if(nr == -1) {
            points = Instantiate(PointsOfInterest[0]);
        } else {
            if (PointsOfInterest[nr].GetComponent<RoadPoints>()) {

                // Building-type points are skipped on mountain tiles; prefabs without RoadPoints
                // are never spawned.
                if (PointsOfInterest[nr].GetComponent<RoadPoints>().roadPoint() == RoadPoints.Type.Bulding) {
                    if(lastPlatform.GetComponent<RoadPlatform>().road() == RoadPlatform.Type.Mounten) {
                        return;
                    }
                }

                points = Instantiate(PointsOfInterest[nr]);

            }
        }


        if(points){
            points.transform.SetParent(lastPlatform.transform);
            points.transform.localPosition = Vector3.zero;
        }

        
    }

    /// <summary>
    /// Places the finish line on the newest tile at the given local offset and sets finishReady so
    /// it is placed only once.
    /// </summary>
    public void SpawnFinishLine(Vector3 atPos) {
        GameObject finish = Instantiate(FinishLine);
        finish.transform.SetParent(lastPlatform.transform);
        finish.transform.localPosition = atPos;
        finishReady = true;
    }

    void SpawnTile(int prefabIndex = -1, Platform.Type pType = Platform.Type.Countryside) {

        GameObject prifub = null;
        // A Countryside request always uses a random Platforms[0] prefab and ignores prefabIndex.
        if (prefabIndex == -1 || pType == Platform.Type.Countryside) {
            prifub = Instantiate(Platforms[0].tileObj[RandomPrifabIndex()]);
        } else {
            if (prefabIndex < 0) {
                prefabIndex = 0;
            }
            for (int i = 0; i < Platforms.Length; i++) {
                if (Platforms[i].tileType == pType) {
                    prifub = Instantiate(Platforms[i].tileObj[prefabIndex]);
                    // Only the first child named Decorations is changed; LeftRight 0 shows child 1
                    // and LeftRight 1 shows child 0.
                    foreach (Transform child in prifub.transform) {
                        if (child.name == "Decorations") {
                            if (LeftRight == 0) {
                                child.GetChild(0).gameObject.SetActive(false);
                                child.GetChild(1).gameObject.SetActive(true);
                            }

                            if (LeftRight == 1) {
                                child.GetChild(0).gameObject.SetActive(true);
                                child.GetChild(1).gameObject.SetActive(false);
                            }

                            if (LeftRight == -1) {
                                child.GetChild(0).gameObject.SetActive(false);
                                child.GetChild(1).gameObject.SetActive(true);
                            }
                            break;
                        }
                    }

                    break;
                }
            }
        }

        if (!lastPlatform) {
            lastPlatform = prifub;
            lastPlatform.transform.SetParent(tileHolder);
            lastPlatform.transform.localPosition = Vector3.zero;
        } else {
            prifub.transform.SetParent(tileHolder);
            // Each new tile sits one tile length ahead of the previous one, and the previous tile
            // is then made its child, so destroying a tile also destroys the older tiles and
            // objects under it.
            prifub.transform.localPosition = lastPlatform.transform.localPosition + Vector3.forward * tileLength;
            lastPlatform.transform.SetParent(prifub.transform);
            lastPlatform = prifub;
        }

        activeTiles.Add(lastPlatform);






    }


    void DeleteTile() {

        Destroy(activeTiles[0]);
        activeTiles.RemoveAt(0);
    }


    /// <summary>
    /// Returns a prefab index different from the previous one, or 0 when the platform has at most
    /// one prefab.
    /// </summary>
    int RandomPrifabIndex(int platfiID = 0) {
        if (Platforms[platfiID].tileObj.Length <= 1) {
            return 0;
        }

        int nr = lastPrifabeIndex;
        while (nr == lastPrifabeIndex) {
            nr = Random.Range(0, Platforms[platfiID].tileObj.Length);

        }
        lastPrifabeIndex = nr;
        return nr;
    }


    public void SetTileSpeed(float speed) {
        tileSpeed = speed;
    }

    public float GetTileSpeed() {
        return tileSpeed;
    }

    public float GetTravelDistance() {
        return distanc;
    }

    [System.Serializable]
    public class Platform {
        public string Name;
        public enum Type { Countryside, Mounten, Beach, City }
        public Type tileType;
        public GameObject[] tileObj;

        public Platform(Type tileType, GameObject[] tileObj) {
            this.tileType = tileType;
            this.tileObj = tileObj;
        }
        public Platform() {
        }
    }
}
