/*
 * Shows the player car's hit points as an image fill; it is hidden in the Null and Arcade modes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiHitPointIndicator : MonoBehaviour
{
    [SerializeField] private Image imgComp;
    GameObject Player;
    // Start is called before the first frame update
    void Start()
    {

    }
    private void Awake()
    {
        if(UserManager.GetGameMode == UserManager.GameMode.Null || UserManager.GetGameMode == UserManager.GameMode.Arcade)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Searches by the Player tag each frame until the car is found; the fill updates from the
        // next frame on.
        if (!Player)
        { Player = GameObject.FindWithTag("Player"); }
        else
        { imgComp.fillAmount = Player.GetComponent<TraficCarControl>().GetHitpoints(); }
    }
}
