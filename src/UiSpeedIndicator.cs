/*
 * Waits for the player car, then each frame smooths its speed into a three-sprite digit readout,
 * fills a bar from the RPM index, shows the gear, and lights an overdrive icon at high RPM while
 * input is given.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UiSpeedIndicator : MonoBehaviour {
		
	[SerializeField] private	RectTransform speedProgresBar;
	[SerializeField]private		speedID speedType;
	[SerializeField]private		Image digitImg1;
	[SerializeField]private		Image digitImg2;
	[SerializeField]private		Image digitImg3;
	[SerializeField]private		Sprite[] AllDigits;
	[SerializeField]private		Image OverDriveIndic;


	
	[SerializeField]private		Text GearTextComp;
	[Header("...")]
	[SerializeField] private 	Sprite imgKMH;
	[SerializeField] private	Sprite imgMPH;
	





	private TraficCarControl PlayerCarControler;
	private int sID=0;
	private float rotAngle=0;
	private float actSpeed=0;
	private float blincTime;

	public enum speedID{
		KMH,
		MPH
	}


	float Rate=1;
	void Start () {
	}

	void Awake () {
	
	}
		


	void OnEnable () {
	StartCoroutine(GetPlayer());
	}

	/// <summary>
	/// The wait lasts the previous frame's deltaTime; if no player exists yet, it starts a fresh
	/// copy of itself and ends this one.
	/// </summary>
	IEnumerator GetPlayer(){
		yield return new WaitForSeconds(Time.deltaTime);
		if(!PlayerCarControl._Inst) {
			StartCoroutine(GetPlayer());
			yield break;
		}
		PlayerCarControler=		PlayerCarControl._Inst.gameObject.GetComponent<TraficCarControl>(); 
		SetIndic();
	}


	void SetIndic () {
		// rotAngle is 180 minus 240 times the speed index, so an index of 0.5 gives 60.
		rotAngle=-(-180+(240*PlayerCarControler.GetSpeedIndex()));
		if(speedType==speedID.KMH){Rate=1;}
		// 0.62 converts km/h to mph; Rate is chosen once here, so changing speedType later has no
		// effect.
		if(speedType==speedID.MPH){Rate=0.62f;}
	}



	void Update () {
		if(PlayerCarControler){
			// t is deltaTime*22, about 0.37 at 60 fps, and Mathf.Lerp clamps t at 1 on slow
			// frames; the smoothed value is also published to UserManager.inGameSpeed.
			actSpeed=Mathf.Lerp(actSpeed,PlayerCarControler.GetActualSpeed()*Rate,Time.deltaTime*22);
			UserManager.inGameSpeed=actSpeed;
			sID=Mathf.RoundToInt( actSpeed);

			int digit1=0;
			int digit2=0;
			int digit3=0;
			// Digits are read from the right: 87 gives 7, 8 and 0, and 1234 shows only 2, 3 and 4;
			// a negative value shows all zeros. AllDigits needs sprites for 0 to 9.
			string numStr=sID.ToString();
			char[] digitChars = numStr.ToCharArray();
			if(sID>=0){
			digit1=int.Parse(digitChars[digitChars.Length-1].ToString());
			}
			if(sID>=10){
			digit2=int.Parse(digitChars[digitChars.Length-2].ToString());
			}
			if(sID>=100){
			digit3=int.Parse(digitChars[digitChars.Length-3].ToString());
			}
			 digitImg1.sprite=AllDigits[digit1];
			 digitImg2.sprite=AllDigits[digit2];
			 digitImg3.sprite=AllDigits[digit3];


			speedProgresBar.GetComponent<Image>().fillAmount=PlayerCarControler.GetRpmIndex();


			GearTextComp.text=PlayerCarControler.GetGear().ToString() ;

			// The icon shows only while the RPM index is above 0.7 and UserInput() returns true.
			if(PlayerCarControler.GetRpmIndex()>0.7f && PlayerCarControl._Inst.UserInput()){
				OverDriveIndic.enabled=true;
			}else{
				OverDriveIndic.enabled=false;
			}
		}


	}

}
