/*
 * Keeps popup windows as a stack. AllWindList registers each window type with its GameObject, and
 * AllOpentWindList holds the opened ones in order, with only the newest visible. OpenWind hides
 * every open window before showing the requested one. ExitPopUpWind removes windows and re-shows
 * whichever is then on top, or calls UiButtonExt._Inst.PouseGameTime when nothing is left open and
 * time is stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UiPopUpManager : MonoBehaviour {
	
	public static UiPopUpManager Instanc;

	[System.Serializable]
    public class UiWind
    {
		public Wind				windType;
		public GameObject		windTransform;
		public bool				isOpen;

		public UiWind(Wind windType,GameObject windTransform,bool isOpen){
			this.windType=windType;
			this.windTransform=windTransform;
			this.isOpen=isOpen;
		}

		public UiWind(){}
    }

	public enum Wind{Null,GameOver,Complete,Setings,Start};

	bool EnyWindOpen;

	[SerializeField]List<UiWind> AllWindList			= new List<UiWind>();
	[SerializeField]List<UiWind> AllOpentWindList		= new List<UiWind>();

	void Start () {
		Instanc=this;
		// Start runs after Awake, so this call with Wind.Null closes every open window, including
		// the Start window Awake opened.
		ExitPopUpWind();
	}

	void Awake(){
		OpenWind(Wind.Start);

		Debug.Log("ATVERAM STARTA LOGU!!!");
	}

	public void OpenWind(Wind WindType){
		for(int i=0;i<AllWindList.Count;i++){
			// Every registered entry of this type is opened. Entries are compared by reference, so
			// one already in the open list is re-shown but not added again.
			if(AllWindList[i].windType==WindType){
				bool AlrOpen=false;
				
				if(AllOpentWindList.Count>0){
					for(int y = 0;y<AllOpentWindList.Count;y++){
						if(AllWindList[i]==AllOpentWindList[y]){
							AlrOpen=true;
						}
						if(y<AllOpentWindList.Count){
							AllOpentWindList[y].isOpen=false;
							AllOpentWindList[y].windTransform.SetActive(false);
						}
					}
					
					if(!AlrOpen){
						AllOpentWindList.Add(AllWindList[i]);
					}
					AllWindList[i].isOpen=true;
					AllWindList[i].windTransform.SetActive(true);
				}
				else{
					AllWindList[i].isOpen=true;
					AllWindList[i].windTransform.SetActive(true);
					AllOpentWindList.Add(AllWindList[i]);
				}
			}
		}
	}

	void Update () {

	}

    /// <summary>
    /// Example: after opening Setings and then GameOver, the list is [Setings, GameOver] with
    /// Setings hidden. Exiting GameOver removes it and shows Setings again.
    /// </summary>
    public void ExitPopUpWind(Wind windType = Wind.Null)
    {
        if (AllOpentWindList.Count > 0)
        {
            for (int i = 0; i < AllOpentWindList.Count; i++)
            {
                if (windType == Wind.Null)
                {
                    AllOpentWindList[i].isOpen = false;
                    AllOpentWindList[i].windTransform.SetActive(false);
                    AllOpentWindList.Remove(AllOpentWindList[i]);
                    // Stepping the index back after Remove keeps the entry that shifted into this
                    // slot from being skipped.
                    i--;
                }
                else
                {
                    if (AllOpentWindList[i].windType == windType)
                    {
                        AllOpentWindList[i].isOpen = false;
                        AllOpentWindList[i].windTransform.SetActive(false);
                        AllOpentWindList.Remove(AllOpentWindList[i]);
                        i--;
                    }
                }
            }
        }

        if (Time.timeScale == 0 && AllOpentWindList.Count == 0)
        {
            UiButtonExt._Inst.PouseGameTime();
        }
        else if (AllOpentWindList.Count > 0)
        {
            AllOpentWindList[AllOpentWindList.Count - 1].isOpen = true;
            AllOpentWindList[AllOpentWindList.Count - 1].windTransform.SetActive(true);
        }
    }
			
	/// <summary>
	/// Counts a window as open while it is in the list, even when a newer window hides it.
	/// </summary>
	bool IsPopUpWindOpen(Wind windType){
		bool isOpen=false;

		for(int i=0;i<AllOpentWindList.Count;i++){
			if(windType==AllOpentWindList[i].windType){
				isOpen=true;
			}
		}

		return isOpen;
	}

	public bool GameOverWindOpen(){
		return IsPopUpWindOpen(Wind.GameOver);
	}

	public bool SetingsWindOpen(){
		return IsPopUpWindOpen(Wind.Setings);
	}

	public bool CompleteWindOpen(){
		return IsPopUpWindOpen (Wind.Complete);
	}

	public bool isEnyWindOpen(){
		return AllOpentWindList.Count>0;
	}
}
