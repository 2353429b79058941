/*
 * Shows a shop entry for one car in the garage. ShowInfo finds the car by name, and UpdateInfo
 * fills in its name, price, stat bars and the Play/Buy buttons. SetCarScins then fills the color
 * swatches from the lobby car's skin component. Each swatch's UiCarColorBox calls back into
 * ApplayCarSkin, and BuyCar spends coins and refreshes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiGarageCarInfo : MonoBehaviour {

	/// <summary>
	/// Set in Start, so swatches can reach this view only after Start has run.
	/// </summary>
	public static UiGarageCarInfo Instanc;
	public enum garagTab{Null,Profile,Style};


	[Header("-- Auto --")]
	[SerializeField]Text NameComp;
	[SerializeField]Text PriceComp;

	[Header("-- Properties / Style --")]
	[SerializeField]GameObject PropertiesBox;
	[SerializeField]GameObject StyleBox;

	[Header("-- Progresa Joslas --")]
	[SerializeField]Image HitPointBar;
	[SerializeField]Image AxelerBar;
	[SerializeField]Image Agility;
	[SerializeField]Image Boost;
	[SerializeField]Image Turbo;

	[Header("-- Pogas --")]
	[SerializeField]GameObject PlayButton;
	[SerializeField]GameObject BuyButton;

	[Header("-- INFO --")]
	[SerializeField]
	CarSetings.trafic aboutCar;

	Google.Traker GoogleTraker;

	TrafikCarSkin carSkinControler;

	void Start(){
		Instanc=this;
	}

	void Awake(){
		GoogleTraker=GameObject.Find("GoogleTraker").GetComponent<Google.Traker>();

		PropertiesBox.SetActive(true);
		StyleBox.SetActive(false);
	}

	void ChekIfLoaded(){

	}
		

	/// <summary>
	/// Searches police, then racer, then traffic sets, and the first name match wins. An unknown
	/// name leaves the current car and display unchanged.
	/// </summary>
	public void ShowInfo(string CarName)
	{
		
		for(int i=0; i<InGame.Loader._Inst.PoliceCarSet.Length; i++){
			if(CarName==InGame.Loader._Inst.PoliceCarSet[i].Name){
				aboutCar=InGame.Loader._Inst.PoliceCarSet[i];
				UpdateInfo ();
				return;
			}
		}
		
		for(int i=0; i<InGame.Loader._Inst.RacerCarSet.Length; i++){
			if(CarName==InGame.Loader._Inst.RacerCarSet[i].Name){
				aboutCar=InGame.Loader._Inst.RacerCarSet[i];
				UpdateInfo ();
				return;
			}
		}

		for(int i=0; i<InGame.Loader._Inst.TrafickCarSet.Length; i++){
			if(CarName==InGame.Loader._Inst.TrafickCarSet[i].Name){
				aboutCar=InGame.Loader._Inst.TrafickCarSet[i];
				UpdateInfo ();
				return;
			}
		}
	}

	void UpdateInfo(){
		NameComp.text=aboutCar.carStoreInfo.name;
		PriceComp.text=aboutCar.carStoreInfo.price.ToString();

		// Hit points are scaled against 400 to fill the bar, so 300 hit points gives 0.75 and
		// anything above 400 fills it completely. The other stats are used directly as fill
		// fractions.
		float maxHitPoint = 400;

		float healphPercent=aboutCar.CarEngane.maxHitpoints/maxHitPoint;
						
		HitPointBar.	fillAmount	=healphPercent;
		AxelerBar.		fillAmount	=aboutCar.CarEngane.axelStrength;
		Agility.		fillAmount	=aboutCar.CarEngane.agility;
		Boost.			fillAmount	=aboutCar.CarEngane.boostStrength;
		Turbo.			fillAmount	=aboutCar.CarEngane.turboStrength;

		if(aboutCar.carStoreInfo.userOwns){
			PlayButton.SetActive(true);
			BuyButton.SetActive(false);
		}
		else{
			PlayButton.SetActive(false);
			BuyButton.SetActive(true);
		}

		SetCarScins();
	}

	void SetCarScins(){
		// Without a lobby car this returns early, leaving the swatches and the skin controller
		// from the previous car as they were.
		if(!SelectCar.Instanc.LobbyCar()){
			return;
		}
		
		Transform TrfikCar=SelectCar.Instanc.LobbyCar().transform.GetChild(0);

		UiCarColors _CarColors = StyleBox.GetComponent<UiCarColors>();
		TrafikCarSkin _CarSkinControler=null;
		
		// Looks only at the first child's children named "SimpleCare"; if several match, the last
		// one is used.
		foreach(Transform t in TrfikCar){
			if(t.name=="SimpleCare" && t.GetComponent<TrafikCarSkin>()){
				_CarSkinControler = t.GetComponent<TrafikCarSkin>();
			}
		}
		
		carSkinControler=_CarSkinControler;
		
		for(int i=0;i<_CarColors.ColorRect.Count;i++)
		{
			if(carSkinControler){
				_CarColors.ColorRect[i].gameObject.SetActive(true);
			}
			else{
				_CarColors.ColorRect[i].gameObject.SetActive(false);
			}
		}
		
		
		// One swatch per skin: with 3 skins and 5 swatches, swatches 0 to 2 get each skin's color
		// and name, and swatches 3 and 4 are hidden.
		if(carSkinControler){
			for(int i=0;i<_CarColors.ColorRect.Count;i++)
			{
				if(i<carSkinControler._CarSkins.Length){
					_CarColors.ColorRect[i].gameObject.SetActive(true);
					_CarColors.ColorRect[i].GetComponent<Image>().color=carSkinControler._CarSkins[i].CarColor;
					_CarColors.ColorRect[i].GetComponent<UiCarColorBox>().setSkinName(carSkinControler._CarSkins[i].CarSkin.name);
				}
				else{
					_CarColors.ColorRect[i].gameObject.SetActive(false);
				}
			}
		}		
	}

	/// <summary>
	/// Needs carSkinControler from an earlier SetCarScins; the skin is saved only when the name
	/// matches one of that controller's skins.
	/// </summary>
	public void ApplayCarSkin(string skinName){
		for(int i=0;i<carSkinControler._CarSkins.Length;i++)
		{
			if(skinName==carSkinControler._CarSkins[i].CarSkin.name){
				carSkinControler.SaveUserCarSkin(skinName);
				GoogleTraker.LogScreen("Viewing CarSkin ("+skinName+")");
				break;
			}
		}
	}

	public void BuyCar(){
		// Ownership is saved under the car name plus "_UserOwns" and set on the in-memory entry
		// before coins are removed. Either way, UpdateInfo then switches Play and Buy to match.
		if(UserManager.UserStats.coins>=aboutCar.carStoreInfo.price){
			PlayerPrefsX.SetBool(aboutCar.Name+"_UserOwns",true);
			aboutCar.carStoreInfo.userOwns=true;
			UserManager.Instanc.RemuveCoin(aboutCar.carStoreInfo.price);		

			GoogleTraker.LogEvent("MENU","User bought ("+aboutCar.carStoreInfo.name+") car for "+aboutCar.carStoreInfo.price+" coins.",string.Empty,1);
		}
		else{
			GoogleTraker.LogEvent("MENU","User trying to buy ("+aboutCar.carStoreInfo.name+") car for "+aboutCar.carStoreInfo.price+" coins.",string.Empty,1);
		}

		UpdateInfo();
	}

	/// <summary>
	/// Both boxes are hidden first, so garagTab.Null leaves neither visible.
	/// </summary>
	public void swichTabs(garagTab openTab){
		PropertiesBox.SetActive(false);
		StyleBox.SetActive(false);

		switch(openTab){
		case garagTab.Profile:PropertiesBox.SetActive(true);break;
		case garagTab.Style:StyleBox.SetActive(true);break;
		}
	}

	void Update () {
	
	}
}
