/*
 * Shows the saved figures for one game mode: level, distance, time and destroyed count. Awake
 * calls UpdateInfo, which retries every frame until UserManager.Instanc exists before reading
 * them. The Holder panel starts hidden and is shown only when at least one figure is filled in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiGameMode_Stats : MonoBehaviour {

	[SerializeField]
	GameObject Holder;

	[Header("-------------")]
	[SerializeField]
	string GameModeDescription;
	[SerializeField]
	UserManager.GameMode thisGameMode;

	[SerializeField]
	Text	DescriptionComp;
	[SerializeField]
	Text	LevelComp;
	[SerializeField]
	Text	DistancComp;	
	[SerializeField]
	Text	TimeComp;
	[SerializeField]
	Text	DestroidCarsComp;

	int	hors;
	QwestManager.qtime Clock = new QwestManager.qtime();

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable(){
	}

	void Awake(){
		UpdateInfo();
	}

	void UpdateInfo(){
		Holder.SetActive(false);
		if(!UserManager.Instanc)
		{
			Invoke("UpdateInfo",Time.deltaTime);
			return;
		}

		// One is added to the saved value, so a missing key, read as 0, displays as level 1.
		int    LevelMade	= PlayerPrefs.GetInt("LatestLevel"+thisGameMode.ToString())+1;
		float  Distanc		= UserManager.Instanc.GetGameModeStats(thisGameMode).distanc;
		int    GameTime		= UserManager.Instanc.GetGameModeStats(thisGameMode).time;
		int    Destroid		= UserManager.Instanc.GetGameModeStats(thisGameMode).destroid;
			
		if(DescriptionComp){
			DescriptionComp.text	= GameModeDescription;
		}

		if(LevelComp && LevelMade>0 && Distanc>0){
			Holder.SetActive(true);
			LevelComp.text			= LevelMade+".";
		}

		if(DistancComp && Distanc>0){
			Holder.SetActive(true);
			DistancComp.text		= Distanc.ToString(".00")+"Km";
		}

		if(TimeComp && GameTime>0){
			Holder.SetActive(true);
			string TimeString = string.Empty;

			// Converts whole seconds into hours, minutes and seconds by counting up one second at
			// a time. For example, 3725 becomes 1 h 2 min 5 s and shows "01:02:05", while 125
			// shows "02:05".
			for(;GameTime>0;GameTime--)
			{
				Clock.sec++;
				if(Clock.sec>59)
				{
					Clock.min++;
					Clock.sec=0;
				}
				
				if(Clock.min>59)
				{
					hors++;
					Clock.min=0;					
				}
			}

			if(hors>0){
				TimeString	= hors.ToString("00")+":"+Clock.min.ToString("00")+":"+Clock.sec.ToString("00")+string.Empty;
			}
			else{
				TimeString	= Clock.min.ToString("00")+":"+Clock.sec.ToString("00")+string.Empty;	
			}

			TimeComp.text = TimeString;
		}

		if(DestroidCarsComp && Destroid>0){
			Holder.SetActive(true);
			DestroidCarsComp.text	= Destroid.ToString();
		}

	}

	void Update () {
	
	}
}
