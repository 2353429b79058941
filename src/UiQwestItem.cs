/*
 * Shows one mission entry in the UI. SetQwestItem sets the icon and can bind a target object, and
 * UpdateQwestItem writes the time text and fills the progress bar.
 */
using UnityEngine;
using UnityEngine.UI;
using static InGame.myClass;

public class UiQwestItem : MonoBehaviour
{
    [SerializeField]
    private item ThisItem;
    [SerializeField]
    private target TargetInst;

    [Header("-- Komponentes --")]
    //Ui vera objekti.
    [SerializeField]
    private Image QwestProgresBar;
    [SerializeField]
    private Image QwestIcon;
    [SerializeField]
    private Text QwestTime;
    private void Start()
    {
    }
    private void OnEnable()
    {

    }
    private void Update()
    {
    }

    public void SetQwestItem(Sprite qIcon, Transform qTarget = null)
    {
        ThisItem.Icon = qIcon;
        QwestIcon.sprite = qIcon;
        if (qTarget)
        { TargetInst.TargetObj = qTarget.gameObject; }

    }

    public void UpdateQwestItem(string qTime, float qProgres = 0)
    {
        // When a target is bound, its TraficCarControl hit points replace the passed progress
        // value. Image.fillAmount clamps the value to 0–1.
        if (TargetInst.TargetObj)
        { qProgres = TargetInst.TargetObj.GetComponent<TraficCarControl>().GetHitpoints(); }
        ThisItem.Name = qTime;
        QwestProgresBar.fillAmount = qProgres;
        QwestTime.text = qTime;
    }

    public Transform ItemTarget()
    {
        return TargetInst.TargetObj.transform;
    }

}
