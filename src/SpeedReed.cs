/*
 * Writes the parent traffic car's current speed into this object's 3D text every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpeedReed : MonoBehaviour
{
    [SerializeField]
    TraficCarControl thisControler;
    [SerializeField]
    private TextMesh text3DComp;
    // Use this for initialization
    void Start()
    {
        thisControler =this.transform.parent.GetComponent<TraficCarControl>();
        text3DComp = this.GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        text3DComp.text = string.Empty + thisControler.GetActualSpeed();
    }
}
