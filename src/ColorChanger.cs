/*
 * Acts as a colour swatch button for the mallow. It shows its own changerColor and, when pressed,
 * saves that colour's RGB values and ColorName to PlayerPrefs, where MallowColor and TellCustom
 * read them every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ColorChanger : MonoBehaviour, IPointerDownHandler
{
    public Color changerColor;
    public string ColorName;

    Image img;

    public void Start()
    {
        // On first run this seeds the default red "Classic" colour, the same values ResetALL
        // writes.
        if (!PlayerPrefs.HasKey("MallowColorR"))
        {
            PlayerPrefs.SetFloat("MallowColorR", 1);
            PlayerPrefs.SetFloat("MallowColorG", 0);
            PlayerPrefs.SetFloat("MallowColorB", 0);
            PlayerPrefs.SetString("MallowColor", "Classic");
        }
        GetComponent<Image>().color = changerColor;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        PlayerPrefs.SetFloat("MallowColorR", changerColor.r);
        PlayerPrefs.SetFloat("MallowColorG", changerColor.g);
        PlayerPrefs.SetFloat("MallowColorB", changerColor.b);
        PlayerPrefs.SetString("MallowColor", ColorName);
    }
}
