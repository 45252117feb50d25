/*
 * Runs the new-game settings screen. Button handlers write choices into static fields, which
 * outlive scene loads and so carry into the game. Update moves three highlight markers every frame
 * to sit over the current speed, quality and map choices. StartGame counts a play in PlayerPrefs,
 * resets abilities and loads the Loading scene after the usual fade delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGameButtons : MonoBehaviour
{
    public static bool LowQuality = false;
    public static int map_type = 0;
    public static float speed = 3;
    public RectTransform Select_Speed;
    public RectTransform Select_Quality;
    public RectTransform Select_Map;

    void Update()
    {
        // The speed marker sits at x 160 for speed 2, at x 60 and widened 1.4 times for speed 3,
        // and at x -40 for anything else, which is 4 from the slow button.
        if(speed == 2)
        {
            Select_Speed.anchoredPosition = new Vector3(160, -50, 0);
            Select_Speed.localScale = new Vector3(1, 1, 1);
        }
        else if(speed == 3)
        {
            Select_Speed.anchoredPosition = new Vector3(60, -50, 0);
            Select_Speed.localScale = new Vector3(1.4f, 1, 1);
        }
        else
        {
            Select_Speed.anchoredPosition = new Vector3(-40, -50, 0);
            Select_Speed.localScale = new Vector3(1, 1, 1);
        }
        if (LowQuality == false)
        {
            Select_Quality.anchoredPosition = new Vector3(60, -50, 0);
        }
        else
        {
            Select_Quality.anchoredPosition = new Vector3(-40, -50, 0);
        }
        if(map_type == 1)
        {
            Select_Map.anchoredPosition = new Vector3(60, -50, 0);
        }
        else
        {
            Select_Map.anchoredPosition = new Vector3(-40, -50, 0);
        }
    }
    
    private void Start()
    {
    }

    public void StartGame()
    {
        // highscore checks this plays counter before it shows a high score.
        PlayerPrefs.SetInt("plays", PlayerPrefs.GetInt("plays",0)+1);
        Upgrading.Reset_Abilities();
        StartCoroutine(BaseButtons.Load("Loading", 0.86f / PlayerPrefs.GetFloat("animation_speed", 3)));
    }

    public void SelectMap_Grass()
    {
        map_type = 0;
    }

    public void SelectMap_Snow()
    {
        map_type = 1;
    }


    public void SelectQuality_high()
    {
        LowQuality = false;
    }

    public void SelectQuality_low()
    {
        LowQuality = true;
    }

    /// <summary>
    /// Each speed button also sets EnemyManager.wavetimes: 20 for fast, 30 for medium and 40 for
    /// slow.
    /// </summary>
    public void SelectSpeed_fast()
    {
        EnemyManager.wavetimes = 20;
        speed = 2;
    }

    public void SelectSpeed_medium()
    {
        EnemyManager.wavetimes = 30;
        speed = 3;
    }

    public void SelectSpeed_slow()
    {
        EnemyManager.wavetimes = 40;
        speed = 4;
    }
}
