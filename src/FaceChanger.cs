/*
 * Acts as a face picker button. It shows its changeFace sprite and, when pressed, saves FaceID and
 * FaceName, which MallowFace and TellCustom read. On first run it stores face 1, named "Neutral",
 * as the default.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FaceChanger : MonoBehaviour, IPointerDownHandler
{
    public Sprite changeFace;
    public string FaceName;
    public int FaceID;

    public void Start()
    {
        if (!PlayerPrefs.HasKey("MallowFaceName"))
        {
            PlayerPrefs.SetInt("MallowFace", 1);
            PlayerPrefs.SetString("MallowFaceName", "Neutral");
        }
        gameObject.GetComponent<Image>().sprite = changeFace;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        PlayerPrefs.SetInt("MallowFace", FaceID);
        PlayerPrefs.SetString("MallowFaceName", FaceName);
    }
}
