/*
 * Drives the menu scenes through clicks, presses and hovers, and checks what each scene shows,
 * which scene each button loads and what it stores in PlayerPrefs. Main-menu labels are re-read
 * from PlayerPrefs, so prefs changed after Load appear after one Engine.Step. Scene changes wait
 * for the fade-out, so tests run the engine for a set time before reading Scene.
 */
using Discord;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MainMenuFadesInWithVersionCoinsAndHighScoreOncePlayed()
    {
        PlayerPrefs.SetInt("Coins", 12);
        Load("Main Screen");
        Animator fade = Find("fade").GetComponent<Animator>();
        Assert.Equal(("FadeIn", 3f), (fade.state, fade.speed));
        Assert.Equal("V1.0 Beta", Text("version"));
        Assert.Equal("12 coins", Text("coins"));
        // The high score line stays empty until a play has been recorded.
        Assert.Equal("", Text("hiscore"));

        PlayerPrefs.SetInt("plays", 1);
        PlayerPrefs.SetInt("highscore", 4);
        PlayerPrefs.SetInt("hightime", 95);
        Engine.Step();
        // Once plays, highscore and hightime exist, the next frame fills the line, with two spaces
        // after the colon.
        Assert.Equal("High Score:  95 seconds and 4 waves", Text("hiscore"));
    }

    [Fact]
    public void HighScoreTakesTheSingularForOneWaveAndOneSecond()
    {
        PlayerPrefs.SetInt("plays", 1);
        PlayerPrefs.SetInt("highscore", 1);
        PlayerPrefs.SetInt("hightime", 1);
        Load("Main Screen");
        // One second and one wave both take the singular; two waves switch only that word.
        Assert.Equal("High Score:  1 second and 1 wave", Text("hiscore"));
        PlayerPrefs.SetInt("highscore", 2);
        Engine.Step();
        Assert.Equal("High Score:  1 second and 2 waves", Text("hiscore"));
    }

    [Fact]
    public void MenuButtonsFadeOutThenLoadTheirSceneAndExitQuits()
    {
        // Each pair is a button and the scene it opens; that scene's Back button leads home.
        var routes = new[] { ("Play", "NewGame"), ("Customize", "Customize"), ("Statistics", "Statistics"), ("Settings", "Settings"), ("Patch notes", "Patch_notes") };
        foreach (var (button, scene) in routes)
        {
            Load("Main Screen");
            // Exit is clicked during the fade-out; its raycast target is off, so the click does
            // nothing and quitting stays false.
            Do("click " + button, "click Exit");
            Assert.Equal("FadeOut", Find("fade").GetComponent<Animator>().state);
            Assert.False(Find("Exit").GetComponent<Image>().raycastTarget);
            // The scene changes between 0.25 s and 0.31 s after the click.
            Engine.Run(0.25f);
            Assert.Equal("Main Screen", Scene);
            Engine.Run(0.06f);
            Assert.Equal(scene, Scene);
            Assert.False(Engine.quitting);
            Do("click Back");
            Engine.Run(0.31f);
            Assert.Equal("Main Screen", Scene);
        }
        // From the main menu, Exit leaves quitting false after 0.25 s and the next wait command
        // returns false.
        Do("click Exit");
        Engine.Run(0.25f);
        Assert.False(Engine.quitting);
        Assert.False(Commands.Run("wait 0.1"));
    }

    [Fact]
    public void LinkButtonsPrintTheirAddresses()
    {
        Load("Main Screen");
        string printed = Printed("click Website", "click Instagram", "click Itch", "click Discord", "click GitHub project", "click GitHub profile");
        // Each of the six link buttons prints one line starting with open and an https address.
        Assert.Equal(6, printed.Split("open https://").Length - 1);
        Assert.Contains("open https://github.com/example-dev/ThePixelBanditExe", printed);
    }

    [Fact]
    public void ResetAllWipesPrefsSavesClassicAndReloads()
    {
        PlayerPrefs.SetInt("Coins", 40);
        PlayerPrefs.SetString("MallowColor", "Raw");
        Load("Settings");
        GameObject before = Find("menu");
        // Reset all deletes every preference, stores the Classic colour as red 1, 0, 0 and reloads
        // Settings, which destroys the old menu object.
        Do("click Reset all");
        Assert.True(before == null);
        Assert.Equal("Settings", Scene);
        Assert.False(PlayerPrefs.HasKey("Coins"));
        Assert.Equal((1f, 0f, 0f, "Classic"), (PlayerPrefs.GetFloat("MallowColorR"), PlayerPrefs.GetFloat("MallowColorG"), PlayerPrefs.GetFloat("MallowColorB"), PlayerPrefs.GetString("MallowColor")));
    }

    [Fact]
    public void CustomizerSavesColourAndFaceAndThePreviewFollows()
    {
        Load("Customize");
        Engine.Step();
        // The default mallow is named Neutral Classic, in pure red.
        Assert.Equal("Neutral Classic Mallow", Text("Mallow name"));
        Assert.Equal(1f, Find("Mallow name").GetComponent<TMPro.TMP_Text>().color.r);
        Assert.Equal(0f, Find("Mallow name").GetComponent<TMPro.TMP_Text>().color.g);

        // Burned with the Happy face turns the preview's red to 0.25 and its sprite to Happy,
        // saves face 2 and colour Burned, and the name's green channel becomes 1.
        Do("press Burned", "press Happy face");
        Image preview = Find("Mallow").GetComponent<Image>();
        Assert.Equal((0.25f, "Happy"), (preview.color.r, preview.sprite.name));
        Assert.Equal((2, "Burned"), (PlayerPrefs.GetInt("MallowFace"), PlayerPrefs.GetString("MallowColor")));
        Assert.Equal("Happy Burned Mallow", Text("Mallow name"));
        Assert.Equal(1f, Find("Mallow name").GetComponent<TMPro.TMP_Text>().color.g);
    }

    [Fact]
    public void HoverGrowsAButtonEvenWhilePausedAndLeaveShrinksIt()
    {
        Load("Main Screen");
        Engine.Step();
        // With time stopped, hovering still grows Play to 1.1 and leaving shrinks it back, so the
        // scaling does not depend on Time.timeScale.
        Time.timeScale = 0;
        Do("hover Play");
        Engine.Run(0.1f);
        Assert.Equal(1.1f, Find("Play").transform.localScale.y, 3);
        Do("leave Play");
        Engine.Run(0.1f);
        Assert.Equal(1f, Find("Play").transform.localScale.x, 3);
    }

    [Fact]
    public void NewGameChoicesMoveHighlightsAndStartLoadsTheRun()
    {
        Load("NewGame");
        RectTransform speed = (RectTransform)Find("speed highlight").transform;
        Do("click Fast");
        // Speed choices set wavetimes to 20, 30 or 40 s and move the highlight to x 160, 60 or
        // -40; only Medium also scales it to 1.4.
        Assert.Equal((20, 160f, -50f, 1f), (EnemyManager.wavetimes, speed.anchoredPosition.x, speed.anchoredPosition.y, speed.localScale.x));
        Do("click Medium");
        Assert.Equal((30, 60f, 1.4f), (EnemyManager.wavetimes, speed.anchoredPosition.x, speed.localScale.x));
        Do("click Slow");
        Assert.Equal((40, -40f, 1f), (EnemyManager.wavetimes, speed.anchoredPosition.x, speed.localScale.x));
        // Quality and map highlights sit at x -40 or 60 depending on the choice.
        Do("click Low", "click Snow");
        Assert.Equal((-40f, 60f), (((RectTransform)Find("quality highlight").transform).anchoredPosition.x, ((RectTransform)Find("map highlight").transform).anchoredPosition.x));
        Do("click High", "click Grass");
        Assert.Equal((60f, -40f), (((RectTransform)Find("quality highlight").transform).anchoredPosition.x, ((RectTransform)Find("map highlight").transform).anchoredPosition.x));

        // Start counts one play and reaches Loading within 0.3 s.
        Do("click Start", "wait 0.3");
        Assert.Equal(1, PlayerPrefs.GetInt("plays"));
        Assert.Equal("Loading", Scene);
    }

    [Fact]
    public void StatisticsArrowsScrollTheArea()
    {
        Load("Statistics");
        // Down scrolls the area up 645 units; Up returns it to 0.
        Do("click Down");
        Assert.Equal(645f, ((RectTransform)Find("scroll area").transform).anchoredPosition.y);
        Do("click Up");
        Assert.Equal(0f, ((RectTransform)Find("scroll area").transform).anchoredPosition.y);
    }

    [Fact]
    public void MainMenuSetsThePresenceAndLogsIt()
    {
        // Standard error is swapped for a StringWriter around the load and restored in finally, so
        // later tests still write to the real stream even if the load throws.
        System.IO.TextWriter before = System.Console.Error;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetError(log);
        try
        {
            Load("Main Screen");
            Engine.Step();
        }
        finally
        {
            System.Console.SetError(before);
        }
        // The presence state is set and its confirmation is logged.
        Assert.Equal("Playing Singleplayer", ActivityManager.presence.Value.State);
        Assert.Contains("Discord status set!", log.ToString());
    }
}
