using UnityEngine;

public class CarMark : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.GetChild(0).eulerAngles = Vector3.right * 90;
		transform.localScale = Vector3.one * 0.6f; 

		if (transform.parent.GetComponent<TraficCarControl> ().GetHitpoints () <= 0)
			Destroy (gameObject);
	}
}
