using UnityEngine;
using UnityEngine.UI;

public class UiChekPoint : MonoBehaviour {
    [SerializeField]Text cpTitle; //------ virsraksts
    [SerializeField]Text cpMesage; //------ teksts
    [SerializeField]Animation AnimatComp;

    // Use this for initialization
    void Start () {}

    void Awake() {
        UiScoreBox.Instanc.gameObject.SetActive(false);
        AnimatComp.Play(); //------ animācijas nodas atclāšana
    }

    public void SetInfo(string Title, string Mesage) { //------ atclāšnas labot abi paziņojuma teksti
        cpTitle.text = Title;
        cpMesage.text = Mesage;
    }

    public void CloseWind() { //---- to npējaš animāciju nodevā, pēc noslēgšāan, tiek dzēsts šis loga komponents, un uzlikts ScoreDisplay
        UiScoreBox.Instanc.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {}
}
