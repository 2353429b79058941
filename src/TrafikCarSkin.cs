/*
 * Picks a body texture for a car mesh, applies it and exposes it as CarSkin, which collision code
 * reads to restore the skin after a hit flash. The player's car, or any car in the 01_CarLoby
 * scene, uses the skin saved under its grandparent's name; other cars take a supplied texture or a
 * random one from _CarSkins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TrafikCarSkin : MonoBehaviour {

    [SerializeField]Transform CarMainTr;

	public Texture CarSkin;

    public skin[] _CarSkins;
    [System.Serializable]
    public class skin {
        public Color CarColor;
        public Texture CarSkin;

        public skin(Color CarColor, Texture CarSkin) {
            this.CarColor = CarColor;
            this.CarSkin = CarSkin;
        }
    }

    string CarName;/// --- Mašīnas nosaukom, lai zautu pie mašīnas skina
    Texture2D ExtraSkin;//---- Mašīnas skins, kurš citos scenārijos tiek padotš.

	// Use this for initialization
	void Start () {
        
	}

    void Awake() {
        // The grandparent object's name keys the saved skin, so the mesh must sit two levels below
        // the car root.
        CarName = transform.parent.parent.name;
        // Applies the skin after a short delay rather than at once.
        Invoke("setCarColor", Time.deltaTime);
    }

    public void SetTexture(Texture2D Skin) { //---- mašīnas skins no Pakāres
        ExtraSkin = Skin;
        Invoke("setCarColor", Time.deltaTime);
    }

    public void SaveUserCarSkin(string SkinName) {
        PlayerPrefs.SetString(CarName + "_skin", SkinName);
        setCarColor();
    }

    void setCarColor() {
        //---- uzliks novartība
        CarSkin = GetComponent<MeshRenderer>().material.mainTexture;

        //---- SYSTEM SAVĒTO
        if (transform.parent.parent.tag == "Player" || SceneManager.GetActiveScene().name == "01_CarLoby") {
            // If several entries share the saved name, the last wins; with no match, the mesh
            // keeps its current texture.
            string SkinName = PlayerPrefs.GetString(CarName + "_skin");
            for (int i = 0; i < _CarSkins.Length; i++) {
                if (_CarSkins[i].CarSkin.name == SkinName) {
                    CarSkin = _CarSkins[i].CarSkin;
                }
            }

        } else
        if (ExtraSkin == null) {
            // Integer Random.Range excludes the upper bound, so every entry can be picked.
            CarSkin = _CarSkins[Random.Range(0, _CarSkins.Length)].CarSkin;
        }else {
            CarSkin = ExtraSkin;
            Debug.Log("SET TARGET SKIN: " + CarSkin.name);
        }

        //--- uzliks
        GetComponent<MeshRenderer>().material.mainTexture = CarSkin;

    }
	
	// Update is called once per frame
	void Update () {

    }
}
