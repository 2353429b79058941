using UnityEngine;

public class FixRot : MonoBehaviour {

    [SerializeField] private Vector3 rotDir;
    public float startAngle = 20;
	// Use this for initialization
	void Start () {
        transform.eulerAngles = (rotDir * startAngle);
    }
	
	// Update is called once per frame
	void Update () {
        transform.eulerAngles += rotDir;
    }
}
