/*
 * Handles in-game UI buttons. The action chosen for each button decides whether a press reloads
 * the scene, switches or starts a car, toggles pause, settings, sound or music, returns to the
 * lobby, wipes saves or quits. Most actions log an event through the Google.Traker on the
 * GoogleTraker object, and every press ends with the button sound. Sound and music buttons keep
 * their sprite in step with SoundManager, both on awake and after each press.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiButtonExt : MonoBehaviour
{
    public enum ButtEvent {
        NULL, Reload, CarGaraghe, CarSwitchLeft, CarSwitchRight, 
        OpenSettings, StartGame, PauseGame, OpenLobby, ExitApp, CarSignall,
        SoundOnOff, MusicOnOff, NextLevel, DeletAllSaves
    }
    public static UiButtonExt _Inst;
    public ButtEvent thisButtonAction;

    Google.Traker GoogleTraker;

    // Start is called before the first frame update
    void Start()
    {
        UiButtonExt._Inst = this;
    }
    private void Awake()
    {
        // Needs an object named GoogleTraker and a set SoundManager.Instanc. SoundManager assigns
        // Instanc in its Start, so the manager must already be running when this button awakes.
        GoogleTraker = GameObject.Find("GoogleTraker").GetComponent<Google.Traker>();
        if (thisButtonAction == ButtEvent.SoundOnOff)
        {
            GetComponent<UiButtonImg>().SwapeImg(SoundManager.Instanc.SoundSwich);
        }
        if (thisButtonAction == ButtEvent.MusicOnOff)
        {
            GetComponent<UiButtonImg>().SwapeImg(SoundManager.Instanc.MusicIsSwich);
        }

    }

    public void OnButtonPress()
    {
        switch (thisButtonAction)
        {
            case ButtEvent.Reload:
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                 GoogleTraker.LogEvent("RACE-" + UserManager.GetGameMode.ToString(), "Replay", "", 1);
                break;
            case ButtEvent.CarGaraghe:                
                break;
            case ButtEvent.CarSwitchLeft:
                SelectCar.Instanc.swichLeft();
                break;
            case ButtEvent.CarSwitchRight:
                SelectCar.Instanc.swichRight();
                break;
            case ButtEvent.StartGame:
                SelectCar.Instanc.StartGame(); 
                break;
            case ButtEvent.PauseGame:
                PouseGameTime();
                break;
            case ButtEvent.OpenSettings:
                // Opening settings freezes game time with timeScale 0 and closing restores 1.
                // Which branch runs depends on whether the popup is already open.
                if (!UiPopUpManager.Instanc.SetingsWindOpen())
                {
                    UiPopUpManager.Instanc.OpenWind(UiPopUpManager.Wind.Setings);
                    GoogleTraker.LogEvent("RACE-" + UiPopUpManager.Wind.Setings.ToString(), "Opened", "", 1);
                    Time.timeScale = 0;
                }
                else
                {
                    UiPopUpManager.Instanc.ExitPopUpWind(UiPopUpManager.Wind.Setings);
                    Time.timeScale = 1;
                }
                break;
            case ButtEvent.OpenLobby:
                SceneManager.LoadScene("01_CarLoby");                
                GoogleTraker.LogEvent("RACE", "OpenedLobby", "", 1);
                break;
            case ButtEvent.ExitApp:
                GoogleTraker.LogScreen("Exit Game");
                Application.Quit();
                break;
            case ButtEvent.CarSignall:
                GameObject.FindGameObjectWithTag("Player").GetComponent<TraficCarControl>().CarSignal();
                break;
            case ButtEvent.SoundOnOff:
                SoundManager.Instanc.SoundOnOff();
                GetComponent<UiButtonImg>().SwapeImg(SoundManager.Instanc.SoundSwich);
                break;
            case ButtEvent.MusicOnOff:
                SoundManager.Instanc.MusicOnOff();
                GetComponent<UiButtonImg>().SwapeImg(SoundManager.Instanc.MusicIsSwich);
                break;

            case ButtEvent.NextLevel:
                // Loads the active scene again, the same as Reload; only the logged event differs.
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                GoogleTraker.LogEvent("RACE", "Plays next level (" + SceneManager.GetActiveScene().name + ")", "", 1);
                break;
            case ButtEvent.DeletAllSaves:
                GoogleTraker.LogEvent("RACE", "Delets All Saves.", "", 1);
                // Clears every PlayerPrefs key, including SoundPlayCount, so SoundManager writes
                // its sound defaults again on the next start.
                PlayerPrefs.DeleteAll();
                Application.Quit();
                break;
        }
        SoundManager.Instanc.playButtonSound();
    }
    public void PouseGameTime()
    {
        // Any timeScale other than exactly 1, including a slowed value, is reset to 1 rather than
        // paused.
        if (Time.timeScale == 1) { Time.timeScale = 0; } else { Time.timeScale = 1; }
    }
}
