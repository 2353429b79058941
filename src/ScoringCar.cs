using UnityEngine;

public class ScoringCar : MonoBehaviour {

	Transform player;
	bool overtaken = false;

	void Update () {
		if (!player) {
			if (GameObject.FindWithTag ("Player"))
				player = GameObject.FindWithTag ("Player").transform;
			return;
		}

		//---- spēlētajs apdzina šo auto
		if (!overtaken && transform.position.z < player.position.z) {
			overtaken = true;
			UserManager.Instanc.AddOvertak (1);
		}
	}
}
