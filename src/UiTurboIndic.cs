/*
 * Finds the player car, then each frame fills its Image with the turbo index, or disables itself
 * when the car's turboStrength is not above zero.
 */
using UnityEngine;
using UnityEngine.UI;

	public class UiTurboIndic : MonoBehaviour {

	private  PlayerCarControl UserInst;
	private Image ImgComp;


	// Use this for initialization
	void Start () {
		GetUserInst ();
	}
	
	/// <summary>
	/// Retries through Invoke until _Inst is found; one further call is also scheduled after it is
	/// found, and it only fetches the Image again.
	/// </summary>
	void GetUserInst(){
		if(!UserInst) {
			UserInst=PlayerCarControl._Inst;
			Invoke("GetUserInst",Time.deltaTime);
			
		}
		
		
		
		ImgComp=GetComponent<Image>();
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if(UserInst){

			// Disabling the object stops Update, so the indicator stays hidden until something
			// re-enables it.
			if(UserInst 	.GetComponent<TraficCarControl>().GetCarStats().turboStrength>0)
				ImgComp.fillAmount=UserInst.GetTurboIndex();
			else gameObject.SetActive(false);


		}
	}
	}
