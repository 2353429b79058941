/*
 * Publishes itself as the static _Inst in Start; _Inst is null before that.
 */
using UnityEngine;

public class WorldSetings : MonoBehaviour
{
    public static WorldSetings _Inst;

    // Start is called before the first frame update
    void Start()
    {
        _Inst = GetComponent<WorldSetings>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
