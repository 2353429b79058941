using UnityEngine;

public class ConstantTransform : MonoBehaviour {

    [SerializeField] TextMesh ScoreTextComp;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
        transform.position += Vector3.up * Time.deltaTime * 10;
    }

    public void SetCount(int count) {
        ScoreTextComp.text = string.Empty + count;
    }
}
