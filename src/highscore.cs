/*
 * Shows the saved best run and the coin total on the menu. Coins are read once at start. The high
 * score text is rebuilt every frame, but only after at least one play has been counted, so before
 * the first game the label keeps its text from the scene.
 */
using UnityEngine;
using TMPro;

public class highscore : MonoBehaviour
{
    public TMP_Text hiscore;
    public TMP_Text coin_amount;

    void Update()
    {
        int waves = PlayerPrefs.GetInt("highscore");
        int time = PlayerPrefs.GetInt("hightime");
        if (PlayerPrefs.GetInt("plays", 0) > 0)
        {
            string word_time = string.Empty;
            string word_waves = string.Empty;

            // Unlike the in-game score, the stored wave count is shown as it is, so 1 takes the
            // singular; highscore 3 with hightime 1 reads "1 second and 3 waves".
            if (waves != 1)
            {
                word_waves = "waves";
            }
            else
            {
                word_waves = "wave";
            }

            if (time != 1)
            {
                word_time = "seconds";
            }
            else
            {
                word_time = "second";
            }
            hiscore.SetText("High Score:  " + time.ToString() + " " + word_time + " and " + Mathf.Max(0, waves).ToString() + " " + word_waves);
        }
    }

    private void Start()
    {
        coin_amount.SetText(PlayerPrefs.GetInt("Coins", 0).ToString() + " coins");
    }
}
