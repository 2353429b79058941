/*
 * Routes touch-button events to car input. Accelerate, brake and boost set static flags shared by
 * every button, while left and right steer at once through PlayerCarControl._Inst.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiCarControlButtons : MonoBehaviour
{
    enum buttonType { LEFT, RIGHT, AXELERATE, BRACKE, BOOST };
    [SerializeField] private buttonType CarControle;
    Image imgComp;

    EventSystem thisEvent;
    public Vector2 scr = Vector2.zero;

    public static bool UiCarAxelerate = false; 
    public static bool UiCarBoost = false;  
    public static bool UiCarBrake = false;  
    
    // Start is called before the first frame update
    void Start()
    {
        scr.x = Screen.width;
        scr.y = Screen.height;
        imgComp = GetComponent<Image>();
        thisEvent = EventSystem.current;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Clears all three flags whatever this button's own type, so releasing any button also ends
    /// accelerate, brake and boost input from the others.
    /// </summary>
    public void _StopAction()
    {
        UiCarAxelerate = false;
        UiCarBrake = false;
        UiCarBoost = false;
    }

    public void _ControleCar()
    {
        switch (CarControle)
        {
            case buttonType.AXELERATE:
                UiCarAxelerate = true;
                break;
            case buttonType.BRACKE:
                UiCarBrake = true;
                break;
            case buttonType.LEFT:
                // Steering is sent once per event and is not kept in a flag, so _StopAction has
                // nothing to clear for it.
                PlayerCarControl._Inst.InputDirection(1);
        break;
            case buttonType.RIGHT:
        PlayerCarControl._Inst.InputDirection(-1);
        break;

            case buttonType.BOOST:
                UiCarBoost = true;
                break;
        }
    }
}
