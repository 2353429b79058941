/*
 * Loads the saved name into an input field, falling back to placeholder text. SaveProfile stores
 * the name, opens the race-mode lobby and updates the profile label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiUserProfileBox : MonoBehaviour {

	public static UiUserProfileBox Instanc;

	[SerializeField]
	InputField Input;

	void Start(){
		Instanc=this;
	}
											
	void Awake(){
		string userName=PlayerPrefs.GetString("UserName");
		Input.text=userName;
		if(userName==string.Empty || userName=="Enter Your Name"){
			Input.text="Enter Your Name";
		}
	}

	public void SaveProfile(){
		UserManager.Instanc.SaveUserProfile(Input.text);		
		LobbyNavigatation.Instanc.SetNewLobbyWind(LobbyNavigatation.lobby.RaceMode);
		UiUserProfile.Instanc.ProfUpdate(Input.text);
	}

}
