/*
 * Keeps a marker two units above the car passed to SetTarget. While that point lies inside the
 * camera viewport, the marker tracks it and its first child is shown; outside the viewport, only x
 * keeps tracking.
 */
using UnityEngine;

public class TargetCarIndicator : MonoBehaviour {

    Transform Master;
    GameObject Mark;

    Vector2 scr = new Vector2();
    Vector3 exitPos;

    void Start () {
        scr.x = Screen.width;
        scr.y = Screen.height;
        Mark = transform.GetChild(0).gameObject;
        Mark.SetActive(false);
    }

    // Update is called once per frame
    void Update () {

        if (Master){
            Vector3 newPos = Master.position + Vector3.up * 2;

            Vector2 targetPos = Camera.main.WorldToViewportPoint(newPos);

            if(targetPos.y > 0 && targetPos.y < 1 && targetPos.x > 0 && targetPos.x < 1){
                exitPos = newPos;
                Mark.SetActive(true);
            }else{
                // Off screen, y and z stay at the last in-view point, which is zero before the
                // first in-view frame.
                newPos.y = exitPos.y;
                newPos.z = exitPos.z;
            }
            transform.position = newPos;
        }

    }

    public void SetTarget(GameObject target){
        Master = target.transform;
    }

}
