/*
 * Handles in-game pause and info controls. PauseGame toggles between paused and running by setting
 * Time.timeScale to 0 or 1, plays a sound, shows or hides the pause overlay and dark background,
 * and refreshes the score text each time. CloseGame restores normal time before starting the fade
 * back to the main screen, because the wait inside Load uses scaled time and would not advance at
 * timescale 0.
 */
using UnityEngine;
using TMPro;

public class GameButtons : MonoBehaviour
{
    public GameObject FullStats;
    public GameObject PauseAura;
    public GameObject BackroundBlack;
    public TMP_Text survived;

    public AudioClip Select;
    public AudioClip Unpause;

    bool IsPaused;

    public void Start()
    {
        FullStats.SetActive(false);
        PauseAura.SetActive(false);
    }

    public void Get_current_stats()
    {
        string word_time = string.Empty;
        string word_waves = string.Empty;

        // The shown wave count is waves minus one, so the singular word goes with a stored 2. For
        // example, waves 4 and 95 seconds reads "Current Score: 95 seconds and 3 waves".
        if (EnemyManager.waves != 2)
        {
            word_waves = "waves";
        }
        else
        {
            word_waves = "wave";
        }

        if (TimeManager.ActualTime != 1)
        {
            word_time = "seconds";
        }
        else
        {
            word_time = "second";
        }
        survived.SetText("Current Score: " + TimeManager.ActualTime.ToString() + " " + word_time + " and " + Mathf.Max(0, EnemyManager.waves - 1).ToString() +" " + word_waves);
    }

    public void ToggleInfo()
    {
        if(FullStats.activeSelf == false)
        {
            FullStats.SetActive(true);
        }
        else
        {
            FullStats.SetActive(false);
        }
    }

    public void CloseGame()
    {
        Time.timeScale = 1.0f;
        StartCoroutine(BaseButtons.Load("Main Screen", 0.86f / PlayerPrefs.GetFloat("animation_speed", 3)));
    }

    public void PauseGame()
    {
        Get_current_stats();
        if(IsPaused == false)
        {
            SoundFXManager.instance.PlaySoundFXClip(Select, transform, 0.5f);
            Time.timeScale = 0.0f;
            IsPaused = true;
            PauseAura.SetActive(true);
            BackroundBlack.SetActive(true);
        }
        else
        {
            SoundFXManager.instance.PlaySoundFXClip(Unpause, transform, 0.5f);
            Time.timeScale = 1.0f;
            IsPaused = false;
            PauseAura.SetActive(false);
            BackroundBlack.SetActive(false);
        }
    }
}
