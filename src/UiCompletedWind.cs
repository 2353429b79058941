/*
 * Fills the completion window once in Awake with the run's overtakes as score, collected coins and
 * distance to two decimals in kilometres.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiCompletedWind : MonoBehaviour {

	[SerializeField]Text DistancTextComp;
	[SerializeField]Text ScoreTextComp;
	[SerializeField]Text CointTextComp;
	
	int score;
	float distanc;
	int coint;

	void Start () {
	
	}

	void Awake(){
		
		score=UserManager.PlayTimeStats.overtaks;		
		ScoreTextComp.text=string.Empty+score;
		
		coint=UserManager.PlayTimeStats.coins;
		CointTextComp.text=string.Empty+coint;
		
		distanc	= UserManager.PlayTimeStats.distanc;

		DistancTextComp.text=string.Empty+distanc.ToString("0.00")+"Km";
		
	}

}
