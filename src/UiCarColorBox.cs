/*
 * Stores one skin name set by the garage view and applies it whenever setCarColor is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiCarColorBox : MonoBehaviour {

	string carSkinName;

	public void setCarColor(){
		UiGarageCarInfo.Instanc.ApplayCarSkin(carSkinName);
	}

	public void setSkinName(string name){
		carSkinName=name;
	}
}
