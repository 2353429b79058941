using UnityEngine;
using UnityEngine.UI;

public class UiDistanc : MonoBehaviour {

	public static UiDistanc Instanc;

	[SerializeField]Text TextComp;

	void Awake () {
		Instanc = this;
	}

	void Update () {
		TextComp.text=string.Empty+distTrawelt().ToString("0.00")+"Km";
	}

	public float distTrawelt(){
		if (!TileManager.Instanc)
			return 0;
		return TileManager.Instanc.GetTravelDistance();
	}
}
