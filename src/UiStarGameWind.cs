/*
 * Runs the pre-race window. On enable it shows the active quest's title and text and, a frame
 * later, marks the game not ready. The first tap or Space press starts a countdown, after which
 * StartGame marks the game ready and closes the Start popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiStarGameWind : MonoBehaviour {

	public static UiStarGameWind Instanc;

	[SerializeField]
	RectTransform InfoRect;
	[SerializeField]
	Text InfoTitle;
	[SerializeField]
	Text InfoMesage;

	[Header(".......")]
	[SerializeField]RectTransform CountRect;

	bool startCount;
	float time;

	int Count=3;
	string mesage=string.Empty;
		
	// Use this for initialization
	void Start (){
		Instanc=this;
	}

	void OnEnable(){
		CountRect.gameObject.SetActive(false);
		InfoRect.gameObject.SetActive(true);

		Invoke("onLateEnable",Time.deltaTime);
	}

	void onLateEnable(){
		UserManager.Instanc.SetGameReady(false);
	}

	void Awake(){
	}
	
	// Update is called once per frame
	void Update () {


		if(Application.isMobilePlatform){
		// startCount latches, so holding or repeating input starts the countdown only once.
		if(Input.touchCount>0 && startCount==false){
			Invoke("CountBeforStart",Time.deltaTime);
			startCount=true;
		}
		}
		else{
		if(Input.GetKeyDown(KeyCode.Space) && startCount==false){
			Invoke("CountBeforStart",Time.deltaTime);
			startCount=true;
		}
		}

		// Rewritten only when the quest name or description differs from what is shown.
		if(InfoTitle.text!=QwestManager.Instanc.GetActiveQwest().Name ||
			InfoMesage.text!=QwestManager.Instanc.GetActiveQwest().Description)
		{
			InfoTitle.text=QwestManager.Instanc.GetActiveQwest().Name;
			InfoMesage.text=QwestManager.Instanc.GetActiveQwest().Description;
		}
	}

	void CountBeforStart(){
		CountRect.gameObject.SetActive(true);
		InfoRect.gameObject.SetActive(false);

		// Trace: the first three calls show "03", "02" and "01" 0.7 s apart, the fourth shows
		// "GO!", and the game starts 1 s after that.
		if(Count>0){
			mesage=Count.ToString("00");
			Invoke("CountBeforStart",0.7f);
			CountRect.GetComponent<Animation>().Play();
			Count--;
		}
		else{
			Invoke("StartGame",1f);
			mesage="GO!";
			CountRect.GetComponent<Animation>().Play();
		}			
		CountRect.GetComponent<Text>().text=mesage;
	}

	void StartGame(){
		UserManager.Instanc.SetGameReady(true);
		UiPopUpManager.Instanc.ExitPopUpWind(UiPopUpManager.Wind.Start);
	}
}
