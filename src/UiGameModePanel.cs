/*
 * Keeps a static handle to itself, hides the time-trial panel at Start, and shows or hides it on
 * request.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiGameModePanel : MonoBehaviour {

    public static UiGameModePanel Instanc;

    [SerializeField] RectTransform TimeTrialPanel;

    // Use this for initialization
    void Start () {
        Instanc = this;
        OpenTimeTrialPanel(false);
    }

    public void OpenTimeTrialPanel(bool active) {
        TimeTrialPanel.gameObject.SetActive(active);
    }
}
