/*
 * Shows the saved face on a SpriteRenderer, an Image, or both. It re-reads PlayerPrefs every
 * frame, so a press on a FaceChanger button appears at once. The stored number picks one of the
 * nine sprite fields in declaration order, from 1 for ClassicFace to 9 for RaisedEyebrowFace.
 */
using UnityEngine;
using UnityEngine.UI;

public class MallowFace : MonoBehaviour
{
    public Sprite ClassicFace;
    public Sprite HappyFace;
    public Sprite SadFace;
    public Sprite FreakyFace;
    public Sprite BlankFace;
    public Sprite WinkFace;
    public Sprite GayFace;
    public Sprite UwUFace;
    public Sprite RaisedEyebrowFace;

    void Update()
    {
        SetFace();
    }

    void SetFace()
    {
        // A missing key reads as 0. A value of 0, or any number outside 1 to 9, matches no branch
        // and leaves the current sprite as it is. FaceChanger seeds 1 on first run, so the default
        // shows ClassicFace.
        int face = PlayerPrefs.GetInt("MallowFace");
        // The two component checks are independent, so an object with both components gets the
        // same sprite on each.
        if(gameObject.GetComponent<SpriteRenderer>() != null)
        {
            if (face == 1)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = ClassicFace;
            }
            else if (face == 2)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = HappyFace;
            }
            else if (face == 3)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = SadFace;
            }
            else if (face == 4)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = FreakyFace;
            }
            else if (face == 5)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = BlankFace;
            }
            else if(face == 6)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = WinkFace;
            }
            else if(face == 7)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = GayFace;
            }
            else if (face == 8)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = UwUFace;
            }
            else if (face == 9)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = RaisedEyebrowFace;
            }
        }
        
        // This uses the same number-to-sprite mapping as the block above, so adding a face means
        // extending both lists the same way.
        if (gameObject.GetComponent<Image>() != null)
        {
            if (face == 1)
            {
                gameObject.GetComponent<Image>().sprite = ClassicFace;
            }
            else if (face == 2)
            {
                gameObject.GetComponent<Image>().sprite = HappyFace;
            }
            else if (face == 3)
            {
                gameObject.GetComponent<Image>().sprite = SadFace;
            }
            else if (face == 4)
            {
                gameObject.GetComponent<Image>().sprite = FreakyFace;
            }
            else if (face == 5)
            {
                gameObject.GetComponent<Image>().sprite = BlankFace;
            }
            else if (face == 6)
            {
                gameObject.GetComponent<Image>().sprite = WinkFace;
            }
            else if (face == 7)
            {
                gameObject.GetComponent<Image>().sprite = GayFace;
            }
            else if (face == 8)
            {
                gameObject.GetComponent<Image>().sprite = UwUFace;
            }
            else if (face == 9)
            {
                gameObject.GetComponent<Image>().sprite = RaisedEyebrowFace;
            }
        }

    }
}
