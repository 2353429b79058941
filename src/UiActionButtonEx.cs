/*
 * Turns on-screen presses into car input for boost, accelerate or brake, depending on the action
 * chosen for this button. A press toggles a held state. While the button is held, FixedUpdate
 * repeats acceleration or braking every physics step, and it drops the hold once no touches
 * remain.
 */
using UnityEngine;

public class UiActionButtonEx : MonoBehaviour
{
    public enum ButtEvent { NULL, BOOST, ACCELERATE, BRAKE }
    public static UiActionButtonEx _Inst;
    [SerializeField] private ButtEvent thisButtonAction;

    PlayerCarControl playerCarContr;
    bool OnPress = false;
    bool isTherInput = false;
    // Start is called before the first frame update
    void Start()
    {
        UiActionButtonEx._Inst = this;
    }

    public void OnButtonPress()
    {
        // The car is found by the Player tag on the first press and cached for later presses.
        if (!playerCarContr) { playerCarContr = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerCarControl>(); }

        switch (thisButtonAction)
        {
            case ButtEvent.BOOST:
                playerCarContr.ActivateBoostOn();
                break;
            case ButtEvent.ACCELERATE:
                if (OnPress) { OnPress = false; } else { OnPress = true; }
                playerCarContr.SetAcceleration();
                break;
            case ButtEvent.BRAKE:
                if (OnPress) { OnPress = false; } else { OnPress = true; }
                playerCarContr.SetBraking();
                break;
        }
    }

    void FixedUpdate()
    {
        if (OnPress)
        {
            // A hold ends when no touch is left on screen; a second press also ends it by toggling
            // OnPress.
            if (Input.touchCount <= 0)
            {
                isTherInput = false;
                OnPress = false;
            }
            else
            {
                isTherInput = true;
            }
                
        }

        if (thisButtonAction == ButtEvent.ACCELERATE)
        {
            if (OnPress) { playerCarContr.SetAcceleration(); }
        }

        if (thisButtonAction == ButtEvent.BRAKE)
        {
            if (OnPress) { playerCarContr.SetBraking(); }
        }
    }
}
