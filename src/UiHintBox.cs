/*
 * Slides a result box in from 200 units to the left when the recorded top speed changes and shows
 * the new value. On frames when the value stays the same, the box slides back out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiHintBox : MonoBehaviour
{
    [SerializeField] private Text ResultTextBox;
    private Vector3 StartPos;
    private Vector3 RestPos;
    float move;
    void Start()
    {
        RestPos = gameObject.GetComponent<RectTransform>().localPosition;
        StartPos = RestPos - Vector3.right * 200;
        gameObject.GetComponent<RectTransform>().localPosition = StartPos;
    }

    void Update()
    {
        if(UserManager.PlayTimeStats.highspeed > 0)
        {
            float newResult = UserManager.PlayTimeStats.highspeed;
            if (newResult != move)
            {
                // Each call moves deltaTime × 6 of the remaining distance, about 10% per frame at
                // 60 fps.
                gameObject.GetComponent<RectTransform>().localPosition = Vector3.Lerp(gameObject.GetComponent<RectTransform>().localPosition , RestPos, Time.deltaTime * 6);
                // The ".00" format drops a zero integer part, so 7.5 shows as "7.50s." and 0.25 as
                // ".25s.".
                ResultTextBox.text = newResult.ToString(".00") + "s.";
                move = newResult;
            }
            else
            { gameObject.GetComponent<RectTransform>().localPosition = Vector3.Lerp(gameObject.GetComponent<RectTransform>().localPosition, StartPos, Time.deltaTime * 6); }
        }
        
    }
}
