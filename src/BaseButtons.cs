/*
 * Drives the menu buttons. Each scene-loading handler first switches off raycasts on the object
 * named "Exit" and its first child, then starts Load, which plays the Crossfade fade-out, waits,
 * and changes scene. Start undoes this on arrival by switching raycasts back on and fading in. The
 * wait is 0.86 divided by the saved animation_speed preference (default 3), which is also the
 * value Crossfade uses as its animator speed, so with the default the scene changes about 0.29
 * seconds after the fade starts. Other handlers open web pages, quit after the same delay, or wipe
 * saved preferences.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BaseButtons : MonoBehaviour
{
    void Start()
    {
        // The object is looked up by name, so the scene needs an object called "Exit"; if there is
        // none, both raycast steps are skipped and only the fade-in runs.
        GameObject exit = GameObject.Find("Exit");

        if (exit != null && exit.GetComponent<Image>() != null)
        {
            exit.GetComponent<Image>().raycastTarget = true;
        }
        if (exit != null && exit.transform.childCount > 0)
        {
            Transform child = exit.transform.GetChild(0);
            if (child != null && child.GetComponent<TMPro.TMP_Text>() != null)
            {
                child.GetComponent<TMPro.TMP_Text>().raycastTarget = true;
            }
        }
        Crossfade.FadeIn();
    }

    /// <summary>
    /// Static, so GameButtons and NewGameButtons can run it as a coroutine on their own components.
    /// The scene loads only after the full wait, and Unity stops the coroutine if the owning object
    /// is destroyed or disabled first.
    /// </summary>
    public static IEnumerator Load(string name, float time)
    {
        Crossfade.FadeOut();
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(name);
    }

    /// <summary>
    /// Switches off raycasts so the Exit button and its label stop taking clicks while the fade and
    /// load are under way.
    /// </summary>
    public void DisableButtons()
    {
        GameObject exit = GameObject.Find("Exit");
        
        if (exit != null && exit.GetComponent<Image>() != null)
        {
            exit.GetComponent<Image>().raycastTarget = false;
            Transform child = exit.transform.GetChild(0);
            if (child != null)
            {
                child.GetComponent<TMPro.TMP_Text>().raycastTarget = false;
            }
        }
    }

    public void LoadMainScreen()
    {
        DisableButtons();
        // The Main Screen and NewGame loads also reset abilities through Upgrading before leaving.
        Upgrading.Reset_Abilities();
        StartCoroutine(Load("Main Screen", 0.86f / PlayerPrefs.GetFloat("animation_speed", 3)));
    }

    public void LoadCustomizer()
    {
        DisableButtons();
        StartCoroutine(Load("Customize", 0.86f / PlayerPrefs.GetFloat("animation_speed", 3)));
    }
    public void LoadPatchNotes()
    {
        DisableButtons();
        StartCoroutine(Load("Patch_notes", 0.86f / PlayerPrefs.GetFloat("animation_speed", 3)));
    }

    public void LoadGameSettings()
    {
        DisableButtons();
        Upgrading.Reset_Abilities();
        StartCoroutine(Load("NewGame", 0.86f / PlayerPrefs.GetFloat("animation_speed", 3)));
    }

    public void LoadSettings()
    {
        DisableButtons();
        StartCoroutine(Load("Settings", 0.86f / PlayerPrefs.GetFloat("animation_speed", 3)));
    }

    public void LoadStats()
    {
        DisableButtons();
        StartCoroutine(Load("Statistics", 0.86f / PlayerPrefs.GetFloat("animation_speed", 3)));
    }

    IEnumerator exit_transition()
    {
        float time = 0.86f / PlayerPrefs.GetFloat("animation_speed", 3);
        yield return new WaitForSeconds(time);
        // Unity ignores Application.Quit in the editor, so this only closes a built player.
        Application.Quit();
    }
    
    public void ExitGame()
    {
        Crossfade.FadeOut();
        StartCoroutine(exit_transition());
    }

    public void OpenWell()
    {
        Application.OpenURL("https://example-dev.example/");
    }
    public void OpenInsta()
    {
        Application.OpenURL("https://www.instagram.com/example-dev/");
    }
    public void OpenItch()
    {
        Application.OpenURL("https://example-dev.itch.io/mallow-rush-the-pixel-bandit");
    }
    public void OpenDiscord()
    {
        Application.OpenURL("https://discord.com/invite/EXAMPLE");
    }
    public void OpenGitHubProject()
    {
        Application.OpenURL("https://github.com/example-dev/ThePixelBanditExe");
    }
    public void OpenGitHubProfile()
    {
        Application.OpenURL("https://github.com/example-dev");
    }

    public void ResetALL()
    {
        // Erases every saved value, including high scores, coins and animation_speed, then writes
        // back only the default red "Classic" colour that ColorChanger also seeds. The current
        // scene then reloads so its scripts read the cleared values.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("MallowColorR", 1);
        PlayerPrefs.SetFloat("MallowColorG", 0);
        PlayerPrefs.SetFloat("MallowColorB", 0);
        PlayerPrefs.SetString("MallowColor", "Classic");
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
