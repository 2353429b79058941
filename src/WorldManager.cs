using UnityEngine;
using Google;

public class WorldManager : MonoBehaviour
{
    private static float spLimit = 90;

    public static float speedLimit { get { return spLimit; } }
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        
	}

}
