using UnityEngine;

public class UiEvents : MonoBehaviour
{
    Transform player;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
        
    }
}
