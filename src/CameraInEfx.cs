/*
 * Pulls the camera back along z while the player's boost is active. step climbs toward 3 at 6 per
 * second, then drains at 1 per second, and the offset eases toward -step from the starting
 * position.
 */
using UnityEngine;

public class CameraInEfx : MonoBehaviour {

	Transform maneCamTranform;

	Vector3 holdPos; 
	float step;
	bool boosting;

	Vector3 activPos = Vector3.zero;
	// Use this for initialization
	void Start () {
		maneCamTranform = transform; 
		holdPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (!PlayerCarControl._Inst || !UserManager.GameEnabled)
			return; 

		// A new climb can start only after the previous drain finishes and boosting clears.
		if (PlayerCarControl._Inst.isBoostActive () && !boosting) {
			
			if (step < 3) {
				step += Time.deltaTime * 6;
			} else
				boosting = true; 
			
		} 

		if (boosting) {
			
			if (step > 0) {
				step -= Time.deltaTime;
			} else
				boosting = false; 
		}

		activPos.z = Mathf.Lerp(activPos.z, -step, Time.deltaTime * 3f);
		transform.position = holdPos + activPos;
	}
}
