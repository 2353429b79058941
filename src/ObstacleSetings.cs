/*
 * Holds one inspector-set obstacle spawn configuration, a set of spawn entries with Time and
 * Distanc values that default to 2 and 1, and returns it through SpawnContent. _Inst is published
 * in Start and stays null until then.
 */
using UnityEngine;

using InGame;
using static InGame.myClass;

public class ObstacleSetings : MonoBehaviour
{
    [System.Serializable]
    public class Obstacls
    {
        public ObjSpawnManager.Spawn[] AllSpawnObjs;
        public float Time =2f;
        public float Distanc=1f;

        public Obstacls(float Time, float Distanc, ObjSpawnManager.Spawn[] AllSpawnObjs)
        {
            this.Time = Time;
            this.Distanc = Distanc;
            this.AllSpawnObjs = AllSpawnObjs;
        }
        public Obstacls()
        { }
    }

    public static ObstacleSetings _Inst;
    [SerializeField]
    private Obstacls Spawn;

    public Obstacls SpawnContent() { return Spawn; }

    // Start is called before the first frame update
    void Start()
    {
        _Inst = GetComponent<ObstacleSetings>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
