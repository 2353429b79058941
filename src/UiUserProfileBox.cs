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
		string S=PlayerPrefs.GetString("UserName");
		Input.text=S;
		if(S==string.Empty || S=="Enter Your Name"){
			Input.text="Enter Your Name";
		}
	}

	public void SaveProfile(){
		UserManager.Instanc.SaveUserProfile(Input.text);		
		LobbyNavigatation.Instanc.SetNewLobbyWind(LobbyNavigatation.lobby.RaceMode);
		UiUserProfile.Instanc.ProfUpdate(Input.text);
	}

}
