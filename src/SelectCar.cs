/*
 * Fills a garage platform with every vehicle prefab under Resources "Cars/" and hides them all.
 * After a delay of one frame's time it sorts them by price and shows the first. swichLeft and
 * swichRight hide the shown vehicle and show its neighbour, wrapping around the ends. Update sends
 * the shown vehicle's name to UiGarageCarInfo whenever it changes. StartGame saves that name and
 * loads gameplay only if PlayerPrefsX marks it as owned. GetCarName finds the shown vehicle by
 * activeSelf, so exactly one vehicle should be active at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InGame;
using UnityEngine.SceneManagement;

public class SelectCar : MonoBehaviour
{
    public static SelectCar Instanc;
    [SerializeField]
    private GameObject Platform;
    [SerializeField]
    private GameObject SelectedCar;
    private int actID = 0;
    [SerializeField]
    private List<GameObject> LobbyCars = new List<GameObject>();
    private string chekName = string.Empty;
    private Google.Traker GoogleTraker;
    
    void Start () 
    {
        Instanc = this;
    }

    private void OnEnable()
    {
        if (LobbyCars.Count == 0)
            SetLobbyCars();
    }

    private void Awake()
    {
         GoogleTraker = GameObject.Find("GoogleTraker").GetComponent<Google.Traker>();
    }
    private void SetLobbyCars()
    {
        GameObject[] CarArray = Resources.LoadAll<GameObject>("Cars/");
        for (int i = 0; i < CarArray.Length; i++)
        {
            string carName = CarArray[i].name;
            // Instantiate adds "(Clone)" to the name, so the prefab name is restored. The
            // ownership key, the price lookup and GetCarName all rely on that name.
            GameObject car = Instantiate(CarArray[i], Platform.transform);
            car.name = carName;
            car.transform.localPosition = Vector3.up * 0.2f;
            car.transform.eulerAngles = Vector3.up * 180;
            LobbyCars.Add(car);
        }
        Platform.transform.eulerAngles = Vector3.up * 40;

        for (int i = 0; i < LobbyCars.Count; i++)
        {
            LobbyCars[i].SetActive(false);
        }
        // If no prefabs were loaded, LobbyCars is empty and indexing it in SortCarsByPrice throws.
        Invoke("SortCarsByPrice",Time.deltaTime);
    }
    
    private void SortCarsByPrice()
    {
        LobbyCars.Sort(new sort());
       
        LobbyCars[actID].SetActive(true);
         SelectedCar = LobbyCars[actID];
    }

    public void swichLeft()
    {
        LobbyCars[actID].SetActive(false);
        // With four vehicles, moving left from index 0 wraps to index 3.
        if (actID == 0)
            actID = LobbyCars.Count - 1;
        else
            actID--;

        LobbyCars[actID].SetActive(true);
         SelectedCar = LobbyCars[actID];
    }
    public void swichRight()
    {
        LobbyCars[actID].SetActive(false);
        if (actID == LobbyCars.Count - 1)
            actID = 0;
        else
            actID++;

        LobbyCars[actID].SetActive(true);
         SelectedCar = LobbyCars[actID];

    }

    public void StartGame()
    {
        // The ownership flag is stored under "<name>_UserOwns". If it is false, StartGame does
        // nothing.
        bool userOwns = PlayerPrefsX.GetBool(GetCarName() + "_UserOwns");
        if (userOwns)
        {
            PlayerPrefs.SetString("PlayerCarName", GetCarName());
            GoogleTraker.LogEvent("MENU", "User using " + GetCarName() + " in " + UserManager.GetGameMode.ToString() + ".", string.Empty, 1);
            SceneManager.LoadScene("02_Gameplay");      
        }

    }

    public string GetCarName()
    {
        string carName = string.Empty;
        for (int i = 0; i < LobbyCars.Count; i++)
        {
            if (LobbyCars[i].activeSelf)
            {
                carName = LobbyCars[i].name;
                break;
            }
        }
        return carName;
    }

    public int carIdLobby()
    {
        return actID;
    }

    public GameObject LobbyCar()
    {
        return SelectedCar;
    }

    public List<GameObject> LobbyCarList()
    {
        return LobbyCars;
    }
    void Update()
    {
        // chekName starts empty and no vehicle is active before the sort, so ShowInfo first fires
        // after the sort activates a vehicle.
        if (UiGarageCarInfo.Instanc && chekName != GetCarName())
        {
            UiGarageCarInfo.Instanc.ShowInfo(GetCarName());
            chekName = GetCarName();
        }
    }

    /// <summary>
    /// Null entries go after real ones, and vehicles are ordered by CarPrice from lowest to
    /// highest. List.Sort is unstable, so vehicles with equal prices can end up in any order.
    /// </summary>
    private class sort : IComparer<GameObject>
    {
        public int Compare(GameObject _objA, GameObject _objB)
        {
            if (_objA == null)
            {
                if (_objB == null)
                    return 0;
                else
                    return 1;
            }
            else
            {
                if (_objB == null)
                    return -1;
            }
            int A = Loader._Inst.GetSpecCarControler(_objA.name).CarEngane.CarPrice;
            int B = Loader._Inst.GetSpecCarControler(_objB.name).CarEngane.CarPrice;
            return A.CompareTo(B);
        }
    }
}
