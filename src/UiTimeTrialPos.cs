using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiTimeTrialPos : MonoBehaviour {

    public static UiTimeTrialPos Instanc;

    [SerializeField]RectTransform UserIcon;
    [SerializeField]RectTransform DistancLine;

    [SerializeField] UiChekPoint ChekPointWind;

    [Header("PRIFABI")]
    [SerializeField] RectTransform ChekPoint;
    [SerializeField] Sprite cpTrueImg;
    [SerializeField] Sprite cpFalseImg;

    [SerializeField] List<cPoint> TimePoints = new List<cPoint>();

    [System.Serializable]public class cPoint{ //------- šī klase, kalpo checkpointu apręķinam
        public bool finisht; //------ vai to jau sasniedzām
        public float atDistanc; //------ kādā attālumā atrodaš šis finišš
        public RectTransform rectPoint; //----- taistūra kordonātais kurš atbilst šīmā posmam, tiek aktivits un animets, kad sasniedzam noteikto distančū, un uztaisa parādis checkPointu parādīšanu

        public cPoint(bool finisht, float atDistanc, RectTransform rectPoint) {
            this.finisht = finisht;
            this.atDistanc = atDistanc;
            this.rectPoint = rectPoint;
        }
    };

    QwestManager _QwestManager;
    InGame.myClass.qwest _ActiveQwest;

    Vector2 pos;

    int qwPart;
    float distTotal; //---- kopējais braukšānas atālums

    // Use this for initialization
    void Start () {
        Instanc = this;
    }

    void OnEnable() {
    }

    // Update is called once per frame
    void Update () {
        if (_ActiveQwest == null) {//---- sākumā vajā checkoot, vai vispār varam šo veikt.
            if (QwestManager.Instanc) {//---- cheko, vai injjektēts.

                _QwestManager = QwestManager.Instanc;

                if (QwestManager.Instanc.GetActiveQwest() != null && QwestManager.Instanc.GetActiveQwest().QwestType != InGame.myClass.qwestType.PoliceInSea) {//---- cheko, vai aktīvs un nav PoliceSea

                    if (QwestManager.Instanc.GetActiveQwest().QwestType != InGame.myClass.qwestType.TimeTrial) { //---- laika trialam jāuzņemas specifika.
                        gameObject.SetActive(false);
                        return;
                    }

                    _ActiveQwest = QwestManager.Instanc.GetActiveQwest();
                    buldChekPoints(_ActiveQwest);
                }
            }
        }else { //------- delegāns pareds ar ziņām.

            float mult = 1 - (TileManager.Instanc.GetTravelDistance() / distTotal); //------ sarēķinā kopumā, līni bez angļu valodas, lai plistetu pabaigā kā līnijas

            float padd = DistancLine.rect.width; //------ nolasa taistūra platumu, lai löni ir izrēķīnāts precīlži, kur ikona tiek izlikttt

            //-------iķona tiek pāvetota atbilstošā pozīcijā.
            pos.x = (padd / 2) - padd * mult;
            UserIcon.anchoredPosition3D = pos;

            //--- izrēķīnās distanci.
            float dist = TileManager.Instanc.GetTravelDistance() / distTotal;

            if (qwPart < _ActiveQwest.Parts.Count){//----checkinā, vai qwest Part nav beidzies, šada checkošana izvēlta tāpēc, ka šādi var restart veikt, bez pārēlādēm.

                for (int i = 0; i < TimePoints.Count; i++) {//---- chekā katru timePoint
                    if (TimePoints[i].finisht == false && dist > TimePoints[i].atDistanc) {//---- puntks vel nir apskatits, un tas ir alpus atttつului

                        ChekPointWind.gameObject.SetActive(true); //------ atļaujam parādīt statusa žņu
                        TimePoints[i].rectPoint.GetChild(0).gameObject.SetActive(true); //----- chekPoint grafisko stūru padaram par redzamu

                        if (_ActiveQwest.Parts[qwPart].Failed) {//----- app stavoklī kļūda, (uz beidzi neizdevās izpildīt checkPonita prasību);

                            ChekPointWind.SetInfo("Point " + (i + 1), "Failed"); //------ aktivizē statusa vinju

                            TimePoints[i].rectPoint.GetChild(0).GetComponent<Image>().sprite = cpFalseImg; //--- uzlikt checkpoint fonu - failed

                            TimePoints[i].finisht = true; //---- noslēdzam, jo pabeidzam
                            qwPart++;//---- uzlabojam qwest progresu
                        }

                        else if (_ActiveQwest.Parts[qwPart].Completed) {
                            ChekPointWind.SetInfo("Point " + (i + 1), "Finisht"); //------ aktivizē statusa vinju

                            TimePoints[i].rectPoint.GetChild(0).GetComponent<Image>().sprite = cpTrueImg; //--- uzlikt checkpoint fonu - True

                            TimePoints[i].finisht = true; //---- noslēdzam, jo pabeidzam
                            qwPart++;//---- uzlabojam qwest progresu
                        }

                    }
                }

            }

        }
    }

    void buldChekPoints(InGame.myClass.qwest activQwest) {

        float padd = DistancLine.rect.width; //----- cik ir spēcīga distance taistūra laukam

        for (int i = 0; i < activQwest.Parts.Count; i++) {
            distTotal += activQwest.Parts[i].Amount / 100; //--- katrā quame ir noteikts kilometru skaits kādā tie jāveic.
        }

        float DistCont = 0;
        for (int i = 0; i < activQwest.Parts.Count; i++) {

            if(i < activQwest.Parts.Count - 1) { //--- kamēr neskaitās pēdējais, tāmēr jāatriši punks;

                RectTransform tPoint = Instantiate(ChekPoint);
                tPoint.transform.SetParent(DistancLine.transform);
                DistCont += (activQwest.Parts[i].Amount / 100); //-- pievēno nākošo distenču līdz pēdējam punktam;
                float mult = DistCont / distTotal; //--- nosaka pozīciju taistūra laukā, kur līnijai pēc tā jāatrodās
                TimePoints.Add(new cPoint(false, mult, tPoint));

                tPoint.anchoredPosition = Vector2.right * ((mult * padd) - padd/2);
            }

        }
    }

    public int qNr() {
        return qwPart;
    }

}
