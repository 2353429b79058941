/*
 * Holds inspector-filled quest arrays for four modes and returns each array itself, not a copy.
 */
using UnityEngine;
using static InGame.myClass;

public class QwestSetings : MonoBehaviour
{
    [SerializeField]
    private qwest[] ArcadeQwests,TimeTrial, PoliceQwests, FreeDriveQwests;


    private void Start()
    {
    }
	
	private void Update()
	{		
	}
    public qwest[] GetPoliceLevelQwests() { return PoliceQwests; }
    public qwest[] GetFreeRideLevelQwests() { return FreeDriveQwests;  }
    public qwest[] GetArcadeLevelQwests() { return ArcadeQwests; }
    public qwest[] GetTimeTrialQwests() { return TimeTrial; }
}
