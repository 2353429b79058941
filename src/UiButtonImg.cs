/*
 * Sets the sibling Image to the on sprite when the flag is true and to the off sprite otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiButtonImg : MonoBehaviour
{
    [SerializeField] private Sprite ImgON;
    [SerializeField] private Sprite ImgOff;

    public void SwapeImg(bool OnOff)
    {
        if(OnOff)
        { GetComponent<Image>().sprite = ImgON; }        
        else
        { GetComponent<Image>().sprite = ImgOff; }        
    }
}
