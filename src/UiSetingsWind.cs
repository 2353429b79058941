/*
 * Switches the settings popup between its tabs and closes it through UiPopUpManager.
 */
using UnityEngine;

public class UiSetingsWind : MonoBehaviour {

	public static UiSetingsWind Instanc;

	[System.Serializable]
	public class Set{
		public Tabs				WindTab;
		public GameObject		TabObj;				

		public Set (Tabs WindTab, GameObject TabObj){
			this.WindTab = WindTab;
			this.TabObj = TabObj;
		}

		public Set (){}
	}

	public enum Tabs{Navig,Sound};

	[SerializeField]Set[] WindTabs;

	Tabs windTab=Tabs.Navig;
	
	// Use this for initialization
	void Start () {
		Instanc=this;
	}

	void Awake(){
		SetWindType();
	}
	
	/// <summary>
	/// Shows the tabs whose enum value equals tabNr, since an int-backed enum's hash code is its
	/// value: 0 is Navig and 1 is Sound. Every other tab is hidden.
	/// </summary>
	public void SetWindType(int tabNr=0){
		for(int i=0;i<WindTabs.Length;i++){
			WindTabs[i].TabObj.SetActive(false);

			if(WindTabs[i].WindTab.GetHashCode () == tabNr){
				WindTabs[i].TabObj.SetActive(true);
			}
		}
	}

	public void CloseWind(){
		UiPopUpManager.Instanc.ExitPopUpWind(UiPopUpManager.Wind.Setings);
	}
}
