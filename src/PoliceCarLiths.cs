using UnityEngine;

public class PoliceCarLiths : MonoBehaviour {

	[SerializeField] GameObject[] Liths;

	public void Enable(bool on)
	{
		for (int i = 0; i < Liths.Length; i++) {
			Liths[i].SetActive(on);
		}
	}
}
