/*
 * Loads the developer settings prefab during Awake, copies quest and car configuration out of it
 * for the current game mode, and exposes the results through read-only properties and a name
 * lookup. LoadingSetings instantiates the prefab under this object and hands each child carrying
 * QwestSetings or CarSetings to the matching reader. It then marks the set as loaded. Ownership
 * flags for every car come from saved player preferences during the copy. Because this runs in
 * Awake, scripts reading the static handle in their own Start find the data already loaded.
 */
using UnityEngine;
using UnityEngine.UI;

using InGame;

namespace InGame {
    public class Loader : MonoBehaviour {
        /// <summary>
        /// Assigned in Awake; if several Loaders exist, the last one to wake wins.
        /// </summary>
        public static Loader _Inst; //----- [Controler] objekta skripts;

        //------ private
        private static Transform DevSetings; //---- [DevSetings] objekta trasform;

        /// <summary>
        /// Becomes true only after LoadingSetings has walked every child of the settings prefab.
        /// </summary>
        [SerializeField] bool GameSetloaded;

        [Header("--- QWEST SET ---")]
        [SerializeField] myClass.qwest[] ActiveQwests; //---- diena \/ nakts scenārue noteiks citu mēģināmā basa setingus;

        [Header("--- CAR SET ---")]
        [SerializeField] AnimationCurve c_AxelCurv; //---- spēka tayle pret apgriezienie
        [SerializeField] CarSetings.trafic[] c_PoliceSets;//--- policijas auto informācija;
        [SerializeField] CarSetings.trafic[] c_RacerSets;//--- basa cara informācija;
        [SerializeField] CarSetings.trafic[] c_TrafickCarSets;//--- trafika informācija;
        [SerializeField] myClass.Damage c_Damage; //--- basa mašīnas boja kška daudzums, policija.

        //----properites

        public static Transform InGameSetings {
            // Null until some Loader's Awake has run.
            get {
                return DevSetings;
            }
        }

        public myClass.qwest[] InGameQwests {
            get {
                return ActiveQwests;
            }
        }

        public bool inGameSetLoaded {
            get {
                return GameSetloaded;
            }
        }

        public AnimationCurve CarAxelCurv {
            get {
                return c_AxelCurv;
            }
        }

        public CarSetings.trafic[] PoliceCarSet {
            get {
                return c_PoliceSets;
            }
        }

        public CarSetings.trafic[] RacerCarSet {
            get {
                return c_RacerSets;
            }
        }

        public CarSetings.trafic[] TrafickCarSet {
            get {
                return c_TrafickCarSets;
            }
        }

        public myClass.Damage Damage
        {
            get
            {
                return c_Damage;
            }
        }

        void Start() {

        }

        void Awake() {
            _Inst = GetComponent<Loader>();
            LoadingSetings();
        }

        void LoadingSetings() {

            // The path is relative to a Resources folder; the rename drops the "(Clone)" suffix
            // Instantiate adds.
            DevSetings = Instantiate(Resources.Load<Transform>("Setings/DevSetings"));//--- loadina [DevSetings] un noņem nonveicamo klonēšanu;
            DevSetings.name = "[DevSetings]";
            DevSetings.SetParent(transform);

            // Only direct children are checked. A child with both components feeds both readers,
            // and a later CarSetings child overwrites earlier values.
            for (int i = 0; i < DevSetings.childCount; i++) {
                Transform child = DevSetings.GetChild(i);

                if (child.GetComponent<QwestSetings>()) {
                    GetGameQwestSetings(child.GetComponent<QwestSetings>());
                }

                if (child.GetComponent<CarSetings>()) {
                    GetCarSetings(child.GetComponent<CarSetings>());
                }

           }

            GameSetloaded = true;

        }

        void GetCarSetings(CarSetings CarSet) {
            // The arrays are assigned by reference, so chekIsCarOwnd below writes userOwns into
            // the same entries the CarSetings component holds.
            c_AxelCurv = CarSet.g_axelerationCurve; //-- čekoot kā turilijas faktīski uzvētavojas, un pielaujot korektas izmaijas, še mēs pieldaam tāslus.
            c_PoliceSets = CarSet.g_policeSetings; //-- policijas setingus
            c_TrafickCarSets = CarSet.g_allTrafic;
            c_RacerSets = CarSet.g_allRaceCars;
            c_Damage = CarSet.g_Damage;

            //---- chec, katru mašīnu, atbilstoši noteiktam nosaukumam
            chekIsCarOwnd(c_PoliceSets);
            chekIsCarOwnd(c_TrafickCarSets);
            chekIsCarOwnd(c_RacerSets);
        }

        void chekIsCarOwnd(CarSetings.trafic[] traficCars) {

            for (int i = 0; i < traficCars.Length; i++) {
                // The key is the car's Name plus "_UserOwns"; a car named Foo reads Foo_UserOwns.
                traficCars[i].carStoreInfo.userOwns = PlayerPrefsX.GetBool(traficCars[i].Name + "_UserOwns"); //--- iekrauj no playerPrefs
            }

        }

        /// <summary>
        /// Searches police, then racer, then traffic sets, taking the first exact name match, so a
        /// name repeated across lists resolves to the police entry.
        /// </summary>
        public CarSetings.trafic GetSpecCarControler(string name) {//------- ritā skripta vajadzībām, ja vajag citu mašīnu neieladēt redzamības laukā, aiz cik spēcīga daudzuma.

            CarSetings.trafic carSetings = null;
            if (carSetings == null) {
                for (int i = 0; i < PoliceCarSet.Length; i++) {
                    if (PoliceCarSet[i].Name == name) {
                        carSetings = PoliceCarSet[i];
                        break;
                    }
                }
            }

            if (carSetings == null) {
                for (int i = 0; i < RacerCarSet.Length; i++) {
                    if (RacerCarSet[i].Name == name) {
                        carSetings = RacerCarSet[i];
                        break;
                    }
                }
            }
            
            if (carSetings == null) {
                for (int i = 0; i < TrafickCarSet.Length; i++) {
                    if (TrafickCarSet[i].Name == name) {
                        carSetings = TrafickCarSet[i];
                        break;
                    }
                }
            }

            // With no match, the error is logged and null is returned, so callers must check the
            // result.
            if (carSetings == null) {
                Debug.LogError("ERRORS: NETRIKA ATRASTS AUTO PĒC UZDOTĀ NOSAUKUMA! (" + name + ").");
            }

            return carSetings;
        }

        /// <summary>
        /// Each game mode picks its own quest list; a mode matching none of the four tests leaves
        /// ActiveQwests as set in the inspector.
        /// </summary>
        void GetGameQwestSetings(QwestSetings QwestSet) {
            Debug.Log("QWEST SET FOUND!");
            if (UserManager.GetGameMode == UserManager.GameMode.FreeRide) { //--- ja brīvās brauksnas režīma pie ielādes, atņem, visus qwest punktus.
                ActiveQwests = QwestSet.GetFreeRideLevelQwests();
                Debug.Log("FREE RIDE QWESTS SET!");
            }

            if (UserManager.GetGameMode == UserManager.GameMode.PoliceChase) { //---- aresta režīma dienasgand ielādētie qwesti.
                ActiveQwests = QwestSet.GetPoliceLevelQwests();
                Debug.Log("POLICE QWESTS SET!");
            }

            if (UserManager.GetGameMode == UserManager.GameMode.Arcade) { //------ arkādes režīma dienai un naktij set qwesti.
                ActiveQwests = QwestSet.GetArcadeLevelQwests();
                Debug.Log("ARCADE QWESTS SET!");
            }
            
            if (UserManager.GetGameMode == UserManager.GameMode.TimeTrial) { //----- time triāla qwesti, gan dienai gan naktij
                ActiveQwests = QwestSet.GetTimeTrialQwests();
                Debug.Log("TIME TRIAL QWESTS SET!");
            }
        }

    }

}
