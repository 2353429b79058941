/*
 * Scales this RectTransform once by screen size over 1280×720; for example, 1920×1080 gives 1.5 on
 * both axes.
 */
using UnityEngine;

public class UiResceal_ : MonoBehaviour {

	Vector2 activScr;
	Vector2 defoltScr;

	void Start(){
		activScr.x=Screen.width;
		activScr.y=Screen.height;
		
		defoltScr.x=1280;
		defoltScr.y=720;
		
		Vector2 proportion=Vector2.one;
		proportion.x= activScr.x/defoltScr.x;
		proportion.y=activScr.y/defoltScr.y;

		GetComponent<RectTransform>().localScale=proportion;
	}



	void Update () {
	
	}
}
