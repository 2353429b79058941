/*
 * Sets a label to the current game mode's name once in Awake; any other mode leaves it empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiModText : MonoBehaviour {

	[SerializeField]Text TextComp;

	void Start () {
	
	}

	void Awake(){
		string tekst=string.Empty;

		if(UserManager.GetGameMode==UserManager.GameMode.Arcade){
			tekst="ARCADE";
		}

		if(UserManager.GetGameMode==UserManager.GameMode.FreeRide){
			tekst="FREE RIDE";
		}

		if(UserManager.GetGameMode==UserManager.GameMode.TimeTrial){
			tekst="TIME TRIAL";
		}

		TextComp.text=tekst;
	}
	
}
