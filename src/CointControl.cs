using UnityEngine;

public class CointControl : MonoBehaviour {

	[SerializeField] int amount = 10;

	Transform player;
	Vector3 newPos;

	[SerializeField] string touchTargetTag = "Player";

	void Start () {
		player = GameObject.FindWithTag ("Player").transform;
	}

	public void UpdateNewPos(Vector3 pos)
	{
		newPos = pos;
		transform.position = newPos + Vector3.up * 1.5f;
		Debug.Log ("Coint / pickUpItem at pos:" + newPos);
	}

	void Update () {

		if(UserManager.GameEnabled)
		{
			float playerDist = player.position.z - transform.position.z;
			if (playerDist > 80)
				Destroy (gameObject) ;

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
			UserManager.Instanc.AddCoin (amount, true);
			SoundManager.Instanc.playCoinSound ();
			Debug.Log ("Pacēla monētu !!!");
		}
	}
}
