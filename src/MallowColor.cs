/*
 * Tints its object with the saved mallow colour every frame, so a change made by ColorChanger
 * shows at once. It uses a SpriteRenderer when one is present and otherwise an Image. Only red,
 * green and blue are overwritten, so the existing alpha is kept, and a missing key reads as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MallowColor : MonoBehaviour
{
    void Update()
    {
        SetColor();
    }

    void SetColor()
    {
        if(gameObject.GetComponent<SpriteRenderer>() == null)
        {
            Color colorUI = gameObject.GetComponent<Image>().color;
            colorUI.r = PlayerPrefs.GetFloat("MallowColorR");
            colorUI.g = PlayerPrefs.GetFloat("MallowColorG");
            colorUI.b = PlayerPrefs.GetFloat("MallowColorB");
            gameObject.GetComponent<Image>().color = colorUI;
            return;
        }

        Color color = gameObject.GetComponent<SpriteRenderer>().color;
        color.r = PlayerPrefs.GetFloat("MallowColorR");
        color.g = PlayerPrefs.GetFloat("MallowColorG");
        color.b = PlayerPrefs.GetFloat("MallowColorB");
        gameObject.GetComponent<SpriteRenderer>().color = color;
    }
}
