/*
 * Displays the player's name label, which ProfUpdate replaces; Instanc is set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiUserProfile : MonoBehaviour {

	public static UiUserProfile Instanc;

	[SerializeField]Text UserName;

	void Start(){
		Instanc=this;
	}

	public void ProfUpdate(string Name){
		UserName.text=Name;
	}

}
