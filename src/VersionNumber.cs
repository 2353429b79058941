using UnityEngine;

/// <summary>
/// Draws VersionName in the bottom-left corner with OnGUI until the component removes itself after
/// 20 seconds. Only the first instance is kept, and any later one destroys its whole GameObject.
/// </summary>
public class VersionNumber : MonoBehaviour {
	public static VersionNumber Instanc;
	public string VersionName;

	[SerializeField] Font font;
	Rect position = new Rect(0f, 0f, 400f, 25f);
	[SerializeField] int fontSize = 14;
	// Use this for initialization
	void Start () {
		if (!Instanc)
			Instanc = this;
		else {
			Destroy (gameObject);
		}

		Destroy (this, 20f); 

		position.x = 10;
		position.y = Screen.height - position.height; 
	}
	
	void OnGUI () {
		GUI.skin.label.font = font;
		GUI.skin.label.fontSize = fontSize;
		GUI.contentColor = Color.white;
		GUI.Label(position, VersionName);
	}
}
