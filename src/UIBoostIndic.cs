/*
 * Shows the player's boost charge as an image fill and the remaining boost count as text. The
 * indicator hides itself when the car has no boost strength.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBoostIndic : MonoBehaviour
{
    PlayerCarControl UserInst;
    [SerializeField] private Image ImgComp;
    [SerializeField] private Text CountNrComp;

    // Start is called before the first frame update
    void Start()
    {
        GetUserInst();
    }
    /// <summary>
    /// Calls itself again each frame until PlayerCarControl._Inst is available, so the indicator
    /// still works if the car appears later.
    /// </summary>
    void GetUserInst()
    {

        if (!UserInst)
        {
            UserInst = PlayerCarControl._Inst;
            Invoke("GetUserInst", Time.deltaTime);
        }        
    }
    // Update is called once per frame
    void Update()
    {
        if (UserInst)
        {
            if (UserInst.GetComponent<TraficCarControl>().GetCarStats().boostStrength > 0)
                ImgComp.fillAmount = UserInst.GetBoostIndex();
            else
            { gameObject.SetActive(false); }

            CountNrComp.text = UserManager.Instanc.GetBoost().ToString();
        }
    }
}
