/*
 * Drives the game-over flow. Update watches the player car and opens the crash window when it is
 * destroyed, or the game-over window when UserManager.CarHitPointCount is above zero. It then
 * takes one tap or Space press to move on. ExitWind either swaps the crash window for the
 * game-over window with the coin total, or closes the game-over popup and reloads the scene
 * through RestartScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UiGameOver : MonoBehaviour {

    [SerializeField]
    GameObject CarCrashWind;
    [SerializeField]
    GameObject GameOverWind;

    [SerializeField]
    Text CoinsTextComp;

    string gameOverMesage;

    QwestManager UserQwestManager;

    /// <summary>
    /// Continue latches after the first accepted input and WindOpen after the first window is
    /// shown, so each happens once per scene load.
    /// </summary>
    bool Continue;
    bool WindOpen;

    bool touchDown;
    Touch touch = new Touch();

    float timer=0.8f;

    // Use this for initialization
    void Start()
    {
        GameOverWind.SetActive(false);
        CarCrashWind.SetActive(false);
    }

    void OnEnable()
    {
    }

    void Awake()
    {
        Continue = false;
        WindOpen = false;
        touchDown = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (WindOpen == false)
        {
            if (UserManager.IsCarDestroyd()) { CarCrashWind.SetActive(true); WindOpen = true;}
            if (UserManager.CarHitPointCount() > 0)
            {
                GameOverWind.SetActive(true);
                WindOpen = true;
            }
		}

        if (UnityEngine.Application.isMobilePlatform)
        {
            if (Continue == false)
            {
                if (Input.touchCount > 0)
                {
                    // A tap while only the crash window shows schedules the swap after 1.5 s; a
                    // tap on the game-over window just refreshes its coin text.
                    if (GameOverWind.activeSelf == false) { Invoke("ExitWind", 1.5f); }

                    if (GameOverWind.activeSelf == true) { CoinsTextComp.text = UserManager.PlayTimeStats.coins.ToString(); }
                    Continue = true;
                }
            }
        }else{
                if (Input.GetKeyDown(KeyCode.Space) && Continue == false)
                {
                    Invoke("ExitWind", Time.deltaTime);
                    Continue = true;
                }
        }
    }

    public void ExitWind()
    {
        // After the swap Continue stays true, so Update accepts no more input, and a later
        // ExitWind call goes to the restart branch.
        if (CarCrashWind.activeSelf == true && Continue == true)
        {
            GameOverWind.SetActive(true);
            CarCrashWind.SetActive(false);

           CoinsTextComp.text=UserManager.PlayTimeStats.coins.ToString();
            Debug.Log ("EXIT WIND ACTIVE!");
        }else{
			UiPopUpManager.Instanc.ExitPopUpWind(UiPopUpManager.Wind.GameOver);
			RestartScene ();
		}
    }

    public void RestartScene()
    {
        UserManager.Instanc.resetGamePlayReward();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
