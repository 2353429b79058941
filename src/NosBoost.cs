/*
 * Moves a boost pickup backward with the scrolling road and grants one boost when a collider whose
 * parent has touchTargetTag touches it. Collisions are routed into the trigger handler, so both
 * contact types give the same reward. On pickup the mesh and collider are switched off, and the
 * object is destroyed only once the player is more than 80 units past it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NosBoost : MonoBehaviour {
	public static NosBoost Instanc;

	[SerializeField]Transform pickupEffect;

	Transform player;
	Vector3 newPos; 

	[SerializeField] string touchTargetTag = "Player";

	[Header("Pozīcījas")]
	[SerializeField] List<float> RoadLinesPos = new List<float>();

	void Start () {
		Instanc = this;
		player = GameObject.FindWithTag ("Player").transform;
	}

	public void UpdateNewPos(Vector3 pos)
	{
		newPos = pos;
		transform.position = newPos + Vector3.up * 1.5f;
		Debug.Log ("Coint / pickUpItem at pos:" + newPos);
	}
	// Update is called once per frame
	void Update () {

		if(UserManager.GameEnabled)
		{
			float playerDist = player.position.z - transform.position.z;
			if (playerDist > 80)
				Destroy (gameObject) ;


			// Moves at tile speed minus 0.3 × the world speed limit, so it drifts relative to the
			// road.
			newPos.z -= Time.deltaTime * (TileManager.Instanc.GetTileSpeed() - WorldManager.speedLimit * 0.3f);

			transform.position = newPos + Vector3.up * 1.2f;
		}

	}

	void OnCollisionEnter(Collision collis)
	{
		OnTriggerEnter (collis.collider);
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.transform.parent && other.transform.parent.tag == touchTargetTag) {
			transform.GetChild (0).GetComponent<MeshRenderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
			UserManager.Instanc.AddBoost (1);

			if (pickupEffect) {
				Instantiate (pickupEffect, transform.position, Quaternion.identity);
			}
			SoundManager.Instanc.playPikupSound ();
		}
		Debug.Log ("Pacēla Boostu !!!");
	}
}
