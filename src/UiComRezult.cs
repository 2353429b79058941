/*
 * Fills the end-of-run results panel. Awake writes the run's distance, overtakes, top speed, quest
 * status and mode icon once. OnEnable then starts a timed chain of countCoint calls that reveals
 * each coin reward with its row animation, one stage every 0.4 s. After the last stage the cached
 * total is paid out once, guarded by RecivdReward.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiComRezult : MonoBehaviour {

	/// <summary>
	/// About - Komponenti
	/// </summary>
	[Header("--- Komponenti - Rezult ---")]

	[SerializeField]Text rDistanc;
	[SerializeField]Text rOvertake;
	[SerializeField]Text rHighSpeed;
	[SerializeField]Text rMissin;

	[Header("--- Komponenti - Coins for ---")]

	[SerializeField]Text cDistanc;
	[SerializeField]Text cOvertake;
	[SerializeField]Text cHighSpeed;
	[SerializeField]Text cMissin;

	[Header("--- ---")]
	[SerializeField]Text Total;

	[Header("--- Game Mode Iconas ---")]
	[SerializeField]
	Image    iconImageComp;
	[SerializeField]
	Sprite   FreeRideIcon;
	[SerializeField]
	Sprite   TimeTrialIcon;
	[SerializeField]
	Sprite   ArcadeIcon;

	/// <summary>
	/// Set after the payout so a later pass through the final branch adds no more coins.
	/// </summary>
	bool RecivdReward;

	int distancRew;
	int overtakeRew;
	int hiSpeedRew;
	int MissAcomplisht;
	int CointsTotal;

	/// <summary>
	/// Current stage of the reveal; nothing here resets it on re-enable, so a re-enabled panel
	/// resumes at the last stage.
	/// </summary>
	int step;

	string QwestCommpleat="Ok";

    void Awake()
    {

        // Shows "OK" only when the active quest part is completed in Time Trial or Arcade; Free
        // Ride always shows "...".
        if (QwestManager.Instanc.GetActiveQwest().Parts[QwestManager.Instanc.GetQwestPartNr()].Completed &&
            (UserManager.GetGameMode == UserManager.GameMode.TimeTrial ||
            UserManager.GetGameMode == UserManager.GameMode.Arcade))
        {
            QwestCommpleat = "OK";
        }
        else
        {
            QwestCommpleat = "...";
        }

        rDistanc.text = UserManager.PlayTimeStats.distanc.ToString(".00") + "Km";
        rOvertake.text = UserManager.PlayTimeStats.overtaks.ToString();
        rHighSpeed.text = UserManager.PlayTimeStats.highspeed.ToString("0.00");
        rMissin.text = QwestCommpleat;

        if (UserManager.GetGameMode == UserManager.GameMode.FreeRide)
        {
            iconImageComp.sprite = FreeRideIcon;
        }

        if (UserManager.GetGameMode == UserManager.GameMode.TimeTrial)
        {
            iconImageComp.sprite = TimeTrialIcon;
        }

        if (UserManager.GetGameMode == UserManager.GameMode.Arcade)
        {
            iconImageComp.sprite = ArcadeIcon;
        }
    }

	void OnEnable(){
		Invoke("countCoint",0.4f);	
	}

	/// <summary>
	/// Stages 0 to 4 each read one reward figure, show it and play its row's animation; stage 5
	/// shows nothing, and stage 6 pays out.
	/// </summary>
	void countCoint(){
		switch(step){
		case 0:
			distancRew      		= UserManager.Instanc.GetReward().distancRew;
			cDistanc.text			= string.Empty+distancRew;
			cDistanc.transform.parent.GetComponent<Animation>().Play();
			break;
		case 1:
			overtakeRew     		= UserManager.Instanc.GetReward().overtakeRew;
			cOvertake.text			= string.Empty+overtakeRew;
			cOvertake.transform.parent.GetComponent<Animation>().Play();
			break;
		case 2:
			hiSpeedRew          	= UserManager.Instanc.GetReward().hiSpeedRew;
			cHighSpeed.text			= string.Empty+hiSpeedRew;
			cHighSpeed.transform.parent.GetComponent<Animation>().Play();
			break;
		case 3:
			MissAcomplisht			= UserManager.Instanc.GetReward().MissAcomplisht;
			cMissin.text			= string.Empty+MissAcomplisht;
			cMissin.transform.parent.GetComponent<Animation>().Play();
			break;
		case 4:
			CointsTotal      		= UserManager.Instanc.GetTotalReward();
			Total.text				= string.Empty+CointsTotal;
			Total.transform.parent.GetComponent<Animation>().Play();
			break;
		}
	
		// Trace: the first call comes 0.4 s after enabling, and steps 0 to 5 each schedule the
		// next call. The seventh call, about 2.8 s in, therefore sees step 6 and takes the payout
		// branch.
		if(step<6){
			Invoke("countCoint",0.4f);
			step++;
		}
		else{
			if(!RecivdReward){
				// The total was already cached in CointsTotal at stage 4, so resetting the run
				// reward first doesn't change the amount added.
				UserManager.Instanc.resetGamePlayReward();
				
				UserManager.Instanc.AddCoin(CointsTotal);
				
				RecivdReward=true;
			}
		}	
	}
}
