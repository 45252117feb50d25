/*
 * Builds a live label from the chosen face and colour names, such as "Neutral Classic Mallow",
 * tinted with the saved colour at full opacity. The "Burned" and "Raw" colours get white text
 * instead.
 */
using UnityEngine;
using TMPro;

public class TellCustom : MonoBehaviour
{
    public TMP_Text SText;
    Color col;
    void Update()
    {
        SText.SetText(PlayerPrefs.GetString("MallowFaceName") + " " + PlayerPrefs.GetString("MallowColor") + " Mallow");
        col.r = PlayerPrefs.GetFloat("MallowColorR");
        col.g = PlayerPrefs.GetFloat("MallowColorG");
        col.b = PlayerPrefs.GetFloat("MallowColorB");
        col.a = 1;
        if (PlayerPrefs.GetString("MallowColor") == "Burned" || PlayerPrefs.GetString("MallowColor") == "Raw") {
            SText.color = Color.white;
        } else{
            SText.color = col;
        }
    }
}
