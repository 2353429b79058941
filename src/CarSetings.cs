/*
 * Inspector holder for car data: shared acceleration and brake curves, hit-damage parameters, and
 * separate lists of police, race and traffic cars. Each car entry pairs a name, an Engane, a
 * prefab and shop info. The read-only g_ properties return the stored curves and arrays
 * themselves, so callers work on the same instances.
 */
using UnityEngine;
using static InGame.myClass;

/// <summary>
/// Klase kura glabā visus riteņa automobiļu iestatījumus.
/// KOlase ir palīgs spēles statņu palielināšanas mehānisma (uzdevumu).
/// </summary>

public class CarSetings : MonoBehaviour
{
    /// <summary>
    /// Shop data for one car, including its price and whether the user owns it.
    /// </summary>
    [System.Serializable]
    public class storeInfo
    {
        public string name;
        [Header("--- AutoVeikalā ---")]
        public Texture logo;
        public string description;
        public int price;
        public bool userOwns;
        public storeInfo(string name, Texture logo, string description, int price, bool userOwns)
        {
            this.name = name;
            this.logo = logo;
            this.description = description;
            this.price = price;
            this.userOwns = userOwns;
        }
        /// <summary>
        /// This overload leaves logo unset.
        /// </summary>
        public storeInfo(string name, string description, int price, bool userOwns)
        {
            this.name = name;
            this.description = description;
            this.price = price;
            this.userOwns = userOwns;
        }
        public storeInfo()
        { }
    }


    /// <summary>
    /// Klase / Struktūra kura apvieno vairākus maritalus un vērtības.
    /// </summary>
    [System.Serializable]
    public class trafic
    {
        [Header("-- Car --------")]
        public string Name;
        public Engane CarEngane;
        public GameObject CarPrifabe;

        [Header("-- Store Descriptions --------")]
        public storeInfo carStoreInfo;

        /// <summary>
        /// This constructor does not set Name or carStoreInfo.
        /// </summary>
        public trafic(Engane CarEngane, GameObject CarPrifabe)
        {
            this.CarEngane = CarEngane;
            this.CarPrifabe = CarPrifabe;
        }
        //Kostruktors == -No parametriem --  Pēc nepieciešamības
        public trafic()
        { }
    }

    [Header("-- Auto Pamat parametri --")]
    [SerializeField]
    private AnimationCurve AxelerationCurve;
    [SerializeField]
    private AnimationCurve BrackeCurve;
    [SerializeField]//Parametri kurie tiek pieskaitīti bojājumiem, atbilstoši auto svaram, maksimumam un minimumam.
    private InGame.myClass.Damage HitDamage;
    [Header("-- POLICE CAR SETINGS --")]
    [SerializeField]
    private trafic[] POLICE;

    [Header("-- RACE CAR SETINTGS --")]
    [SerializeField]
    private trafic[] RACECARS;

    [Header("-- TRAFICK CAR SETINGS --")]
    [SerializeField]
    private trafic[] TRAFICARS;

    //Izsaucam metodes
    public AnimationCurve g_axelerationCurve { get { return AxelerationCurve; } }
    public AnimationCurve g_brackeCurve { get { return BrackeCurve; } }
    public InGame.myClass.Damage g_Damage { get { return HitDamage; } }
    public trafic[] g_policeSetings { get { return POLICE; } }
    public trafic[] g_allRaceCars { get { return RACECARS; } }
    public trafic[] g_allTrafic { get { return TRAFICARS; } }



    // Start is called before the first frame update
    void Start()
    {

    }

}
