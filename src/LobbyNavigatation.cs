/*
 * Shows one lobby panel at a time: each Wind entry pairs a lobby value with a panel RectTransform.
 * SetNewLobbyWind hides every panel and then shows the one that matches. On start, the profile
 * panel opens when no real user name is saved; otherwise the panel chosen in startWind opens.
 */
using Google;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LobbyNavigatation : MonoBehaviour
{

    public static LobbyNavigatation Instanc;
    [System.Serializable]
    public class Wind
    {
        public string name;
        public lobby Type;
        public RectTransform WindRect;
        public Wind(lobby Type, RectTransform WindRect)
        {
            this.Type = Type;
            this.WindRect = WindRect;
        }
    }

    public enum lobby { Null, RaceMode, Garage, Options, UserProfile, GooglePlay }
    [SerializeField] private lobby startWind;
    [SerializeField] private Wind[] LobyWind;

    private Wind OpenedWind;

    private Vector2 activScr;
    private Vector2 defoltScr;

    private RectTransform LastOpentRect;

    Google.Traker GoogleTraker;

    // Start is called before the first frame update
    void Start()
    {
        LobbyNavigatation.Instanc = this;

        string userProfileNameCheck = PlayerPrefs.GetString("UserName");
        // An empty saved name, or one still equal to the placeholder text, counts as no name.
        if (userProfileNameCheck == string.Empty || userProfileNameCheck == "Enter Your Name")
        {
            SetNewLobbyWind(lobby.UserProfile);
        }
        else
        {
            SetNewLobbyWind(startWind);
        }
        
    }


    public void SetNewLobbyWind(lobby windType = lobby.Null)
    {
        for (int i = 0; i < LobyWind.Length; i++)
        {
            LobyWind[i].WindRect.gameObject.SetActive(false);

            // With lobby.Null nothing matches, so every panel stays hidden. If several entries
            // share a type, all of them show and LastOpentRect keeps the last one.
            if (LobyWind[i].Type == windType && windType != lobby.Null)
            {
                LobyWind[i].WindRect.gameObject.SetActive(true);
                LastOpentRect = LobyWind[i].WindRect;
            }
        }
    }

}
