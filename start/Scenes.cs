// The game's scenes, built in code as the engine would load them from its scene files: each holds what
// its scripts look up or have wired. Art and sound are blank placeholders with a name.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects and their wiring in code. Register ties each scene name to its
/// builder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order matters: Face assigns these to the MallowFace slots by position, and Customize
    /// derives each FaceID from it.
    /// </summary>
    static readonly string[] faces = { "Neutral", "Happy", "Sad", "Freaky", "Blank", "Wink", "Gay", "UwU", "Raised Eyebrow" };

    public static void Register()
    {
        Engine.Register("Main Screen", MainScreen);
        Engine.Register("Customize", Customize);
        Engine.Register("NewGame", NewGame);
        // Menu runs first, as the argument, so the fade canvas, the menu object and Back exist
        // before Reset all, which is wired to that menu's ResetALL.
        Engine.Register("Settings", () => Btn("Reset all", Menu(true).ResetALL));
        Engine.Register("Statistics", Statistics);
        // Patch notes build only the fade canvas, the menu object and its Back button.
        Engine.Register("Patch_notes", () => Menu(true));
        Engine.Register("Loading", Loading);
    }

    /// <summary>
    /// Every builder below goes through here, so each object gets a RectTransform whether it is a
    /// menu item or a world object.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (!active)
            g.SetActive(false);
        if (parent != null)
            g.transform.SetParent(parent.transform);
        return g;
    }

    /// <summary>
    /// The sprite is blank and carries only a name, since the art is a placeholder.
    /// </summary>
    static GameObject Pic(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return g;
    }

    static TMP_Text Text(string name, GameObject parent = null)
    {
        return Obj(name, parent).AddComponent<TMP_Text>();
    }

    /// <summary>
    /// onClick may be null here; Loading fills it in later for the upgrade cards.
    /// </summary>
    static GameObject Btn(string name, Action onClick, GameObject parent = null, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        g.AddComponent<Button>().onClick = onClick;
        return g;
    }

    static AudioClip Sound(string name) => new AudioClip { name = name };

    /// <summary>
    /// Builds a square collider with sides of the given length. A trigger reports overlaps instead
    /// of blocking.
    /// </summary>
    static void Box(GameObject g, float size, bool trigger)
    {
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
    }

    /// <summary>Every scene's fade canvas.</summary>
    static void Fade()
    {
        // Every scene builder calls this first, either directly or through Menu, so each scene has
        // a Crossfade.
        GameObject canvas = Obj("fade canvas");
        canvas.AddComponent<Canvas>();
        GameObject fade = Obj("fade", canvas);
        fade.AddComponent<Animator>();
        fade.AddComponent<Crossfade>();
    }

    /// <summary>A menu's fade canvas and BaseButtons, with a Back button.</summary>
    static BaseButtons Menu(bool back)
    {
        Fade();
        BaseButtons menu = Obj("menu").AddComponent<BaseButtons>();
        // Back is built only on request, so the main screen, which passes false, has none.
        if (back)
            Btn("Back", menu.LoadMainScreen);
        return menu;
    }

    static GameObject Hover(GameObject button)
    {
        // The button is returned so the call can wrap Btn in one expression.
        ButtonBehaviour grow = button.AddComponent<ButtonBehaviour>();
        grow.multiplier = 1.1f;
        grow.Time = 0.1f;
        return button;
    }

    static void Face(GameObject g)
    {
        MallowFace face = g.AddComponent<MallowFace>();
        Sprite[] s = faces.Select(f => new Sprite { name = f }).ToArray();
        (face.ClassicFace, face.HappyFace, face.SadFace, face.FreakyFace, face.BlankFace) = (s[0], s[1], s[2], s[3], s[4]);
        (face.WinkFace, face.GayFace, face.UwUFace, face.RaisedEyebrowFace) = (s[5], s[6], s[7], s[8]);
    }

    static void Preview()
    {
        // The same preview, with its color and face components, goes into both the main screen and
        // Customize.
        GameObject mallow = Obj("Mallow");
        mallow.AddComponent<Image>();
        mallow.AddComponent<MallowColor>();
        Face(mallow);
    }

    static void MainScreen()
    {
        BaseButtons menu = Menu(false);
        Hover(Btn("Play", menu.LoadGameSettings));
        Hover(Btn("Customize", menu.LoadCustomizer));
        Hover(Btn("Statistics", menu.LoadStats));
        Hover(Btn("Settings", menu.LoadSettings));
        Hover(Btn("Patch notes", menu.LoadPatchNotes));
        // Exit is the only main-screen button with an Image, so it is the only one whose listing
        // in Clickable depends on raycastTarget.
        GameObject exit = Hover(Btn("Exit", menu.ExitGame));
        exit.AddComponent<Image>();
        Text("Exit label", exit).text = "Exit";
        Btn("Website", menu.OpenWell);
        Btn("Instagram", menu.OpenInsta);
        Btn("Itch", menu.OpenItch);
        Btn("Discord", menu.OpenDiscord);
        Btn("GitHub project", menu.OpenGitHubProject);
        Btn("GitHub profile", menu.OpenGitHubProfile);
        highscore score = Obj("high score").AddComponent<highscore>();
        score.hiscore = Text("hiscore");
        score.coin_amount = Text("coins");
        TMP_Text version = Text("version");
        // VersionInfo is given the text that sits on its own object.
        version.gameObject.AddComponent<VersionInfo>().Version = version;
        Obj("discord").AddComponent<DiscordController>();
        Preview();
    }

    static void Swatch(string name, Color color)
    {
        GameObject swatch = Obj(name);
        swatch.AddComponent<Image>();
        // The swatch name is both the object name, which press and hover look up, and the
        // ColorName.
        ColorChanger changer = swatch.AddComponent<ColorChanger>();
        changer.changerColor = color;
        changer.ColorName = name;
    }

    static void Customize()
    {
        Menu(true);
        Swatch("Classic", new Color(1, 0, 0));
        Swatch("Burned", new Color(0.25f, 0.12f, 0.05f));
        Swatch("Raw", new Color(1, 0.96f, 0.9f));
        // Face objects are named like Happy face and get FaceID i + 1, so Neutral is 1 and Raised
        // Eyebrow is 9.
        for (int i = 0; i < faces.Length; i++)
        {
            GameObject button = Obj(faces[i] + " face");
            button.AddComponent<Image>();
            FaceChanger changer = button.AddComponent<FaceChanger>();
            changer.changeFace = new Sprite { name = faces[i] };
            changer.FaceName = faces[i];
            changer.FaceID = i + 1;
        }
        Preview();
        TMP_Text label = Text("Mallow name");
        // TellCustom gets the text that sits on its own object as SText.
        label.gameObject.AddComponent<TellCustom>().SText = label;
    }

    static void NewGame()
    {
        Menu(true);
        NewGameButtons buttons = Obj("new game").AddComponent<NewGameButtons>();
        // These casts hold because Obj always adds a RectTransform.
        buttons.Select_Speed = (RectTransform)Obj("speed highlight").transform;
        buttons.Select_Quality = (RectTransform)Obj("quality highlight").transform;
        buttons.Select_Map = (RectTransform)Obj("map highlight").transform;
        // Click commands use these names as written, for example click Medium.
        Btn("Fast", buttons.SelectSpeed_fast);
        Btn("Medium", buttons.SelectSpeed_medium);
        Btn("Slow", buttons.SelectSpeed_slow);
        Btn("High", buttons.SelectQuality_high);
        Btn("Low", buttons.SelectQuality_low);
        Btn("Grass", buttons.SelectMap_Grass);
        Btn("Snow", buttons.SelectMap_Snow);
        Btn("Start", buttons.StartGame);
    }

    static void Statistics()
    {
        Menu(true);
        StatsArrows arrows = Obj("arrows").AddComponent<StatsArrows>();
        // The arrows get an empty scroll area object to work on.
        arrows.scroll_area = Obj("scroll area");
        Btn("Up", arrows.UpArrow);
        Btn("Down", arrows.DownArrow);
    }

    static GameObject Template<T>(string name, string tag, float size, bool trigger, float despawn = 0) where T : Component, new()
    {
        // Templates are built inactive, so only copies activated with SetActive(true) by the
        // spawners take part in the game. The name, tag, collider size and trigger flag all come
        // from the arguments.
        GameObject g = Pic(name, null, false);
        g.tag = tag;
        Box(g, size, trigger);
        g.AddComponent<T>();
        // A despawn of 0, the default, adds no Despawn, so barrels, rare barrels and apples get
        // none.
        if (despawn > 0)
            g.AddComponent<Despawn>().time = despawn;
        return g;
    }

    static GameObject Enemy<T>(string name, string tag, GameObject player) where T : Component, new()
    {
        // Every enemy is a solid 1-unit box removed after 120 by Despawn. It also gets
        // MeleeFollow, the component AttackController.Nearest_enemy searches for, and Rotation,
        // both pointed at the player.
        GameObject enemy = Template<T>(name, tag, 1, false, 120);
        enemy.AddComponent<MeleeFollow>().player = player;
        enemy.AddComponent<Rotation>().player = player;
        return enemy;
    }

    static GameObject Orb(string name, GameObject player)
    {
        // Orbs are active at once and have no Despawn. Each is a 0.5-unit trigger carrying XpAI
        // and its pickup sound.
        GameObject orb = Pic(name);
        Box(orb, 0.5f, true);
        XpAI xp = orb.AddComponent<XpAI>();
        xp.player = player;
        xp.XpPickup = Sound("XpPickup");
        return orb;
    }

    /// <summary>The game itself: the player, the HUD, the chat, the managers and the templates they copy.</summary>
    static void Loading()
    {
        // The player is built before anything that refers to it, because orbs, the coin, enemies
        // and managers all take it as a field.
        Fade();
        GameObject camera = Obj("main camera");
        GameObject ground = Pic("ground");

        GameObject player = Pic("player");
        player.tag = "Player";
        Box(player, 1, false);
        Movement m = player.AddComponent<Movement>();
        player.AddComponent<MallowColor>();
        m.PlayerEyes = Pic("eyes", player);
        Face(m.PlayerEyes);
        m.PlayerBack = Pic("back", player, false);
        m.dmg_aura = Pic("damage aura", player);
        m.dmg_aura.AddComponent<DamageAura>().Aura = m.dmg_aura;
        m.Camera = camera;
        m.LevelUP = Sound("LevelUP");

        GameObject xp = Orb("xp", player), bigxp = Orb("bigxp", player), verybigxp = Orb("verybigxp", player);
        GameObject coin = Pic("coin1");
        Box(coin, 0.5f, true);
        coin.AddComponent<CoinAI>().player = player;

        // Tofu is tagged SmallEnemy, broccoli Enemy and carrot BigEnemy. Rice and Ricky stay
        // Untagged.
        GameObject tofu = Enemy<TofuAI>("tofu", "SmallEnemy", player);
        GameObject broccoli = Enemy<BroccoliAI>("bocolui", "Enemy", player);
        GameObject carrot = Enemy<CarrotAI>("carrot", "BigEnemy", player);
        carrot.GetComponent<CarrotAI>().carrot_shield = Pic("shield", carrot);
        // Both mine templates are solid 0.8-unit boxes that despawn after 10. Rice gets the small
        // one and Ricky gets bigMine.
        GameObject mine = Template<RiceMineAI>("mine", "Untagged", 0.8f, false, 10);
        GameObject bigMine = Template<RiceMineAI>("big_mine", "Untagged", 0.8f, false, 10);
        GameObject rice = Enemy<RiceAI>("rice", "Untagged", player);
        RiceAI riceAI = rice.GetComponent<RiceAI>();
        riceAI.mine = mine;
        (riceAI.rice1, riceAI.rice2, riceAI.rice3) = (new Sprite { name = "rice1" }, new Sprite { name = "rice2" }, new Sprite { name = "rice3" });
        (riceAI.rice_mine1, riceAI.rice_mine2) = (new Sprite { name = "rice_mine1" }, new Sprite { name = "rice_mine2" });
        (riceAI.rice_mine3, riceAI.rice_mine4) = (new Sprite { name = "rice_mine3" }, new Sprite { name = "rice_mine4" });
        // The boss bar is made before Ricky so that the fill given to Ricky can be built as its
        // child.
        GameObject bossBar = Obj("boss bar");
        GameObject ricky = Enemy<RickyAI>("Ricky", "Untagged", player);
        RickyAI rickyAI = ricky.GetComponent<RickyAI>();
        (rickyAI.mine, rickyAI.rice, rickyAI.hp_bar) = (bigMine, rice, Pic("boss bar fill", bossBar));
        (rickyAI.big_rice_mine1, rickyAI.big_rice_mine2) = (new Sprite { name = "big_rice_mine1" }, new Sprite { name = "big_rice_mine2" });
        (rickyAI.damaged_ricky, rickyAI.X_damaged_ricky) = (new Sprite { name = "damaged_ricky" }, new Sprite { name = "X_damaged_ricky" });

        // The shot template is a 0.5-unit trigger that despawns after 3. AttackController moves
        // copies at 15 units per second, so a shot covers 45 units in that time.
        GameObject shot = Template<PowerShotAttackAI>("shot", "Untagged", 0.5f, true, 3);
        PowerShotAttackAI hit = shot.GetComponent<PowerShotAttackAI>();
        (hit.LootBoxDamage, hit.BigLootBoxDamage, hit.EnemyHurt) = (Sound("LootBoxDamage"), Sound("BigLootBoxDamage"), Sound("EnemyHurt"));
        // The two barrel kinds are solid and tagged LootBox and BigLootBox, and both get the same
        // break sound.
        GameObject barrel = Template<BarrelAI>("barrel", "LootBox", 1, false);
        barrel.GetComponent<BarrelAI>().BarrelDestroy = Sound("BarrelDestroy");
        GameObject rareBarrel = Template<RareBarrelAI>("rare barrel", "BigLootBox", 1, false);
        rareBarrel.GetComponent<RareBarrelAI>().BarrelDestroy = Sound("BarrelDestroy");
        GameObject apple = Template<AppleAI>("apple", "Untagged", 1, true);
        apple.GetComponent<AppleAI>().HealthGainParticles = Obj("heal particles", apple, false);
        apple.GetComponent<AppleAI>().ApplePickup = Sound("ApplePickup");

        // These attack objects are built inactive. Upgrading.Grow scales them through these
        // fields.
        m.Shot = shot;
        m.BaseAttack = Pic("orb", null, false);
        m.rain = Pic("rain", null, false);
        m.ring = Pic("fire ring", null, false);
        m.BackgroundBlack = Obj("background black", null, false);
        m.GeneralDisplay = Text("GeneralDisplay");

        GameObject hud = Obj("HUD");
        hud.AddComponent<OnGameFinish>();
        m.HpBarUnfill = Pic("hp bar", hud);
        m.HpBarfill = Pic("hp fill", hud);
        m.XpUnFill = Pic("xp bar", hud);
        m.XpFill = Pic("xp fill", hud);
        m.HpDisplay = Text("HpDisplay", hud);
        m.LevelDisplay = Text("LevelDisplay", hud);
        m.XpDisplay = Text("XpDisplay", hud);
        m.StatDisplay = Text("StatDisplay", hud);
        m.FPSDisplay = Text("FPSDisplay", hud);
        m.CoordsDisplay = Text("CoordsDisplay", hud);
        m.DashSensor = Obj("dash sensor", hud);
        m.DashParticles = Obj("dash particles", hud);
        m.health_warning = Obj("health warning", hud).AddComponent<ParticleSystem>();
        GameButtons game = hud.AddComponent<GameButtons>();
        game.FullStats = Obj("full stats", hud);
        m.FullDisplay = Text("FullDisplay", game.FullStats);
        game.PauseAura = Obj("pause menu", hud);
        // This is the same object as Movement's BackgroundBlack, which Upgrading.Choose hides.
        game.BackroundBlack = m.BackgroundBlack;
        game.survived = Text("survived", game.PauseAura);
        (game.Select, game.Unpause) = (Sound("Select"), Sound("Unpause"));
        // Pause and Resume both call PauseGame. Pause is the object that Upgrading.Choose turns
        // back on.
        m.pause = Btn("Pause", game.PauseGame, hud);
        Btn("Info", game.ToggleInfo, game.PauseAura);
        Btn("Resume", game.PauseGame, game.PauseAura);
        Btn("Quit", game.CloseGame, game.PauseAura);

        // Index 0 stays unused, so array slot i holds Upgrade i with card number i, as
        // Upgrading.Offer expects.
        GameObject[] cards = new GameObject[4];
        for (int i = 1; i <= 3; i++)
        {
            // Each card is built inactive with no action, because its Upgrading component must
            // exist before Choose can be wired below.
            cards[i] = Btn("Upgrade" + i, null, null, false);
            Upgrading card = cards[i].AddComponent<Upgrading>();
            (card.card, card.player, card.text) = (i, m, Text("Upgrade" + i + " text", cards[i]));
            cards[i].GetComponent<Button>().onClick = card.Choose;
        }
        (m.Upgrade1, m.Upgrade2, m.Upgrade3) = (cards[1], cards[2], cards[3]);

        // chat_manager starts inactive and holds the input field. The Chat on chat box gets both,
        // along with the enemy and orb templates.
        m.chat_manager = Obj("chat", null, false);
        Chat chat = Obj("chat box").AddComponent<Chat>();
        (chat.chat_manager, chat.chat, chat.chat_text) = (m.chat_manager, Obj("chat input", m.chat_manager).AddComponent<TMP_InputField>(), Text("chat output"));
        (chat.Tofu, chat.Bocolui, chat.Carrot, chat.ricky, chat.rice) = (tofu, broccoli, carrot, ricky, rice);
        (chat.small_xp, chat.big_xp, chat.very_big_xp) = (xp, bigxp, verybigxp);

        Text("coin popup").gameObject.AddComponent<CoinCollect>();
        GameObject counter = Obj("coin counter");
        counter.AddComponent<Animator>();
        counter.AddComponent<Coins>();

        // The managers share one object and are added after every template they copy, so all their
        // fields can be set right away.
        GameObject managers = Obj("managers");
        // The sound template stays inactive; SoundFXManager copies its AudioSource for each sound
        // it plays.
        GameObject sound = Obj("sound", null, false);
        managers.AddComponent<SoundFXManager>().soundFXObject = sound.AddComponent<AudioSource>();
        managers.AddComponent<TimeManager>();
        EnemyManager enemies = managers.AddComponent<EnemyManager>();
        (enemies.player, enemies.Tofu, enemies.Bocolui, enemies.Carrot, enemies.Rice, enemies.Ricky) = (player, tofu, broccoli, carrot, rice, ricky);
        AttackController attacks = managers.AddComponent<AttackController>();
        (attacks.player, attacks.Shot) = (player, shot);
        NdMapGenerator map = managers.AddComponent<NdMapGenerator>();
        (map.Barrel, map.RareBarrel, map.Apple, map.Ground) = (barrel, rareBarrel, apple, ground.GetComponent<SpriteRenderer>());
    }
}
