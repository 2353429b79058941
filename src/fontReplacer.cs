/*
 * loadAllComponts gathers every loaded Text component, inactive ones included, and replaceFont
 * then assigns NewFont to each, so the loader must run first to fill the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class fontReplacer : MonoBehaviour {
	public static fontReplacer Instans;
	
	public Font NewFont;
	public Text[] AllTextComp;

	void Start () 
	{
		Instans = GetComponent<fontReplacer> ();
	}

	public void loadAllComponts()
	{
		AllTextComp = Resources.FindObjectsOfTypeAll<Text> ();
	}

	public void replaceFont()
	{
		if (AllTextComp.Length > 0) {
			foreach (var item in AllTextComp) {
				item.font = NewFont;
			}
		}
	}

}
