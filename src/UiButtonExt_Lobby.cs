/*
 * Handles lobby buttons. Mode buttons store the chosen game mode in UserManager and open the
 * garage panel. Window buttons switch the visible lobby panel through LobbyNavigatation, garage
 * buttons switch the car info tab, and the save button stores the profile. Most presses are logged
 * through the Google.Traker on the GoogleTraker object, every press plays the button sound, and
 * the pressed button stays selected so the choice remains highlighted.
 */
using Google;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiButtonExt_Lobby : MonoBehaviour
{
    public enum ButtEvent { Null, Mode_FreeRide, Mode_PoliceChase, Mode_TimeTrial, Mode_Arcade, Wind_PlayMode, Wind_Garage, Wind_Setings, Wind_Profile, Garage_Profile, Garage_Style, SaveProfile }
    public static UiButtonExt_Lobby _Inst;
    [SerializeField] private ButtEvent thisButtonAction;

    [Header("-- Ja izvelas MODUS. --")]
    [SerializeField] private UserManager.GameMode GameMode; //Ja izvelas Spēles moda pogu tad sheit saglabaj zinu kura ir izveleta
    [Header("-- ... --")]
    [SerializeField] private Animation AnimationComp;

    Google.Traker GoogleTraker;
    // Start is called before the first frame update
    void Start()
    {
        UiButtonExt_Lobby._Inst = this;
    }

    private void Awake()
    {
        // An Animation set to play on its own is stopped at once and stays still until something
        // plays it.
        if (AnimationComp) { AnimationComp.Stop(); }
        GoogleTraker = GameObject.Find("GoogleTraker").GetComponent<Google.Traker>();
    }
    private void OnEnable()
    {
        // Each time the button is shown, it selects itself if its mode equals the one stored in
        // UserManager, so returning to the mode panel highlights the earlier choice.
        if(GameMode == UserManager.GetGameMode)
        {
            GetComponent<Button>().Select();
        }
    }

    public void OnButtonPress()
    {
        // Clearing the EventSystem selection before selecting this button moves the highlight here
        // from whichever button held it.
        GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(null);
        GetComponent<Button>().Select();

        switch (thisButtonAction)
        {
            // A Null button still takes the selection above and plays the button sound below.
            case ButtEvent.Null:
                
            break;

            // In every mode case the mode is stored before the garage panel opens; the log call
            // comes before or after opening.
            case ButtEvent.Mode_FreeRide:
                UserManager.Instanc.SetGameMode(UserManager.GameMode.FreeRide);
                OpenGarage();
                GoogleTraker.LogEvent("MENU", "Chose " + UserManager.GameMode.FreeRide.ToString(), "", 1);
                break;
            case ButtEvent.Mode_PoliceChase:
                UserManager.Instanc.SetGameMode(UserManager.GameMode.PoliceChase);
                GoogleTraker.LogEvent("MENU", "Chose " + UserManager.GameMode.PoliceChase.ToString(), "", 1);
                OpenGarage();
                break;
            case ButtEvent.Mode_TimeTrial:
                UserManager.Instanc.SetGameMode(UserManager.GameMode.TimeTrial);
                GoogleTraker.LogEvent("MENU", "Chose " + UserManager.GameMode.TimeTrial.ToString(), "", 1);
                OpenGarage();
                break;
            case ButtEvent.Mode_Arcade:
                UserManager.Instanc.SetGameMode(UserManager.GameMode.Arcade);
                GoogleTraker.LogEvent("MENU", "Chose " + UserManager.GameMode.Arcade.ToString(), "", 1);
                OpenGarage();
                break; 

            
            case ButtEvent.Wind_PlayMode:
                LobbyNavigatation.Instanc.SetNewLobbyWind(LobbyNavigatation.lobby.RaceMode);
                GoogleTraker.LogEvent("MENU", "Opened " + LobbyNavigatation.lobby.RaceMode.ToString(), "", 1);
                break;
            case ButtEvent.Wind_Garage:
                LobbyNavigatation.Instanc.SetNewLobbyWind(LobbyNavigatation.lobby.Garage);
                GoogleTraker.LogEvent("MENU", "Opened " + LobbyNavigatation.lobby.Garage.ToString(), "", 1);
                break;
            case ButtEvent.Wind_Profile:
                LobbyNavigatation.Instanc.SetNewLobbyWind(LobbyNavigatation.lobby.UserProfile);
                GoogleTraker.LogEvent("MENU", "Opened" + LobbyNavigatation.lobby.UserProfile.ToString(), "", 1);
                break; 
            case ButtEvent.Wind_Setings:
                LobbyNavigatation.Instanc.SetNewLobbyWind(LobbyNavigatation.lobby.Options);
                GoogleTraker.LogEvent("MENU", "Opened" + LobbyNavigatation.lobby.Options.ToString(), "", 1);
                break;

            case ButtEvent.Garage_Profile:
                UiGarageCarInfo.Instanc.swichTabs(UiGarageCarInfo.garagTab.Profile);
                GoogleTraker.LogScreen("Garage.Car.Profile");
                break;
            case ButtEvent.Garage_Style:
                UiGarageCarInfo.Instanc.swichTabs(UiGarageCarInfo.garagTab.Style);
                GoogleTraker.LogScreen("Garage.Car.Style");
                break;

            case ButtEvent.SaveProfile:
                UiUserProfileBox.Instanc.SaveProfile();
                break;
        }

        SoundManager.Instanc.playButtonSound();
    }
    /// <summary>
    /// All four mode buttons share this, so each of them lands on the garage panel.
    /// </summary>
    void OpenGarage()
    {
        LobbyNavigatation.Instanc.SetNewLobbyWind(LobbyNavigatation.lobby.Garage);
    }
}
