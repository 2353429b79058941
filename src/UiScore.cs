/*
 * Shows destroyed cars each frame in Arcade, and otherwise rewrites overtakes only when they
 * change. At zero overtakes the label keeps its initial text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiScore : MonoBehaviour {

	[SerializeField]Text TextComp;

	int score;

	// Update is called once per frame
	void Update () {

		if(UserManager.GetGameMode==UserManager.GameMode.Arcade){
			TextComp.text=string.Empty+UserManager.PlayTimeStats.destroid;
		}
		else{
			if(score != UserManager.PlayTimeStats.overtaks){
				TextComp.text=string.Empty+UserManager.PlayTimeStats.overtaks;
				score=UserManager.PlayTimeStats.overtaks;
			}
		}
	}
}
