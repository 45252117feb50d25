/*
 * Plays whole runs of the Loading scene through the shared Play base: each test loads the scene,
 * usually lets Quiet clear what the run spawned, then drives input, chat lines or static fields
 * directly and steps the engine to check the outcome. Static state such as Movement.health,
 * EnemyManager.waves and PlayerPrefs is set between steps, so a change is seen only after the next
 * Engine.Step or Engine.Run. PlayerPrefs and static settings written before Load are read while
 * the scene starts, and they persist across the several Loads inside one test.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void RunBeginsOnASpawnCellWithTemplatesHiddenAndAFreshHud()
    {
        // With the coords preference on, the HUD shows the position; with it at 0 (second half)
        // the display loses its text component instead of showing blanks.
        PlayerPrefs.SetFloat("coords", 1);
        Load("Loading");
        Engine.Run(0.1f);
        Vector3 p = Player.transform.position;
        // The start cell must fall in x from -30 to 29 and y from -12 to 11.
        Assert.InRange(p.x, -30, 29);
        Assert.InRange(p.y, -12, 11);
        // GameObject.Find only sees active objects, so null here means the pickup templates stay
        // inactive in the scene.
        Assert.All(new[] { "xp", "bigxp", "verybigxp", "coin1" }, name => Assert.Null(Find(name)));
        Assert.Equal(("100", "1", "Xp: 0/10", "60 fps"), (Text("HpDisplay"), Text("LevelDisplay"), Text("XpDisplay"), Text("FPSDisplay")));
        Assert.Contains("Speed: 10m/s", Text("StatDisplay"));
        // The position is printed with the float's default formatting and two spaces between the X
        // and Y parts.
        Assert.Equal($"X: {p.x}  Y: {p.y}", Text("CoordsDisplay"));

        PlayerPrefs.SetFloat("coords", 0);
        Load("Loading");
        Engine.Step();
        Assert.Null(Find("CoordsDisplay").GetComponent<TMP_Text>());
    }

    [Fact]
    public void MapPutsDecorationsOnFreeCellsAndTintsTheGroundForTheMap()
    {
        // Map type 1 must yield 80 barrels, 10 rare barrels and 40 apples, 130 decorations in all,
        // and leave the ground white; type 0 tints it green.
        NewGameButtons.map_type = 1;
        Load("Loading");
        Engine.Step();
        Vector3 p = Player.transform.position;
        Assert.Equal((80, 10, 40), (All<BarrelAI>().Length, All<RareBarrelAI>().Length, All<AppleAI>().Length));
        var cells = All<BarrelAI>().Select(b => b.transform.position).Concat(All<RareBarrelAI>().Select(b => b.transform.position))
            .Concat(All<AppleAI>().Select(a => a.transform.position)).Select(v => (v.x, v.y)).ToArray();
        // All 130 (x, y) positions differ, so no two decorations share a cell.
        Assert.Equal(130, cells.Distinct().Count());
        // None sits on the player's cell or one of its four neighbours, i.e. Manhattan distance 1
        // or less.
        Assert.DoesNotContain(cells, c => Math.Abs(c.x - p.x) + Math.Abs(c.y - p.y) <= 1);
        Assert.All(cells, c => Assert.True(c.x >= -190 && c.x <= 189 && c.y >= -75 && c.y <= 75));
        Assert.Equal(Color.white, Find("ground").GetComponent<SpriteRenderer>().color);

        NewGameButtons.map_type = 0;
        Load("Loading");
        // No extra step is taken: the tint is already set by the end of Load's single step.
        Assert.Equal(Color.green, Find("ground").GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void HeldAxesMoveThePlayerAndCameraButNotWhileChatting()
    {
        Load("Loading");
        Quiet();
        float x = Player.transform.position.x;
        // The expected shift, 61 × 10 / 60 ≈ 10.17 units, is speed 10 over 61 frames of a sixtieth
        // of a second; it is compared to two decimals.
        Do("axis 1 0", "wait 1");
        Assert.Equal(x + 61 * 10f / 60, Player.transform.position.x, 2);
        // The camera follows the player's x and keeps its z at -5.
        Assert.Equal((Player.transform.position.x, -5f), (Find("main camera").transform.position.x, Find("main camera").transform.position.z));
        Do("axis 0 1");
        // Moving up shows the back sprite and hides the eyes, so only the first is found.
        Assert.Equal((true, false), (Find("back") != null, Find("eyes") != null));

        // Return opens the chat; with the up axis still held, the player must not move for a whole
        // second.
        Do("key Return");
        Vector3 before = Player.transform.position;
        Do("wait 1");
        Assert.Equal(before.y, Player.transform.position.y);

        // Escape closes the chat and the axis is released, so only the teleport below moves the
        // player.
        Do("key Escape", "axis 0 0");
        Player.transform.position = new Vector3(195, 80, 0);
        Engine.Step();
        // At (195, 80), past the map, the camera stops at x 189.75 and y 75 instead of following.
        Assert.Equal((189.75f, 75f), (Find("main camera").transform.position.x, Find("main camera").transform.position.y));
    }

    [Fact]
    public void DashDoublesSpeedForAMomentThenCoolsDown()
    {
        Load("Loading");
        Quiet();
        Movement movement = Player.GetComponent<Movement>();
        RectTransform sensor = (RectTransform)Find("dash sensor").transform;
        // Space starts a dash: techspeed doubles from 10 to 20 on the next frame.
        Do("key Space");
        Engine.Step();
        Assert.Equal(20f, movement.techspeed);
        Engine.Run(0.25f);
        // A second Space 0.25 s later does not restart the dash; it has already ended and speed is
        // back to 10.
        Do("key Space");
        Assert.Equal(10f, movement.techspeed);
        Engine.Run(1.5f);
        // The sensor's width tracks the cooldown refill: 20 to 25 at 1.75 s after the dash, 44 to
        // 45 at 3.25 s, when Space works again.
        Assert.InRange(sensor.sizeDelta.x, 20, 25);
        Engine.Run(1.5f);
        Assert.InRange(sensor.sizeDelta.x, 44, 45);
        Do("key Space");
        Engine.Step();
        Assert.Equal(20f, movement.techspeed);
    }

    [Fact]
    public void HealthRegeneratesUpToMaxAndWarnsUnderAFifth()
    {
        Load("Loading");
        Quiet();
        Movement.health = 50;
        // Regeneration from 50 over 5 s lands between 56 and 58, a little over one point a second.
        Engine.Run(5);
        Assert.InRange(Movement.health, 56, 58);
        Movement.health = 99;
        // From 99, two seconds of regeneration stop at the maximum of 100.
        Engine.Run(2);
        Assert.Equal(100, Movement.health);
        // The warning appears below 20 and is gone again at exactly 20.
        Movement.health = 19;
        Engine.Step();
        Assert.NotNull(Find("health warning"));
        Movement.health = 20;
        Engine.Step();
        Assert.Null(Find("health warning"));

        // With the damage warning preference at 0, low health writes nothing to standard error
        // during 0.1 s and no damage aura exists.
        PlayerPrefs.SetFloat("damage_warning", 0);
        Load("Loading");
        Movement.health = 19;
        Assert.Equal("", Logged("wait 0.1"));
        Assert.Null(Find("damage aura"));
    }

    [Fact]
    public void EnemiesWalkToThePlayerAndStrikeForDamageLessDefence()
    {
        Load("Loading");
        // Regeneration is set near zero so the loss measured below comes from the strike alone.
        Movement.regen = 0.001f;
        Quiet();
        GameObject tofu = Spawn(Chat.Tofu, 5, 0);
        Movement.defence = 4;
        Engine.Run(1.5f);
        Assert.InRange(Vector3.Distance(tofu.transform.position, Player.transform.position), 0, 1.2f);
        // With defence 4 set after the spawn, the tofu reaches within 1.2 units in 1.5 s and
        // health drops by 6.
        Assert.Equal(94, Movement.health);
        Assert.True(Movement.LastAttacker == tofu);
    }

    [Fact]
    public void CarrotShieldSetsHealthBackToSixtyOnce()
    {
        Load("Loading");
        Quiet();
        GameObject carrot = Spawn(Chat.Carrot, 8, 0);
        Engine.Step();
        CarrotAI ai = carrot.GetComponent<CarrotAI>();
        // The shield is the carrot's first child and the same object its AI holds.
        GameObject shield = carrot.transform.GetChild(0).gameObject;
        Assert.True(ai.carrot_shield == shield);
        ai.health = 35;
        Engine.Step();
        // At 35 nothing happens; at 34 the shield breaks, health resets to 60 and the shield
        // object is destroyed.
        Assert.Equal(35, ai.health);
        ai.health = 34;
        Engine.Step();
        Assert.Equal(60, ai.health);
        Assert.True(shield == null);
        // With no shield left, a drop to 30 stays, so the reset happens only once.
        ai.health = 30;
        Engine.Step();
        Assert.Equal(30, ai.health);
    }

    [Fact]
    public void KilledEnemiesAreCountedAndDropTheirXp()
    {
        Load("Loading");
        Quiet();
        // Four enemies, 20 to 35 units above the player, each a different kind.
        GameObject[] enemies = { Spawn(Chat.Tofu, 0, 20), Spawn(Chat.Bocolui, 0, 25), Spawn(Chat.Carrot, 0, 30), Spawn(Chat.rice, 0, 35) };
        Engine.Step();
        enemies[0].GetComponent<TofuAI>().health = 0;
        enemies[1].GetComponent<BroccoliAI>().health = 0;
        enemies[2].GetComponent<CarrotAI>().health = 0;
        enemies[3].GetComponent<RiceAI>().health = 0;
        Engine.Step();
        // The shield takes the first blow.
        enemies[2].GetComponent<CarrotAI>().health = 0;
        Engine.Step();
        Assert.All(enemies, e => Assert.True(e == null));
        // Each kind raises its own kill counter in PlayerPrefs.
        Assert.Equal((1, 1, 1, 1), (PlayerPrefs.GetInt("TofuKills"), PlayerPrefs.GetInt("BrocKills"), PlayerPrefs.GetInt("CarrotKills"), PlayerPrefs.GetInt("RiceKills")));
        // Tofu 2, broccoli 5, carrot 10 and rice 3: the orbs left on the ground, weighted 10, 5 or
        // 1 by XpOnTheGround, total 20.
        Assert.Equal(2 + 5 + 10 + 3, XpOnTheGround());
    }

    [Fact]
    public void MinesHitForFiveOrFifteenAndVanish()
    {
        Load("Loading");
        Movement.regen = 0.001f;
        Quiet();
        // A mine spawned on the player goes off at once and removes itself: the rice mine takes 5,
        // the boss mine 15 more, from 95 to 80.
        GameObject mine = Spawn(Chat.rice.GetComponent<RiceAI>().mine, 0, 0);
        Engine.Step();
        Assert.Equal(95, Movement.health);
        Assert.True(mine == null);
        Spawn(Chat.ricky.GetComponent<RickyAI>().mine, 0, 0);
        Engine.Step();
        Assert.Equal(80, Movement.health);

        // A live rice enemy 30 units off lays mines within a second.
        Spawn(Chat.rice, 0, 30);
        Engine.Run(1);
        Assert.NotEmpty(All<RiceMineAI>());
    }

    [Fact]
    public void BossScalesWithWavesSpawnsRiceAndGrowsStrongerAtEachQuarter()
    {
        Load("Loading");
        Quiet();
        // Defence 500 keeps the player alive through the boss's attacks.
        Movement.defence = 500;
        EnemyManager.waves = 20;
        GameObject boss = Spawn(Chat.ricky, 0, 12);
        Engine.Step();
        RickyAI ai = boss.GetComponent<RickyAI>();
        // At wave 20 the boss starts with health 2000, speed 7 and damage 20, read from
        // EnemyManager.waves when it spawns.
        Assert.Equal((2000f, 7f, 20f), (ai.health, ai.speed, ai.dmg));
        Engine.Run(1.1f);
        // Within 1.1 s it has called up rice enemies, 11 in all.
        Assert.Equal(11, All<RiceAI>().Length);

        // 1400 is 70 % of 2000, past the first quarter lost, so the next step moves it to stage 2
        // and speed 8.
        ai.health = 1400;
        Engine.Step();
        Assert.Equal((2, 8f), (ai.stage, ai.speed));
        Engine.Run(1);
        // It regains 4 health in a second; the bar fill scales x by health over the 2000 maximum,
        // 1404 / 2000 = 0.702.
        Assert.Equal(1404, ai.health);
        Assert.Equal(0.702f, Find("boss bar fill").transform.localScale.x, 3);

        // Health below zero kills it and counts one boss kill.
        ai.health = -100;
        Engine.Step();
        Assert.True(boss == null);
        Assert.Equal(1, PlayerPrefs.GetInt("RickyKills"));
    }

    [Fact]
    public void FarEnemiesDespawn()
    {
        Load("Loading");
        Quiet();
        // 80 units away is out of range and despawns within 3.1 s; 20 away stays.
        GameObject far = Spawn(Chat.Tofu, 80, 0), near = Spawn(Chat.Tofu, 20, 0);
        Engine.Run(3.1f);
        Assert.True(far == null);
        Assert.True(near != null);
    }

    [Fact]
    public void WavesComeEveryWavetimesAroundThePlayerAndAPauseStopsThem()
    {
        // wavetimes is set before Load so the run uses 20 s waves; the attack controller is
        // destroyed so shots cannot kill the spawned enemies.
        EnemyManager.wavetimes = 20;
        Load("Loading");
        UnityEngine.Object.Destroy(All<AttackController>()[0]);
        Movement.defence = 500;
        Vector3 p = Player.transform.position;
        // Loading starts wave 1 with 3 enemies.
        Assert.Equal(1, EnemyManager.waves);
        Assert.Equal(3, All<MeleeFollow>().Length);
        // 12 to 18 units away, less the one step they walked in this frame.
        Assert.All(All<MeleeFollow>(), e => Assert.InRange(Vector3.Distance(e.transform.position, p), 12 - 0.11f, 18));
        Engine.Run(20.1f);
        // After 20.1 s wave 2 adds 4 more, 7 in all, and the run clock reads 20.
        Assert.Equal((2, 7, 20), (EnemyManager.waves, All<MeleeFollow>().Length, TimeManager.ActualTime));

        // While paused for 30 s neither the wave count nor the clock moves.
        Do("click Pause", "wait 30");
        Assert.Equal((2, 20), (EnemyManager.waves, TimeManager.ActualTime));
        Do("click Resume");
        // From wave 9 the next wave brings the boss, found by its clone name.
        EnemyManager.waves = 9;
        Engine.Run(20);
        Assert.NotNull(Find("Ricky(Clone)"));

        // Past the map's edge the wave still comes, inside the map.
        Player.transform.position = new Vector3(230, 0, 0);
        Engine.Run(20);
        // Two more waves have come since wave 9, making 11.
        Assert.Equal(11, EnemyManager.waves);
        Assert.Contains(All<MeleeFollow>(), e => e.transform.position.x > 170 && e.transform.position.x < 190);
    }

    [Fact]
    public void PickupsAddXpCoinsAndHealth()
    {
        Load("Loading");
        Movement.regen = 0.001f;
        Quiet();
        // SpawnCoins is a coroutine, so it is started on the player's Movement; the three coins
        // reach the Coins preference within one step.
        Player.GetComponent<Movement>().StartCoroutine(Movement.SpawnCoins(3, Player.transform.position));
        Engine.Step();
        // The popup names the amount and the counter plays CoinDown, switching to CoinUp within 2
        // s.
        Assert.Equal((3, "+ 3 coins", "CoinDown"), (PlayerPrefs.GetInt("Coins"), Text("coin popup"), Find("coin counter").GetComponent<Animator>().state));
        Engine.Run(2);
        Assert.Equal("CoinUp", Find("coin counter").GetComponent<Animator>().state);

        // An apple touched at full health is left alone, its scale still 1.
        GameObject ignored = Spawn(Map.Apple, 0.5f, 0);
        Engine.Step();
        Assert.Equal(1f, ignored.transform.localScale.x);
        Movement.health = 50;
        Spawn(Map.Apple, -0.5f, 0);
        Engine.Step();
        // At 50 an apple heals 20 to 70; at 90 it stops at the maximum 100.
        Assert.Equal(70, Movement.health);
        Movement.health = 90;
        Spawn(Map.Apple, 0, 0.5f);
        Engine.Step();
        Assert.Equal(100, Movement.health);

        // Orbs 1.2 units off lie inside the 1.5 pickup range: 1 + 5 + 10 = 16 xp passes the 10
        // needed for level 2 and leaves 6; the orb 3 units off stays.
        Spawn(Chat.small_xp, 1.2f, 0);
        Spawn(Chat.big_xp, 0, -1.2f);
        Spawn(Chat.very_big_xp, -1.2f, 0);
        GameObject far = Spawn(Chat.small_xp, 3, 0);
        Engine.Run(0.5f);
        Assert.Equal((16, 2, 6f), (PlayerPrefs.GetInt("xp_earned"), Movement.LevelCounter, Movement.xpcount));
        Assert.True(far != null);
    }

    [Fact]
    public void DamageAuraRisesWithDamageAndFades()
    {
        Load("Loading");
        Quiet();
        // 30 damage raises the aura to about 60.
        Movement.TakeDamage(30, Player);
        Engine.Step();
        Assert.InRange(Movement.Damage_aura, 59, 60);
        // After 0.8 s it has faded to about 50, and the sprite's alpha follows at about a
        // hundredth of it.
        Engine.Run(0.8f);
        Assert.InRange(Movement.Damage_aura, 49, 51);
        Assert.InRange(Find("damage aura").GetComponent<SpriteRenderer>().color.a, 0.49f, 0.52f);
    }

    [Fact]
    public void PauseShowsTheScoreTogglesInfoAndResumesOrQuits()
    {
        Load("Loading");
        Quiet();
        (EnemyManager.waves, TimeManager.ActualTime) = (2, 1);
        Do("click Pause");
        // Pausing stops time; the score counts finished waves, one fewer than EnemyManager.waves,
        // and uses the singular for one second and one wave.
        Assert.Equal((0f, "Current Score: 1 second and 1 wave"), (Time.timeScale, Text("survived")));
        // Info toggles the full stat display on and off.
        Do("click Info");
        Assert.NotNull(Find("FullDisplay"));
        Do("click Info");
        Assert.Null(Find("FullDisplay"));
        Do("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("survived"));

        (EnemyManager.waves, TimeManager.ActualTime) = (4, 37);
        Do("click Pause");
        // At 4 waves and 37 s both words take the plural.
        Assert.Equal("Current Score: 37 seconds and 3 waves", Text("survived"));
        // Quit reaches the menu within 0.3 s with timeScale back at 1.
        Do("click Quit", "wait 0.3");
        Assert.Equal(("Main Screen", 1f), (Scene, Time.timeScale));
    }

    [Fact]
    public void DeathSavesTheScoreShowsTheKillerAndReturnsToTheMenu()
    {
        // The stored best is 2 waves and 500 s.
        PlayerPrefs.SetInt("highscore", 2);
        PlayerPrefs.SetInt("hightime", 500);
        Load("Loading");
        Quiet();
        GameObject rice = Spawn(Chat.rice, 30, 0);
        (EnemyManager.waves, TimeManager.ActualTime) = (4, 50);
        // 1000 damage dealt by the rice enemy kills the player and makes it the killer.
        Movement.TakeDamage(1000, rice);
        Engine.Step();
        Assert.True(Movement.Is_dead);
        // 4 waves means 3 passed, beating the stored 2 despite the shorter time, so high score and
        // time are both replaced, and the rice death counter and waves_passed are raised.
        Assert.Equal((3, 50, 1, 3), (PlayerPrefs.GetInt("highscore"), PlayerPrefs.GetInt("hightime"), PlayerPrefs.GetInt("RiceDeaths"), PlayerPrefs.GetInt("waves_passed")));
        Assert.Null(Find("HUD"));

        // After 0.3 s the death screen names the killer; a copy of it (hence the doubled Clone
        // suffix) stands at (-3, -348), beside the player moved to (0, -350).
        Engine.Run(0.3f);
        Assert.Equal("You died to rice! Better luck next time.\nSurvived for: 3 waves", Text("GeneralDisplay"));
        Assert.Equal((-3f, -348f), (Find("rice(Clone)(Clone)").transform.position.x, Find("rice(Clone)(Clone)").transform.position.y));
        Assert.Equal((0f, -350f), (Player.transform.position.x, Player.transform.position.y));
        Engine.Run(7.4f);
        Assert.Equal("Main Screen", Scene);

        // With the death animation off the menu comes within 0.3 s; waves_passed still holds 3
        // from the first death and 2 more are added.
        PlayerPrefs.SetFloat("death_animation", 0);
        Load("Loading");
        Quiet();
        EnemyManager.waves = 3;
        Movement.TakeDamage(1000, Spawn(Chat.Tofu, 30, 0));
        Engine.Run(0.1f);
        Assert.True(Movement.Is_dead);
        Assert.Equal((1, 5), (PlayerPrefs.GetInt("TofuDeaths"), PlayerPrefs.GetInt("waves_passed")));
        Engine.Run(0.3f);
        Assert.Equal("Main Screen", Scene);
    }

    [Fact]
    public void HighScoreKeepsMoreWavesAndOnEqualWavesTheLongerTime()
    {
        // Each row is waves, time and the expected stored best; prefs persist through the loop, so
        // rows build on each other: empty becomes (3, 50), a shorter tie keeps it, a longer tie
        // gives (3, 60), fewer waves never replace.
        foreach (var (waves, time, best) in new[] { (4, 50, (3, 50)), (4, 40, (3, 50)), (4, 60, (3, 60)), (3, 999, (3, 60)) })
        {
            Load("Loading");
            Engine.Step();
            (EnemyManager.waves, TimeManager.ActualTime) = (waves, time);
            Movement.health = 0;
            Engine.Step();
            Assert.Equal(best, (PlayerPrefs.GetInt("highscore"), PlayerPrefs.GetInt("hightime")));
        }
    }

    [Fact]
    public void ChatOpensWithKeysEchoesTextAndBlanksLater()
    {
        Load("Loading");
        Quiet();
        Do("key Return");
        Assert.NotNull(Find("chat"));
        // Sent text is echoed with a leading asterisk.
        Do("type hello", "key Return");
        Assert.Equal("* hello", Text("chat output"));
        Do("key Escape");
        Assert.Null(Find("chat"));
        // KeypadDivide opens the chat with a slash already typed.
        Do("key KeypadDivide");
        Assert.Equal("/", Find("chat input").GetComponent<TMP_InputField>().text);
        Do("type help", "key Return");
        Assert.StartsWith("* Type /help for help\n", Text("chat output"));
        // After 10.1 s the output is blanked to a single space.
        Engine.Run(10.1f);
        Assert.Equal(" ", Text("chat output"));
    }

    [Fact]
    public void ChatCommandsSpawnTeleportAndToggleGodMode()
    {
        Load("Loading");
        Quiet();
        Assert.Equal("! Spawning 3 tofu", Say("/spawn tofu 3"));
        Engine.Run(0.1f);
        Assert.Equal(3, All<TofuAI>().Length);
        // A missing, unknown or extra argument gives the same error.
        Assert.All(new[] { "/spawn", "/spawn dragon", "/spawn tofu 3 4" }, line => Assert.Equal("! Invalid arguments", Say(line)));
        // 256 exceeds the limit of 255.
        Assert.Equal("! Too many entities. 255 is the limit", Say("/spawn tofu 256"));

        Assert.Equal("! Teleported to 10 20", Say("/tp 10 20"));
        Assert.Equal((10f, 20f), (Player.transform.position.x, Player.transform.position.y));
        // x 201 and y -81 both fall outside the allowed area.
        Assert.Equal("! Out of bounds", Say("/tp 201 0"));
        Assert.Equal("! Out of bounds", Say("/tp 0 -81"));

        // God mode sets speed 18 and defence 500; turning it off restores 10 and 0, and asking for
        // the current state again only reports it.
        Assert.Equal("! God mode on. Dash to activate speed", Say("/god true"));
        Assert.Equal((18f, 500f), (Movement.speed, Movement.defence));
        Assert.Equal("! God mode already on", Say("/god true"));
        Assert.Equal("! God mode off. Dash to deactivate speed", Say("/god false"));
        Assert.Equal((10f, 0f), (Movement.speed, Movement.defence));
        Assert.Equal("! God mode already off", Say("/god false"));
        Assert.Equal("! Invalid command", Say("/fly"));
    }
}
