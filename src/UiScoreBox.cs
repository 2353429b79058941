/*
 * Registers itself as the static Instanc and, on enable, reads the saved play mode to hide
 * score-point entries in TimeTrial and FreeRide modes, also raising the box in TimeTrial.
 */
using UnityEngine;

public class UiScoreBox : MonoBehaviour {

	public static UiScoreBox Instanc;

	[SerializeField]
	private  uiRect[] UserScors;

	void Start () {
		// Set in Start, which runs after OnEnable, so code reading Instanc earlier gets null or an
		// older instance.
		Instanc = this;
	}
	void OnEnable(){
		// GetInt returns 0 for a missing key, which casts to the GameMode member with value 0.
		UserManager.GameMode playMode=(UserManager.GameMode)PlayerPrefs.GetInt ("UserPlayMode");
		if(playMode==UserManager.GameMode.TimeTrial){
			// Vector3 converts to the Vector2 anchoredPosition, placing the box 100 units up.
			GetComponent<RectTransform>().anchoredPosition=Vector3.up*100;
			for (int i = 0; i < UserScors.Length; i++) {
				// Entries are only switched off here; nothing in this class turns them back on.
				if(UserScors[i].Type== type.ScorePoints ) UserScors[i].rect.gameObject.SetActive(false);
			}
		}
		if(playMode==UserManager.GameMode.FreeRide){
			for (int i = 0; i < UserScors.Length; i++) {
				if(UserScors[i].Type== type.ScorePoints ) UserScors[i].rect.gameObject.SetActive(false);
			}

		}
	}
	void Update () {
	
	}

	[System.Serializable]
	public class uiRect{
		public bool  active;
		public type Type;
		public RectTransform rect;

		public uiRect(bool  active,type Type,RectTransform rect){
			this.active=active;
			this.Type=Type;
			this.rect=rect;
		}
	}

	public enum type{
		NULL,
		Distanc,
		Time,
		ScorePoints
	}

}
