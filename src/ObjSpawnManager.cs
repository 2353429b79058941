/*
 * Spawns traffic cars and pickups a fixed distance ahead of the player and destroys them once they
 * fall behind or get too far ahead. Until a Player-tagged object exists, Update only looks for it,
 * and each attempt also loads spawn time, spacing and the prefab list from the World child of a
 * settings resource. After that, each frame prunes the tracked objects and, while the player's car
 * moves faster than 10, spawns when the newest object has moved far enough from the spawn point at
 * z 120. SpawnObstacles and SpawnObj share closestObj and AllSpawndObj: each new object becomes
 * the point spacing is measured from and joins the pruning list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjSpawnManager : MonoBehaviour {


    /// <summary>
    /// Set in OnEnable to this component so other scripts can reach the spawner.
    /// </summary>
    public static ObjSpawnManager Instanc;
    [SerializeField]
    private Spawn[] SpawnableObjs;
    /// <summary>
    /// Lane returned by the previous randomLine call; it starts at 0, so the first car can't get
    /// lane 0.
    /// </summary>
    private int lastLineNum;
    [SerializeField]
    private bool spawning = true;
    [SerializeField]
    private Transform Player;
    private int lastSpawnObjIndex;
    private Transform WorldSetings;
    /// <summary>
    /// Point new spacing is measured from: the latest spawned object, or the player when there is
    /// none.
    /// </summary>
    private Transform closestObj;
    [SerializeField] private float SpawnTime = 2f;
    [SerializeField] private float SpawnDistanc = 5f;
    [SerializeField] private List<Transform> AllSpawndObj = new List<Transform>();
    /// <summary>
    /// Multiplier on SpawnDistanc; Update recomputes it from travelled distance until it reaches
    /// 0.25 or less, after which it stays fixed.
    /// </summary>
    [SerializeField] private float distIndex = 1f;
    private Transform NullCar;
    private Vector3 SpawnPos;
    private float activeDist;
    private float activSpawnTime;
    private float spawnAtDist = 130f;


    private void Start() {
        // In the lobby scene the spawner removes itself, so nothing spawns there.
        if (SceneManager.GetActiveScene().name == "01_CarLoby") {
            Destroy(this);
        }
    }

    void OnEnable() {
        Instanc = GetComponent<ObjSpawnManager>();
    }

    /// <summary>
    /// Retries itself after a delay of one frame's deltaTime while no Player-tagged object exists;
    /// settings are reloaded on each attempt and closestObj is reset to the player, or to null.
    /// </summary>
    void GetPlayer() {
        if (GameObject.FindGameObjectWithTag("Player")) Player = GameObject.FindGameObjectWithTag("Player").transform;
        closestObj = Player;
        GetSwpawnSetings();
        if (!Player) {
            Invoke("GetPlayer", Time.deltaTime);
            Debug.LogError("Neieguva Player Transform!");
        }
    }

    void GetSwpawnSetings() {
        // Only the first child named World is read; its ObstacleSetings supplies the spawn time,
        // the spacing and the prefab list.
        WorldSetings = Resources.Load<Transform>("Setings/DevSetings");
        for (int i = 0; i < WorldSetings.childCount; i++) {
            Transform child = WorldSetings.GetChild(i);
            if (child.name == "World") {
                ObstacleSetings worldSetings = child.GetComponent<ObstacleSetings>();
                SpawnTime = worldSetings.SpawnContent().Time;
                SpawnDistanc = worldSetings.SpawnContent().Distanc;
                SpawnableObjs = worldSetings.SpawnContent().AllSpawnObjs;
                break;
            }
        }

        SpawnPos = Vector3.forward * 120f;
    }




    void Update() {


        if (!Player) {
            GetPlayer();
            return;
        }

        if(AllSpawndObj.Count >0 && closestObj) {
            float closestDist = Mathf.Infinity;
            for (int i = 0; i < AllSpawndObj.Count; i++) {
                float Pdist = Vector3.Distance(Player.position, AllSpawndObj[i].position);
                float dist = Vector3.Distance(closestObj.position, AllSpawndObj[i].position );
                Vector3 dir = Vector3.Normalize(AllSpawndObj[i].position - Player.position);
                // Distance times the z part of the unit direction is the signed forward offset: an
                // object 50 ahead and 3 to the side gives about 50.09 × 0.998 ≈ 50, and an object
                // behind the player gives a negative value.
                Pdist = Pdist * dir.z;
                // Objects more than 10 behind or more than spawnAtDist (130) ahead are destroyed;
                // stepping i back keeps the loop from skipping the element that shifts into slot
                // i.
                if (Pdist <= -10f || Pdist > (spawnAtDist) || Pdist > 120 * 2 - 10) {
                    Destroy(AllSpawndObj[i].gameObject);
                    AllSpawndObj.RemoveAt(i);
                    i--;
                    continue;
                }

                if (dist < (closestDist) && !closestObj) {
                    closestObj = AllSpawndObj[i];
                    closestDist = dist;
                }
            }
        }

        if (distIndex > .25f) {
            // Example: if distTrawelt returns 8, distIndex becomes 0.5 and spawns come twice as
            // close together.
            distIndex = 4 / UiDistanc.Instanc.distTrawelt();
        }
        if(!closestObj){
            closestObj = Player;
        }
  
        Vector3 closestDir = Vector3.Normalize(SpawnPos - closestObj.position);
        if (Player.GetComponent<TraficCarControl>().GetActualSpeed() > 10) {
            // The distance times the z part of the direction equals 120 minus closestObj's z; with
            // SpawnDistanc 5, distIndex 1 and the newest car at z 114, 6 > 5 triggers a spawn.
            activeDist = Vector3.Distance(closestObj.position, SpawnPos) * closestDir.z;
            if (activeDist > (SpawnDistanc * (distIndex) )) {
                SpawnObstacles();
            }
        }

    }

    /// <summary>
    /// Returns null and retries GetPlayer when there is no player; otherwise the new object becomes
    /// closestObj and is tracked for pruning.
    /// </summary>
    public GameObject SpawnObstacles(spawnType sp_type = spawnType.Trafick) {
        GameObject TrafickObj = null;
        if (!Player) {
            GetPlayer();
            Debug.LogError("Nav Atrodams Player transform...!");
        } else {

            TrafickObj = SpawnObj(sp_type, SpawnPos);
            activSpawnTime = SpawnTime * (1 - Player.GetComponent<TraficCarControl>().GetSpeedIndex());
            closestObj = TrafickObj.transform;
            AllSpawndObj.Add(TrafickObj.transform);


        }
        return TrafickObj;
    }


    GameObject SpawnObj(spawnType objType, Vector3 atPos) {


        GameObject SpawnObj = null;


        int rn = RandomSpawnIndex();

        // The prefab's name is reapplied to the clone so it lacks Unity's "(Clone)" suffix.
        string name = SpawnableObjs[rn].SpawnObj.name;


        SpawnObj = Instantiate(SpawnableObjs[rn].SpawnObj);
        SpawnObj.name = name;
        // Traffic cars are moved to the spawn position in a random lane; coins and nitro only get
        // the PickUpItem tag and keep their prefab position.
        if(SpawnObj.GetComponent<TraficCarControl>()) {
            SpawnObj.GetComponent<TraficCarControl>().UpdateNewPos(atPos, randomLine());
            SpawnObj.tag = "AI_Trafick";
        } 
        if (SpawnObj.GetComponent<CointControl>()) {
            SpawnObj.tag = "PickUpItem";
        }
        if (SpawnObj.GetComponent<NosBoost>()) {
            SpawnObj.tag = "PickUpItem";
        }

        return SpawnObj;

    }






    /// <summary>
    /// Picks a lane from 0 to 3, rerolling until it differs from the previous lane, so two cars in
    /// a row never share a lane.
    /// </summary>
    int randomLine() {
        bool lineFound = false;
        int line = 0;
        while (!lineFound) {
            line = Random.Range(0, 4);
            if (line != lastLineNum) {
                lineFound = true;
                lastLineNum = line;
                break;
            }
        }
        return line;
    }





    /// <summary>
    /// Returns an index different from the previous one, or 0 when there is at most one prefab;
    /// because the stored index starts at 0, the first pick skips prefab 0 when there are several.
    /// </summary>
    int RandomSpawnIndex() {
        if (SpawnableObjs.Length <= 1) {
            return 0;
        }

        int nr = lastSpawnObjIndex;
        while (nr == lastSpawnObjIndex) {
            nr = Random.Range(0, SpawnableObjs.Length);
        }
        lastSpawnObjIndex = nr;
        return nr;
    }


    public enum spawnType { Trafick, Obstacles, PickUp };
    [System.Serializable]
    public class Spawn {
        public spawnType objType;
        public GameObject SpawnObj;
        [Range(1,10)]
        public int frequency;

        public Spawn(spawnType objType, GameObject SpawnObj, int frequency) {
            this.objType = objType;
            this.SpawnObj = SpawnObj;
            this.frequency = frequency;
        }
        public Spawn() {
        }
    }
}
