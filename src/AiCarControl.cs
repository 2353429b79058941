/*
 * Drives a traffic or racer car from raycast sensing. FixedUpdate casts forward, sideways and
 * backward rays from the sensor points supplied by CollisionManager, raising busy flags and
 * recording the car ahead in FrontObj. Update reads those flags each frame to steer axeleration
 * toward the speed limit as a fraction of the car's max speed, match the car ahead, react to
 * collisions and, for racer drivers, choose a lane change. Results go out by SendMessage as
 * "UpdateAxeleration" and "UpdateLine". The busy flags build up across physics steps and are
 * cleared together only by resetSenses on a timer, so a flag stays set until the next reset even
 * after its ray stops hitting.
 */
using UnityEngine;
using System.Collections;
using InGame;

public class AiCarControl : MonoBehaviour {

	[Header("--RayCast Sensors --")]
	public LayerMask CollisLayer;

	[Header("--RayCast Gizmos --")]
	[SerializeField] CollisionManager.sensors aiSensors;
	[SerializeField] int mouvSideDir = 0;
	[SerializeField] bool DebugRayCast = false;

	/// <summary>
	/// Cached in Awake: AI_TRAFIK cars take the global speed limit every frame, and only AI_RASER
	/// cars run the lane-change logic.
	/// </summary>
	InGame.myClass.driverType AiType;
	TraficCarControl CarControl;
	PlayerCarControl PlayerInst;
	CollisionManager CollManager;

	/// <summary>
	/// Base ray reach, set to 3 in OnEnable; the straight forward and back rays reach twice this,
	/// which is 6.
	/// </summary>
	float rayCastDist = 0f;

	/// <summary>
	/// Countdown to the next lane decision; the first decision waits until it drops below zero.
	/// </summary>
	float aiThinkTime = 0f;


	float trafickSpeedIndex = 0f;
	float worldSpeed = 0f;
	/// <summary>
	/// The four busy flags are set only by ray hits and by the edge-lane rule in Update, and are
	/// cleared together by resetSenses.
	/// </summary>
	[SerializeField] bool frontSideBusy = false;
	[SerializeField] bool backSideBusy = false;
	[SerializeField] bool rightSideBusy = false;
	[SerializeField] bool leftSideBusy = false;

	/// <summary>
	/// Latched when CollManager reports a front or back hit, handled once on the following Update,
	/// then cleared.
	/// </summary>
	[SerializeField] bool CrashBracke = false;
	float maxBrackeDist = 0f;
	float activeBrackeDistanc = 0f;

	bool carDestroyd = false;
	Transform ActiveBarrier;
	/// <summary>
	/// Car last hit by a straight forward ray; cleared in Update whenever the front reads clear,
	/// and returned by CarAtFront.
	/// </summary>
	Transform FrontObj;

	int slowCar = 0;
	/// <summary>
	/// Lane decision for one think step: 1, -1 or 0; reset to 0 right after it is sent.
	/// </summary>
	int lineNr = 0;

	[Header("-- Auto Uzvedības parametri --")]

	[SerializeField] float axelRate = 0.05f;
	[SerializeField] float brackeRate = 0.1f;
	[SerializeField] float turboRate = 0.1f;
	[SerializeField] float boostRate = 0.1f;

	/// <summary>
	/// Target speed in the same units as the car's maxSpeed; reset to 90 on every enable.
	/// </summary>
	float speedLimit = 90f;
	float maxAxeleration = 1f;
	/// <summary>
	/// Throttle as a fraction of max speed, e.g. speedLimit 90 with maxSpeed 180 gives 0.5; it can
	/// go negative and is clamped only when sent.
	/// </summary>
	float axeleration = 1f;

	/// <summary>
	/// First sensor reset after 0.3 s, then every 0.1 s.
	/// </summary>
	float resTime = 0.3f;

	Transform playerTransf;


	enum CarDir
	{
		Forward,
		Back,
		Left,
		Right,
	}

	void Start () {
		slowCar =  Random.Range(0,10);
	}

	/// <summary>
	/// CollisionManager and TraficCarControl must be on the same object; AiType is read from
	/// TraficCarControl here, so it must exist before Awake.
	/// </summary>
	void Awake()
	{
		
		CollManager = GetComponent<CollisionManager>();
		CarControl = GetComponent<TraficCarControl> ();

		AiType = CarControl.ThisDriverType ();
		

	}
	/// <summary>
	/// Each enable restores ray reach and speed limit, restarts stat loading and looks up the
	/// player again.
	/// </summary>
	void OnEnable()
	{
		rayCastDist = 3; 
		speedLimit = 90f; 

		StartCoroutine (setCarReady ());

		GetPlayerInstanc ();
	}
	/// <summary>
	/// Waits for the current frame's deltaTime before reading stats, then starts the throttle at
	/// the target fraction so the car begins at the speed limit.
	/// </summary>
	IEnumerator setCarReady()
	{
		yield return new WaitForSeconds (Time.deltaTime);
		DebugRayCast = false;
		
		axelRate = CarControl.GetCarStats().axelStrength;
		brackeRate = CarControl.GetCarStats().brackStrength;
		turboRate = CarControl.GetCarStats().turboStrength;
		boostRate = CarControl.GetCarStats().boostStrength;

		maxAxeleration = 1f; 
		axeleration = speedLimit / CarControl.GetCarStats().maxSpeed;
	}

	/// <summary>
	/// Reduces to the car's own z: e.g. at (3,0,4) the distance is 5 and -dir.z is 0.8, giving 4.
	/// At the origin Normalize yields zero, so it returns 0.
	/// </summary>
	float getDistancToPlayer()
	{
		Vector3 carDir = Vector3.Normalize (Vector3.zero - transform.position);
		float vectorDist = Vector3.Distance (Vector3.zero, transform.position);

		vectorDist *= -carDir.z;

		return vectorDist;
	}

	/// <summary>
	/// Needs an object tagged Player in the scene; without one, reading .transform throws.
	/// </summary>
	void GetPlayerInstanc()
	{
		playerTransf = GameObject.FindGameObjectWithTag ("Player").transform;

		PlayerInst = playerTransf.GetComponent<PlayerCarControl> ();
	}
	
	// Update is called once per frame
	void Update () {
		maxBrackeDist = rayCastDist; 

		if (!playerTransf)
			GetPlayerInstanc ();

		// Traffic cars overwrite speedLimit every frame, so a value given to SetSpeedLimit lasts
		// only for other driver types.
		if (AiType == InGame.myClass.driverType.AI_TRAFIK)
			speedLimit = WorldManager.speedLimit; 
		
		float CurSpeedIndex = speedLimit / CarControl.GetCarStats().maxSpeed; 
		// The code treats lane indices 0 and 3 as the two road edges.
		int pos = CarControl.linePosition ();

		// Lane changes are considered only for racers that CollManager reports no hits for.
		if (AiType == InGame.myClass.driverType.AI_RASER && CollManager.GetHitCount() < 1)
		{
			// At an edge lane the outer side counts as busy, so the decision below handles it like
			// an occupied neighbour.
			if (pos == 3)
				leftSideBusy = true;

			if (pos == 0)
				rightSideBusy = true;
			

			if (aiThinkTime < 0f) {
				// The next think delay is (2 - axeleration) frames' worth of time, e.g. 1.5 ×
				// deltaTime at 0.5, so faster cars decide sooner.
				aiThinkTime = Time.deltaTime * (2f - axeleration);

				// A lane change is chosen only when blocked ahead; if both sides are busy, lineNr
				// stays 0.
				if (frontSideBusy && lineNr == 0) {
					if (rightSideBusy && !leftSideBusy) {
						lineNr = 1;
					} else if (!rightSideBusy && leftSideBusy) {
						lineNr = -1;
					} else if (!rightSideBusy && !leftSideBusy) {
						// With both sides free, both checks pass and the second one leaves lineNr
						// at -1.
						if (!leftSideBusy)
							lineNr = 1;
						if (!rightSideBusy)
							lineNr = -1;

					}
				}
				
				// Sent every think step, including 0, so the receiver always gets the latest
				// decision.
				SetLineInput (lineNr);
				lineNr = 0;
			} else
				aiThinkTime -= Time.deltaTime;


		}
		if (CarControl.GetHitpoints () > 0f && !CarControl.CarDestroid()) {
			if (!CrashBracke) {
				
				// With a clear front, the throttle rises at axelRate or falls at brackeRate per
				// second, so it hovers around the target.
				if (!frontSideBusy) {
					if (axeleration < CurSpeedIndex) {
						axeleration += Time.deltaTime * axelRate;
					} else
						axeleration -= Time.deltaTime * brackeRate;

					FrontObj = null;
				}

				// The hit object must carry a TraficCarControl. The throttle only eases down
				// toward the leader's speed index, with a lerp factor of 18 × deltaTime, about 0.3
				// at 60 fps; it is never raised to match.
				if (FrontObj) {
					trafickSpeedIndex = FrontObj.GetComponent<TraficCarControl> ().GetSpeedIndex ();
					if (axeleration >= trafickSpeedIndex) {
						axeleration = Mathf.Lerp (axeleration, trafickSpeedIndex, Time.deltaTime * 18f);

					} 
				}	

			}

			// One-shot nudge: down 0.1 on a front hit, up 0.15 on a back hit; then the collision
			// state is reset so it is not applied twice.
			if (CrashBracke) {

				if (CollManager.GotHitFront ()) {
					axeleration -= 0.1f;
				} else if (CollManager.GotHitBack ()) {
					axeleration += 0.15f;
				}

				CrashBracke = false;
			
				CollManager.resetCollision ();
			}

		} else {
			// A dead car's throttle decays by 1 per second; once below zero it is clamped to 0 and
			// sending stops for good.
			if (axeleration < 0f) {
				axeleration = 0f;
				carDestroyd = true;

				Debug.Log ("-- AI AUTO IR IZNĪCINATS! --");
			} else
				axeleration -= Time.deltaTime;
		}


		// Runs after the crash handling above, so a new hit is answered on the next frame.
		if (CollManager.GotHitFront () || CollManager.GotHitBack ()) {
			if (!CrashBracke) {
				CrashBracke = true;
				Debug.Log ("Player Sadursme!");
			}
		}




		if (!carDestroyd) { 
			InputAxeleration (axeleration);
		}

		if (resTime <= 0) {
			resetSenses();
			resTime = 0.1f;
		} else
			resTime -= Time.deltaTime;
	}
	void resetSenses()
	{
		frontSideBusy = false;
		backSideBusy = false;
		rightSideBusy = false;
		leftSideBusy = false;
	}

	void FixedUpdate()
	{
		// Raycast directions are world-space and not rotated with the car; +z is treated as
		// forward.
		aiSensors = CollManager.GetSensors();
		RaycastHit FrontRigt_C, FrontLeft_C;
		RaycastHit FrontRightSide, FrontLeftSide, FrontRight, FrontLeft;

		RaycastHit BackRigt, BackLeft_C;
		RaycastHit BackRightSide, BackLeftSide, BackRight, BackLeft;

		Vector3 cast_dir = Vector3.zero;

		// Doubles the reach of the straight forward and back rays only.
		float rayScale = 2f;

		cast_dir.z = 1; 

		// F_Right - Ray // 
		if (Physics.Raycast (aiSensors.F_Right.position, cast_dir,out FrontRigt_C, rayCastDist * rayScale, CollisLayer)) {
			frontSideBusy = true;
			FrontObj = FrontRigt_C.transform; 

			if(DebugRayCast)
			{
			Debug.DrawLine (aiSensors.F_Right.position, FrontRigt_C.point, Color.red);
			}
		} else {
			if (DebugRayCast)
				Debug.DrawLine (aiSensors.F_Right.position, aiSensors.F_Right.position + (cast_dir * rayCastDist * rayScale), Color.green);
		}

		// F_Left - Ray //
		if (Physics.Raycast (aiSensors.F_Left.position, cast_dir,out FrontLeft_C, rayCastDist * rayScale, CollisLayer)) {
			frontSideBusy = true; 
			FrontObj = FrontLeft_C.transform; 

			if (DebugRayCast) {
				Debug.DrawLine (aiSensors.F_Left.position, FrontLeft_C.point, Color.red);
			}
		} else 
		{
			if(DebugRayCast)
				Debug.DrawLine (aiSensors.F_Left.position, aiSensors.F_Left.position + (cast_dir * rayCastDist * rayScale), Color.green);
		}

		// F_Right - Ray side // 

		cast_dir.z = 1; 
		// Diagonal forward-side rays along (±1,0,1) with double reach.
		cast_dir.x = 1; 

		if (Physics.Raycast (aiSensors.F_Right.position, cast_dir, out FrontRightSide, rayCastDist * 2f, CollisLayer)) {
			rightSideBusy= true; 

			if (DebugRayCast) {
				Debug.DrawLine (aiSensors.F_Right.position, FrontRightSide.point, Color.red);
			}
		} else {
			if (DebugRayCast)
				Debug.DrawLine (aiSensors.F_Right.position, aiSensors.F_Right.position + (cast_dir * rayCastDist), Color.green);
		}

		cast_dir.x = -1; 
		// F_Left - Ray Side//
		if (Physics.Raycast (aiSensors.F_Left.position, cast_dir,out FrontLeftSide, rayCastDist * 2f, CollisLayer)) {
			leftSideBusy = true; 

			if (DebugRayCast) {
				Debug.DrawLine (aiSensors.F_Left.position, FrontLeftSide.point, Color.red);
			}

		} else {
			if(DebugRayCast)
				Debug.DrawLine (aiSensors.F_Left.position, aiSensors.F_Left.position + (cast_dir * rayCastDist), Color.green);
		}

		// Near-sideways rays along (±1,0,0.2) with single reach.
		cast_dir.z = 0.2f; 
		cast_dir.x = 1; 

		if (Physics.Raycast (aiSensors.F_Right.position, cast_dir, out FrontRight, rayCastDist, CollisLayer)) {
			rightSideBusy= true; 

			if (DebugRayCast) {
				Debug.DrawLine (aiSensors.F_Right.position, FrontRight.point, Color.red);
			}
		} else {
			if (DebugRayCast)
				Debug.DrawLine (aiSensors.F_Right.position, aiSensors.F_Right.position + (cast_dir * rayCastDist), Color.green);
		}

		cast_dir.x = -1; 
		// F_Left - Ray Side//
		if (Physics.Raycast (aiSensors.F_Left.position, cast_dir,out FrontLeft, rayCastDist, CollisLayer)) {
			leftSideBusy = true; 

			if (DebugRayCast) { 
				Debug.DrawLine (aiSensors.F_Left.position, FrontLeft.point, Color.red);
			}
		} else {
			if (DebugRayCast)
				Debug.DrawLine (aiSensors.F_Left.position, aiSensors.F_Left.position + (cast_dir * rayCastDist), Color.green);
		}

		// BACK Senses // 

		cast_dir = Vector3.zero;
		// Back rays mark backSideBusy, and the back-side rays below also mark the left and right
		// flags.
		cast_dir.z = -2f;
		// B_Right - Ray // 
		if (Physics.Raycast (aiSensors.B_Right.position, cast_dir, out BackRigt, rayCastDist * rayScale, CollisLayer)) {
			backSideBusy = true; 

			if (DebugRayCast) {
				Debug.DrawLine (aiSensors.B_Right.position, BackRigt.point, Color.red);
			}
		} else {

			if (DebugRayCast)
				Debug.DrawLine (aiSensors.B_Right.position, aiSensors.B_Right.position + (cast_dir * rayCastDist), Color.green);
		}

		// B_Left - Ray //
		if (Physics.Raycast (aiSensors.B_Left.position, cast_dir, out BackLeft_C, rayCastDist * rayScale, CollisLayer)) {
			backSideBusy = true; 

			if (DebugRayCast) {
				Debug.DrawLine (aiSensors.B_Left.position, BackLeft_C.point, Color.red);
			}
		} else {
			if (DebugRayCast)
				Debug.DrawLine (aiSensors.B_Left.position, aiSensors.B_Left.position + (cast_dir * rayCastDist), Color.green);
		}

		// B_Right - Ray side // 

		cast_dir.x = 1f;
		if (Physics.Raycast (aiSensors.B_Right.position, cast_dir, out BackRightSide, rayCastDist, CollisLayer)) { 
			rightSideBusy = true; 

			if (DebugRayCast) {
				Debug.DrawLine (aiSensors.B_Right.position, BackRightSide.point, Color.red);
			}
		} else {
			if (DebugRayCast)
				Debug.DrawLine (aiSensors.B_Right.position, aiSensors.B_Right.position + (cast_dir * rayCastDist), Color.green);
		}

		cast_dir.x = -1f;



		// B_Left - Ray Side //
		if (Physics.Raycast (aiSensors.B_Left.position, cast_dir, out BackLeftSide, rayCastDist, CollisLayer)) {
			leftSideBusy = true; 

			if (DebugRayCast) {
				Debug.DrawLine (aiSensors.B_Left.position, BackLeftSide.point, Color.red);
			}
		} else {
			if (DebugRayCast)
				Debug.DrawLine (aiSensors.B_Left.position, aiSensors.B_Left.position + (cast_dir * rayCastDist), Color.green);
		}



		cast_dir.z = -0.2f;
		cast_dir.x = 1; 

		if (Physics.Raycast (aiSensors.B_Right.position, cast_dir, out BackRight, rayCastDist, CollisLayer)) {
			rightSideBusy= true; 

			if (DebugRayCast) {
				Debug.DrawLine (aiSensors.B_Right.position, BackRight.point, Color.red);
			}
		} else {
			if (DebugRayCast)
				Debug.DrawLine (aiSensors.B_Right.position, aiSensors.B_Right.position + (cast_dir * rayCastDist), Color.green);
		}

		cast_dir.x = -1; 
		// B_Left - Ray Side//
		if (Physics.Raycast (aiSensors.B_Left.position, cast_dir, out BackLeft, rayCastDist, CollisLayer)) {
			leftSideBusy = true; 

			if (DebugRayCast) { 
				Debug.DrawLine (aiSensors.B_Left.position, BackLeft.point, Color.red);
			}
		} else {
			if (DebugRayCast)
				Debug.DrawLine (aiSensors.B_Left.position, aiSensors.B_Left.position + (cast_dir * rayCastDist), Color.green);
		}

	}

	void SetLineInput(int dir)
	{
		// Delivered to every component on this GameObject that has an UpdateLine method; without a
		// receiver nothing happens.
		gameObject.SendMessage ("UpdateLine", dir, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Has a lasting effect only for non-traffic drivers, because Update overwrites it for
	/// AI_TRAFIK.
	/// </summary>
	public void SetSpeedLimit(float speed)
	{
		speedLimit = speed; 
	}

	void InputAxeleration(float axel) {
		// Anything below 0.01, negatives included, is sent as exactly 0.
		if (axel < 0.01f)
			axel = 0f;

		gameObject.SendMessage ("UpdateAxeleration", axel, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Returns the raw throttle, which may be negative, unlike the clamped value that is sent.
	/// </summary>
	public float GetInputAxel()
	{
		return axeleration;
	}

	public Transform CarAtFront()
	{
		return FrontObj;
	}
}
