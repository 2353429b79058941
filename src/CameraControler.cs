/*
 * Keeps the camera at the z gap to the Player-tagged object measured in Start; LateUpdate changes
 * only z, so x and y stay where they were placed.
 */
using UnityEngine;

public class CameraControler : MonoBehaviour {
	public static CameraControler Instanc;

	Transform playerTransform;
	Vector3 playerPos;
	Vector3 camPos;
	float zDist;

	void Start () {
		Instanc = GetComponent <CameraControler>();
		playerTransform = GameObject.FindWithTag ("Player").transform;

		camPos = transform.position;
		playerPos = playerTransform.position;

		zDist = playerPos.z - camPos.z;
	}
	
	void LateUpdate () {
		playerPos = playerTransform.position;
		camPos = transform.position;
		camPos.z = playerPos.z - zDist;

		transform.position = camPos;
	}
}
