/*
 * Runs the player during a round: input moves and dashes the player, the camera follows, xp turns
 * into levels, and each level-up offers three distinct upgrades before freezing time. Most stats
 * are public statics, so damage, crit rolls and xp or coin drops can be handled through
 * TakeDamage, crit, SpawnXP and SpawnCoins without an instance. Start has to run before any drop
 * is spawned, because it finds the xp and coin templates that SpawnXP and SpawnCoins clone. It
 * also records the full bar scales that DisplayBars uses. Update watches for death, saves the high
 * score and kill stats, and then either loads the main screen or plays DeathAnim.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Movement : MonoBehaviour
{
	/// <summary>
	/// Templates for the three xp orb sizes and the coin. Start finds them by name and deactivates
	/// them, and the spawn coroutines clone them and activate each clone.
	/// </summary>
	public static GameObject xp;
	public static GameObject bigxp;
	public static GameObject verybigxp;
	public static GameObject coins;
	/// <summary>
	/// Base movement speed. Movement itself uses techspeed, which is set to this value, or to this
	/// times DashSpeed while a dash is active.
	/// </summary>
	public static float speed = 10.0f;
	public static float health = 100.0f, maxhealth = 100.0f;
	public static float critmultiplier = 2.0f;
	/// <summary>
	/// A percentage. crit compares it with an integer roll from 1 to 100, so 1.0 gives a 1 in 100
	/// chance.
	/// </summary>
	public static float critchance = 1.0f;
	/// <summary>
	/// Heal ticks per second. RegenHealth waits 1/regen*regenmultiplier seconds between ticks, so
	/// 1.4 gives about 0.71 s per tick.
	/// </summary>
	public static float regen = 1.4f;
	public static float defence = 0;
	public  static float xprange = 1.5f;
	/// <summary>
	/// Compared with LevelThreshold in UpdateXp. Whatever is left over after a level-up carries
	/// into the next level.
	/// </summary>
	public static float xpcount = 0.0f;
	/// <summary>
	/// Each hit TakeDamage lands adds twice the damage taken, at most 100 per hit. It is reset to 0
	/// on death.
	/// </summary>
	public static int Damage_aura = 0;
	/// <summary>
	/// Not static, so it restarts at 10 with each new player instance. UpdateXp raises it after
	/// every level.
	/// </summary>
	int LevelThreshold = 10;
	public static int LevelCounter = 1;
	/// <summary>
	/// HP added per regen tick and a factor on the tick interval. RegenHealth raises it when ticks
	/// would come faster than 0.02 s.
	/// </summary>
	public int regenmultiplier = 1;
	public static bool Is_dead = false;

	/// <summary>
	/// Read in parallel with codename. A killer whose object name equals enemies[i] is counted
	/// under the PlayerPrefs key codename[i], so a mine counts under the rice key and a big mine
	/// under the Ricky key.
	/// </summary>
	private static string[] enemies = { "tofu(Clone)", "bocolui(Clone)", "carrot(Clone)", "rice(Clone)", 
										"Ricky(Clone)", "mine(Clone)", "big_mine(Clone)"};
	private static string[] codename = { "TofuDeaths", "BrocDeaths", "CarrotDeaths", "RiceDeaths",
										  "RickyDeaths", "RiceDeaths", "RickyDeaths" };

	public GameObject Camera;
	public GameObject PlayerBack;
	public GameObject PlayerEyes;

	public GameObject BaseAttack;
	public GameObject Shot;
	public GameObject rain;
	public GameObject ring;

	public GameObject XpFill, HpBarfill;
	public GameObject pause;
	public GameObject XpUnFill, HpBarUnfill;
	public GameObject DashSensor;

	public GameObject BackgroundBlack;
	public GameObject Upgrade1, Upgrade2, Upgrade3;
	public GameObject DashParticles;

	public GameObject chat_manager;

	public TMP_Text FullDisplay;
	public TMP_Text StatDisplay;
	public TMP_Text XpDisplay;
	public TMP_Text LevelDisplay;
	public TMP_Text FPSDisplay, CoordsDisplay;
	public TMP_Text HpDisplay;
	public TMP_Text GeneralDisplay;
	public ParticleSystem health_warning;
	public GameObject dmg_aura;

	/// <summary>
	/// The category and ability offered in upgrade slots 1 to 3. Shuffle writes them and
	/// StartShuffle rerolls them until no two slots match.
	/// </summary>
	public static int UpgradeCategory1 = 0;
	public static int UpgradeCategory2 = 0;
	public static int UpgradeCategory3 = 0;
	public static int UpgradeType1 = 0;
	public static int UpgradeType2 = 0;
	public static int UpgradeType3 = 0;
	/// <summary>
	/// Limit on attacks held. Shuffle uses it to stop offering new attacks and to switch from the
	/// unowned-attack list to the owned one.
	/// </summary>
	private static int max_attacks = 5;

	/// <summary>
	/// Cleared by StartShuffle when upgrades are offered. While it is false, TakeDamage ignores
	/// damage.
	/// </summary>
	public static bool can_get_attacked = true;
	public static bool IsUpgrading = false;

	public bool DoHeal;
	public AudioClip LevelUP;
	public bool DoDash = false;
	/// <summary>
	/// Seconds that must pass after a dash's boost before another dash can start. StopDash also
	/// scales the cooldown bar from this value.
	/// </summary>
	public static float DashCooldown = 3.0f;
	public static float DashSpeed = 2.0f;
	public static float DashDuration = 0.2f;
	public float techspeed;
	/// <summary>
	/// Set in Update and cleared at the end of every FixedUpdate.
	/// </summary>
	private bool dash_key;
	private Vector3 movement;

	/// <summary>
	/// Set by every TakeDamage call, even while damage is ignored. OnDeath_stats and DeathAnim read
	/// it to find the killer.
	/// </summary>
	public static GameObject LastAttacker;

	private float count;

	private Vector3 XPPos, HPPos;
	/// <summary>
	/// Full-bar scales recorded in Start. DisplayBars multiplies them by the current fraction.
	/// </summary>
	private Vector3 HPScale, XPScale;

	private static Color aura;

    private void Start()
    {
        Crossfade.FadeIn();
		// A "damage_warning" setting of 0 removes the warning particles and the aura object.
		// Update then sees health_warning as null and skips the warning.
		if (PlayerPrefs.GetFloat("damage_warning", 1.0f) == 0f)
		{
			Destroy(health_warning);
			Destroy(dmg_aura);
		}
		techspeed = speed;
		Upgrading.Reset_Abilities();
		// GameObject.Find only returns active objects, so these templates must be active in the
		// scene until this point. They are hidden right after.
		xp = GameObject.Find("xp");
        bigxp = GameObject.Find("bigxp");
        verybigxp = GameObject.Find("verybigxp");
		coins = GameObject.Find("coin1");


		xp.SetActive(false);
		bigxp.SetActive(false);
		verybigxp.SetActive(false);
		coins.SetActive(false);


		// Taken before any bar has been rescaled, so these values are the full-bar sizes.
		XPPos = XpFill.transform.position;
		HPPos = HpBarfill.transform.position;
		HPScale = HpBarfill.transform.localScale;
		XPScale = XpFill.transform.localScale;

		StartCoroutine(FPS());
		if (PlayerPrefs.GetFloat("coords", 0f) == 0f)
			Destroy(CoordsDisplay);
		else
			StartCoroutine(Coords());
		StartCoroutine(RegenHealth());

        
        // Integer Random.Range excludes the maximum, so x falls in -30..29 and y in -12..11. The
        // spawn cell and its four neighbours are marked with 1 in the decoration grid, with Dec_Eq
        // added to turn world coordinates into array indices.
        int x = UnityEngine.Random.Range(-30, 30);    //we place the player in a decoration free spot
        int y = UnityEngine.Random.Range(-12, 12);
        Vector3 spawn_spot = new Vector3(x, y, 0);
        gameObject.transform.position = spawn_spot;
		NdMapGenerator.Decorations[x + NdMapGenerator.Dec_Eq, y + NdMapGenerator.Dec_Eq] = 1;
        NdMapGenerator.Decorations[x + 1 + NdMapGenerator.Dec_Eq, y + NdMapGenerator.Dec_Eq] = 1;
        NdMapGenerator.Decorations[x - 1 + NdMapGenerator.Dec_Eq, y + NdMapGenerator.Dec_Eq] = 1;
        NdMapGenerator.Decorations[x + NdMapGenerator.Dec_Eq, y - 1 + NdMapGenerator.Dec_Eq] = 1;
        NdMapGenerator.Decorations[x + NdMapGenerator.Dec_Eq, y + 1 + NdMapGenerator.Dec_Eq] = 1;


        // Frame problem handling
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.solverIterations = 10;
            rb.solverVelocityIterations = 10;
            rb.collisionDetectionMode = CollisionDetectionMode.Continuous; //Avoid tunneling
            rb.interpolation = RigidbodyInterpolation.Interpolate; //smoothes movement and collision
        }

        Collider c = GetComponent<Collider>();
        if (c != null)
        {
            // Each run gets a new material with friction 0.6 and bounciness 0.2, which replaces
            // the collider's material.
            PhysicMaterial phys = new PhysicMaterial();
            phys.dynamicFriction = 0.6f;
            phys.staticFriction = 0.6f;
            phys.bounciness = 0.2f;
            c.material = phys;
        }
    }

    //Main game loop

    void Update()
    {
        // A dash press is kept for the next physics step, which may come in a later frame.
        if (Input.GetKeyDown(KeyCode.Space) && Time.timeScale > 0)
            dash_key = true;
        // The bars and texts refresh every frame, before the death check.
        DisplayBars();
        StatsDisplay();
		UpdateXp();

		// Is_dead is set here or in DeathAnim, so this block and SetHighScore run once a death.
		if (health <= 0 && Is_dead == false)
		{
			// The high score is saved before either death path runs.
			SetHighScore();
			Damage_aura = 0;
            // With the death animation off, the player is marked dead and the main screen loads
            // after the fade. With the default animation_speed of 3, that takes 0.86/3, about 0.29
            // s.
            if (PlayerPrefs.GetFloat("death_animation", 1f) == 0f){
		        Is_dead = true;
		        OnDeath_stats();
		        Crossfade.FadeOut();
		        StartCoroutine(BaseButtons.Load("Main Screen", 0.86f / PlayerPrefs.GetFloat("animation_speed", 3.0f)));
            }
            else
                StartCoroutine(DeathAnim());
			
		}


		// Shows the low-health warning below 20% of max health, unless the warning is gone.
		if (health_warning == null)
			return;
		// For example, a max health of 100 shows the warning below 20 hp.
		if (health < maxhealth / 5)
			health_warning.gameObject.SetActive(true);
		else
			health_warning.gameObject.SetActive(false);

    }

	/// <summary>
	/// Setting health and Is_dead first keeps Update from starting this coroutine again. After the
	/// fade it builds a death scene, shows it for 7 s of scaled time, then fades and loads the main
	/// screen.
	/// </summary>
	IEnumerator DeathAnim()
	{
		health = 0;
		Is_dead = true;
		OnDeath_stats();

		Crossfade.FadeOut();

		yield return new WaitForSeconds(0.86f / PlayerPrefs.GetFloat("animation_speed", 3.0f));
		Damage_aura = 0;
		// LastAttacker may be null, so the text is only set when a killer is known. The "(Clone)"
		// suffix is taken off the killer's name.
		if (LastAttacker != null)
			GeneralDisplay.SetText("You died to " + LastAttacker.name.Replace("(Clone)", "") + "! Better luck next time.\nSurvived for: " +
								(EnemyManager.waves - 1).ToString() + " waves");
		// The message text is enlarged by 15% on x and y.
		Vector3 size = GeneralDisplay.transform.localScale;
		size.x *= 1.15f;
		size.y *= 1.15f;
		GeneralDisplay.transform.localScale = size;

		// The player moves to (0, -350, 2), away from the play area. CameraMove no longer follows
		// once Is_dead is set, so the camera is placed here by hand at (0, -348, 0).
		Vector3 cur_pos = gameObject.transform.position;
		cur_pos.y = -350;
		cur_pos.z = 2f;
		cur_pos.x = 0;
		gameObject.transform.position = cur_pos;
		cur_pos.y = -348f;
		cur_pos.z = 0f;
		Camera.transform.position = cur_pos;

		if (LastAttacker != null)
		{
			// The copy of the killer stands 3 units left of the player, at the camera's height.
			cur_pos.x -= 3f;
			Instantiate(LastAttacker, cur_pos, LastAttacker.transform.rotation);
		}

		Vector3 player_size = gameObject.transform.localScale;
		player_size.x *= 1.35f;
		player_size.y *= 1.35f;
		gameObject.transform.localScale = player_size;
		Crossfade.FadeIn();

        // WaitForSeconds uses scaled time, so this scene lasts 7 s only while timeScale is 1.
        yield return new WaitForSeconds(7f);
		Crossfade.FadeOut();
        StartCoroutine(BaseButtons.Load("Main Screen", 0.86f / PlayerPrefs.GetFloat("animation_speed", 3.0f)));

    }

	/// <summary>
	/// Adds the waves survived (waves - 1, never below 0) to "waves_passed". It then adds one to
	/// the death counter of the first enemy name that matches the killer exactly. A killer not in
	/// the list is counted nowhere.
	/// </summary>
	public static void OnDeath_stats()
	{
		PlayerPrefs.SetInt("waves_passed", PlayerPrefs.GetInt("waves_passed", 0) + Mathf.Max(EnemyManager.waves - 1, 0));

		if (LastAttacker == null)
			return;

		for (int i = 0; i < enemies.Length; i++)
		{
			if (LastAttacker.name == enemies[i])
			{
				PlayerPrefs.SetInt(codename[i], PlayerPrefs.GetInt(codename[i]) + 1);
				break;
			}
		}
		
	}

	/// <summary>
	/// Keeps the best number of completed waves. A tie is broken by the higher time. For example, a
	/// stored 5 waves at 120 plus a new 5 waves at 150 saves 150. Both keys are written back even
	/// when nothing changed, and missing keys read as 0.
	/// </summary>
	private void SetHighScore()
	{
		int highscore = PlayerPrefs.GetInt("highscore");
		int hightime = PlayerPrefs.GetInt("hightime");
		if ((EnemyManager.waves - 1) > highscore)
		{
			highscore = EnemyManager.waves - 1;
			hightime = TimeManager.ActualTime;
		}
		else if ((EnemyManager.waves - 1) == highscore)
		{
			if(TimeManager.ActualTime > hightime)
			{
				highscore = EnemyManager.waves - 1;
				hightime = TimeManager.ActualTime;
			}
		}
		PlayerPrefs.SetInt("highscore", highscore);
		PlayerPrefs.SetInt("hightime", hightime);

	}

    void FixedUpdate()
    {
		// Movement is skipped while chat is open or the player is dead. dash_key is still cleared,
		// so a Space press made during chat is dropped.
		if(chat_manager.activeSelf == false && Is_dead == false)
        	CharacterMove();
        dash_key = false;
        CameraMove();
    }

    /// <summary>
    /// Rolls a category, then an ability inside it, and rerolls whenever that ability has reached
    /// its cap. Category 1 abilities 1, 2, 3 and 6 have no cap, and category 1 has a chance on
    /// every roll, so the loop ends with probability 1.
    /// </summary>
    public static void Shuffle(int type)
    {
        int category, ability;
        while (true)
        {
            // Float roll in 1..100. Up to 20 gives category 1, about 20%. Above 20 and up to 23
            // gives category 6, about 3%.
            float roll = UnityEngine.Random.Range(1f, 100f);
            if (roll <= 20)
                category = 1;
            else if (roll <= 23)
                category = 6;
            else
            {
                // Fewer attacks held widen the category 2 band. With 1 attack, any roll up to
                // 23+5*12=83 picks category 2. With 5 attacks, only rolls up to 35 do.
                float mult = 6f - IconManager.AttackNumber;
                if (roll <= 23 + mult * 12f)
                    category = 2;
                else if (IconManager.AttackNumber < Movement.max_attacks)
                {
                    int index = UnityEngine.Random.Range(0, IconManager.Attack_idx.Length);
                    category = IconManager.Attack_idx[index];
                }      
                else
                {
                    // The integer maximum is exclusive, so this index runs from 1 to AttackNumber.
                    int index = UnityEngine.Random.Range(1, IconManager.AttackNumber + 1);
                    category = IconManager.AttacksList[index];
                }
            }

            // The integer maximum is exclusive, so this gives abilities 1 to 7, and category 2
            // below gives 1 to 4.
            if (category == 1)
                ability = UnityEngine.Random.Range(1, 8);
            else if (category == 2)
                ability = UnityEngine.Random.Range(1, 5);
            else if (category == 3)
            {
                // While upg[c,1] is 0, an attack category can only offer ability 1. After that it
                // offers abilities 2 to 5, or 2 to 4 for categories 5 and 7.
                if (Upgrading.upg[3, 1] == 0)
                    ability = 1;
                else
                    ability = UnityEngine.Random.Range(2, 6);
            }
            else if (category == 4)
            {
                if (Upgrading.upg[4, 1] == 0)
                    ability = 1;
                else
                    ability = UnityEngine.Random.Range(2, 6);
            }
            else if (category == 5)
            {
                if (Upgrading.upg[5, 1] == 0)
                    ability = 1;
                else
                    ability = UnityEngine.Random.Range(2, 5);
            }
            else if (category == 6)
                ability = UnityEngine.Random.Range(1, 3);
            else if (category == 7)
            {
                if (Upgrading.upg[7, 1] == 0)
                    ability = 1;
                else
                    ability = UnityEngine.Random.Range(2, 5);
            }
            else //category == 8
            {
                if (Upgrading.upg[8, 1] == 0)
                    ability = 1;
                else
                    ability = UnityEngine.Random.Range(2, 6);
            }



            // Each check rejects an ability whose count in Upgrading.upg has reached its cap, and
            // the continue rerolls from the category.
            if (category == 1)
            {
                if (ability == 4 && Upgrading.upg[1, 4] >= 14)
                    continue;
                if (ability == 5 && Upgrading.upg[1, 5] >= 12)
                    continue;
                if (ability == 7 && Upgrading.upg[1, 7] >= 10)
                    continue;
                break;
            }

            if (category == 2)
            {
                if (ability == 1 && Upgrading.upg[2, 1] >= 5)
                    continue;
                if (ability == 2 && Upgrading.upg[2, 2] >= 4)
                    continue;
                if (ability == 3 && Upgrading.upg[2, 3] >= 3)
                    continue;
                if (ability == 4 && Upgrading.upg[2, 4] >= 2)
                    continue;
                break;
            }

            if (category == 3)
            {
                if (ability == 1 && Upgrading.upg[3, 1] >= 1)
                    continue;
                // A new attack is never offered once max_attacks attacks are held.
                if (ability == 1 && IconManager.AttackNumber >= max_attacks)
                    continue;
                if (ability == 2 && Upgrading.upg[3, 2] >= 4)
                    continue;
                if (ability == 3 && Upgrading.upg[3, 3] >= 2)
                    continue;
                if (ability == 4 && Upgrading.upg[3, 4] >= 4)
                    continue;
                if (ability == 5 && Upgrading.upg[3, 5] >= 4)
                    continue;
                break;
            }

            if (category == 4)
            {
                if (ability == 1 && Upgrading.upg[4, 1] >= 1)
                    continue;
                if (ability == 1 && IconManager.AttackNumber >= max_attacks)
                    continue;
                if (ability == 2 && Upgrading.upg[4, 2] >= 4)
                    continue;
                if (ability == 3 && Upgrading.upg[4, 3] >= 4)
                    continue;
                if (ability == 4 && Upgrading.upg[4, 4] >= 3)
                    continue;
                if (ability == 5 && Upgrading.upg[4, 5] >= 3)
                    continue;
                break;
            }

            if (category == 5)
            {
                if (ability == 1 && Upgrading.upg[5, 1] >= 1)
                    continue;
                if (ability == 1 && IconManager.AttackNumber >= max_attacks)
                    continue;
                if (ability == 2 && Upgrading.upg[5, 2] >= 4)
                    continue;
                if (ability == 3 && Upgrading.upg[5, 3] >= 6)
                    continue;
                if (ability == 4 && Upgrading.upg[5, 4] >= 4)
                    continue;
                break;
            }

            if (category == 6)
            {
                if (ability == 1 && Upgrading.upg[6, 1] >= 3)
                    continue;
                if (ability == 2 && Upgrading.upg[6, 2] >= 3)
                    continue;
                break;
            }

            if (category == 7)
            {
                if (ability == 1 && Upgrading.upg[7, 1] >= 1)
                    continue;
                if (ability == 1 && IconManager.AttackNumber >= max_attacks)
                    continue;
                if (ability == 2 && Upgrading.upg[7, 2] >= 6)
                    continue;
                if (ability == 3 && Upgrading.upg[7, 3] >= 4)
                    continue;
                if (ability == 4 && Upgrading.upg[7, 4] >= 4)
                    continue;
                break;
            }

            if (category == 8)
            {
                if (ability == 1 && Upgrading.upg[8, 1] >= 1)
                    continue;
                if (ability == 1 && IconManager.AttackNumber >= max_attacks)
                    continue;
                if (ability == 2 && Upgrading.upg[8, 2] >= 5)
                    continue;
                if (ability == 3 && Upgrading.upg[8, 3] >= 4)
                    continue;
                if (ability == 4 && Upgrading.upg[8, 4] >= 3)
                    continue;
                if (ability == 5 && Upgrading.upg[8, 5] >= 2)
                    continue;
                break;
            }

        }
        // type picks the slot to fill. Any other value leaves every slot unchanged.
        if (type == 1) { UpgradeCategory1 = category; UpgradeType1 = ability; }
        if (type == 2) { UpgradeCategory2 = category; UpgradeType2 = ability; }
        if (type == 3) { UpgradeCategory3 = category; UpgradeType3 = ability; }
    }

    public IEnumerator StartShuffle()
    {
        // Damage is ignored from the moment upgrades are offered.
        can_get_attacked = false;
        Shuffle(1);
        Shuffle(2);
        Shuffle(3);

        // && binds tighter than ||, so this rerolls all three slots whenever any two of them hold
        // the same category and the same ability.
        while (UpgradeCategory1 == UpgradeCategory2 && UpgradeType1 == UpgradeType2 || UpgradeCategory2 == UpgradeCategory3 && UpgradeType2 == UpgradeType3 || UpgradeCategory3 == UpgradeCategory1 && UpgradeType3 == UpgradeType1)
        {
            Shuffle(1);
            Shuffle(2);
            Shuffle(3);
        }

        yield return new WaitForSeconds(0.001f);

        BackgroundBlack.SetActive(true);
        pause.SetActive(false);

        // The cards appear in the order 3, 2, 1, 0.07 s apart.
        Upgrade3.SetActive(true);
        yield return new WaitForSeconds(0.07f);
        Upgrade2.SetActive(true);
        yield return new WaitForSeconds(0.07f);
        Upgrade1.SetActive(true);

        // Time freezes only after the waits, because WaitForSeconds runs on scaled time and would
        // never finish at a timeScale of 0.
        Time.timeScale = 0f;
    }

    public void UpdateXp()
    {
        // At most one level is gained per call. IsUpgrading blocks further level-ups until it is
        // cleared, so spare xp waits.
        if (xpcount >= LevelThreshold && IsUpgrading == false)
        {
            IsUpgrading = true;
            xpcount -= LevelThreshold;
            // Integer math throughout. 10 becomes 11, 100 becomes 100+100*9/100=109, and 749
            // becomes 749+7=756. From 750 up, LevelThreshold/75 is 10, so growth stops.
            LevelThreshold += LevelThreshold * (10 - LevelThreshold / 75) / 100;
            LevelCounter++;
            SoundFXManager.instance.PlaySoundFXClip(LevelUP, transform, 0.6f);
            StartCoroutine(StartShuffle());
            // Ends any dash boost that is active.
            techspeed = speed;
        }
    }

    //Stats

    void StatsDisplay()
    {
        // Orb count is upg[2,4]+1, and rain intensity is shown as RainPower*10 drops per second.
        FullDisplay.SetText("Candy Bomb Damage: " + AttackController.CandyBombDamage.ToString()
        + "\nCandy Bomb Cooldown: " + AttackController.CandyBombCooldown.ToString()
        + "\nCandy Bomb Drops: " + AttackController.CandyBombDrops.ToString()

        + "\n\nFire Ring Size: " + ring.transform.localScale.x.ToString()
        + "\nFire Ring Power: " + AttackController.FirePulsePower.ToString()
        + "\nFire Ring Damage: " + AttackController.FirePulseDamage.ToString()

        + "\n\nRain Size: " + rain.transform.localScale.x.ToString()
        + "\nRain Intensity: " + (AttackController.RainPower * 10f).ToString() + "drops/s"
        + "\nRain speed: " + AttackController.RainSpeed.ToString() + "m/s"
        + "\nRain damage: " + AttackController.RainDamage.ToString()

        + "\n\nShot size: " + Shot.transform.localScale.x.ToString()
        + "\nShot Cooldown: " + AttackController.ShotCooldown.ToString() + "s"
        + "\nShot Amount: " + AttackController.ShotAmount.ToString()
        + "\nShot Damage: " + AttackController.ShotDamage.ToString()


        + "\n\nDagger Directions: " + AttackController.DaggerDirection.ToString()
        + "\nDagger Pulses: " + AttackController.DaggerAmount.ToString()
        + "\nDagger Cooldown: " + System.Math.Round((decimal)AttackController.DaggerCooldown, 2).ToString() + "s"
        + "\nDagger Damage: " + System.Math.Round((decimal)AttackController.DaggerDamage, 2).ToString()


        + "\n\nOrb Count: " + (Upgrading.upg[2, 4] + 1).ToString()
        + "\nOrb Speed: " + System.Math.Round((decimal)AttackController.OrbitSpeed, 2).ToString() + "m/s"
        + "\nOrb Size: " + System.Math.Round((decimal)BaseAttack.transform.localScale.x, 2).ToString()
        + "\nOrb Damage: " + AttackController.OrbitDamage.ToString()




        + "\n");
        StatDisplay.SetText("Speed: " + System.Math.Round((decimal)speed, 2) + "m/s" +
                      "\n\nRegen: " + regen + "hp/s" +
                      "\n\nMax Health: " + maxhealth + "hp" +
                      "\n\nCrit Chance : " + System.Math.Round((decimal)critchance, 2) + "%" +
                      "\n\nCrit Multiplier : " + System.Math.Round((decimal)critmultiplier, 2) + "x" +
                      "\n\nDefence: " + defence.ToString() +
        			  "\n\nMagnetism: " + xprange.ToString() + " m");
        XpDisplay.SetText("Xp: " + xpcount + "/" + LevelThreshold);
        HpDisplay.SetText(health.ToString());
        LevelDisplay.SetText(LevelCounter.ToString());
        // The font shrinks for 3-digit and 4-digit levels. It is never enlarged again, since the
        // level only rises.
        if (LevelCounter >= 1000)
            LevelDisplay.fontSize = 15;
        else if (LevelCounter >= 100)
            LevelDisplay.fontSize = 18;

        // The dash-ready particles show only while DoDash is false. DoDash stays true through the
        // whole cooldown in StopDash.
        if (DoDash == false)
            DashParticles.SetActive(true);
        else
            DashParticles.SetActive(false);

    }

    private void CharacterMove()
    {
        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");


        // The press is read in Update, so none is missed between physics steps.
        if (dash_key)
        {
            // A press is ignored while a dash or its cooldown is still running.
            if (DoDash == false)
            {
				DoDash = true;
				techspeed =  speed * DashSpeed;
				StartCoroutine(StopDash());
        	}

        }

        // The back sprite shows while moving up, and the eyes show otherwise.
        if (verticalInput > 0)
        {
            PlayerBack.SetActive(true);
            PlayerEyes.SetActive(false);
        }
        else
        {
            PlayerBack.SetActive(false);
            PlayerEyes.SetActive(true);
        }



        movement = new Vector3(horizontalInput, verticalInput, 0);
        // Only vectors of length 1 or more are normalized. A diagonal (1,1) of length 1.41 becomes
        // 1, while a partial stick tilt keeps its lower speed.
        if (movement.magnitude >= 1.0f)
        {
            movement.Normalize();
        }

        // Moves the transform directly, not through the Rigidbody. Inside FixedUpdate,
        // Time.deltaTime equals the fixed step.
        transform.Translate(movement * techspeed * Time.deltaTime);
    }

    private void CameraMove()
    {
        Vector3 pos = transform.position;
        if (Is_dead == false)
        {
            // Only the camera is clamped, to x from -190.75 to 189.75 and y from -75.75 to 75. The
            // player can go past these limits while the camera stops. Once the player is dead, the
            // camera stays where DeathAnim put it.
            if (pos.y > 75) pos.y = 75;
            if (pos.y < -75.75) pos.y = -75.75f;
            if (pos.x > 189.75) pos.x = 189.75f;
            if (pos.x < -190.75) pos.x = -190.75f;
            pos.z = -5;
            Camera.transform.position = pos;
        }
    }

	/// <summary>
	/// The boost lasts DashDuration. During the cooldown, the sensor bar grows from width 0 to 45.
	/// With a 3 s cooldown and 1.5 s left, it is (3-1.5)/3*45=22.5. Dashing is allowed again only
	/// at the end.
	/// </summary>
	private IEnumerator StopDash()
	{
		yield return new WaitForSeconds(DashDuration);
        techspeed = speed;

        float time = DashCooldown;

        while (time > 0)
        {
        	RectTransform sensor = DashSensor.GetComponent<RectTransform>();
        	Vector2 size = sensor.sizeDelta;
        	size.x = (DashCooldown - time)/DashCooldown * 45f;
        	sensor.sizeDelta = size;
        	float cur_time = Time.deltaTime;
        	// Each step waits about one frame and subtracts that frame's time from what is left.
        	yield return new WaitForSeconds(cur_time);
        	time -= cur_time;
        }
        DoDash = false;
	}

    private void DisplayBars()
    {
    	Vector3 xp_fill_scale = XpFill.transform.localScale;
    	// The fill fraction is capped at 1. For example, 5 xp of 10 halves the recorded full
    	// width.
    	xp_fill_scale.x = Math.Min(1f, xpcount / LevelThreshold) * XPScale.x;
    	XpFill.transform.localScale = xp_fill_scale;

    	Vector3 hp_fill_scale = HpBarfill.transform.localScale;
    	hp_fill_scale.x = Math.Min(1f, health / maxhealth) * HPScale.x;
    	HpBarfill.transform.localScale = hp_fill_scale;
    }

    /// <summary>
    /// Static, so a MonoBehaviour has to start it. It drops the victim's alpha to 0.6 and back to 1
    /// twice, 0.1 s apart. The null checks stop the flash if the victim is destroyed partway
    /// through.
    /// </summary>
    public static IEnumerator DamageTaken(GameObject victim)
    {
        Renderer victimRenderer = victim.GetComponent<Renderer>();
        if (victimRenderer != null)
        {
            Color VictimColor = victimRenderer.material.color;
            for (int i = 1; i <= 2; i++)
            {
                if (victimRenderer == null)
                    break;
                VictimColor.a = 0.6f;
                victimRenderer.material.color = VictimColor;
                yield return new WaitForSeconds(0.1f);
                if (victimRenderer == null)
                    break;
                VictimColor.a = 1f;
                victimRenderer.material.color = VictimColor;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    public static IEnumerator SpawnXP(int amount, Vector3 pos)
    {
        // Splits the amount into tens, fives and ones. For example, 27 gives 2 very big orbs, 1
        // big orb and 2 small orbs.
        int remainder = amount % 10;
        amount /= 10;
        int lower = remainder / 5;
        remainder %= 5;
        int lowest = remainder;

        for (int i = 1; i <= amount; i++)
        {
            // Each orb lands within 1 unit of pos on x and y, at z -0.6. All orbs spawn in a
            // single frame.
            float ranvx = UnityEngine.Random.Range(-1f, 1);
            float ranvy = UnityEngine.Random.Range(-1f, 1);
            GameObject orb = Instantiate(verybigxp, new Vector3(pos.x + ranvx, pos.y + ranvy, -0.6f), verybigxp.transform.rotation);
            orb.SetActive(true);
        }
        for (int i = 1; i <= lower; i++)
        {
            float ranvx = UnityEngine.Random.Range(-1f, 1);
            float ranvy = UnityEngine.Random.Range(-1f, 1);
            GameObject orb = Instantiate(bigxp, new Vector3(pos.x + ranvx, pos.y + ranvy, -0.6f), bigxp.transform.rotation);
            orb.SetActive(true);
        }
        for (int i = 1; i <= lowest; i++)
        {
            float ranvx = UnityEngine.Random.Range(-1f, 1);
            float ranvy = UnityEngine.Random.Range(-1f, 1);
            GameObject orb = Instantiate(xp, new Vector3(pos.x + ranvx, pos.y + ranvy, -0.6f), xp.transform.rotation);
            orb.SetActive(true);
        }
        yield return null;
    }

    public static IEnumerator SpawnCoins(int val, Vector3 pos)
    {
        float ranvx = UnityEngine.Random.Range(-0.2f, 0.2f);
        float ranvy = UnityEngine.Random.Range(-0.2f, 0.2f);
        GameObject coin = Instantiate(coins, new Vector3(pos.x + ranvx, pos.y + ranvy, -0.6f), coins.transform.rotation);
        coin.SetActive(true);
        // The coin lands within 0.2 units of pos, and its CoinAI carries the value.
        coin.GetComponent<CoinAI>().value = val;
        yield return null;
    }

    /// <summary>
    /// Heals only while alive and below max, then starts a new copy of itself while health stays
    /// above 0. WaitForSeconds is scaled, so regen pauses while time is frozen.
    /// </summary>
    public IEnumerator RegenHealth()
    {
        if (health < maxhealth && health > 0)
        {
            health += regenmultiplier;
        }
        yield return new WaitForSeconds(1f / regen * regenmultiplier);
        // Keeps ticks from getting too short. With regen at 60, the interval is 0.0167 s, so the
        // multiplier becomes 2, giving 2 hp every 0.033 s, still 60 hp/s.
        if (1f / regen * regenmultiplier < 0.02f)
            regenmultiplier += 1;
        if (health > 0) StartCoroutine(RegenHealth());
    }

    public static float crit()
    {
        if (UnityEngine.Random.Range(1, 101) <= critchance)
            return critmultiplier;
        else return 1;
    }

    public static void TakeDamage(float dmg, GameObject attacker)
    {
        LastAttacker = attacker;
        if (can_get_attacked)
        {
            // Defence is a flat reduction with a floor of 0. A 15 damage hit with 5 defence takes
            // 10 hp.
            float dt = Mathf.Max(0, dmg - defence);
            health -= dt;
            // The damage is cut to an integer before doubling, so 2.7 damage adds 4 to the aura.
            Damage_aura += Math.Min(2 * (int)(dt), 100);
        }

    }

    private IEnumerator FPS()
    {
        float updateRate = 1;
        if (NewGameButtons.LowQuality)
            updateRate = 1.2f;
        while (true)
        {
           
            // Based on one frame's unscaled time. The wait below is scaled, so the readout stops
            // updating while time is frozen.
            count = (1f / Time.unscaledDeltaTime);
            FPSDisplay.SetText(Math.Round((decimal)count, 0) + " fps");
            yield return new WaitForSeconds(updateRate);
        }

    }

    private IEnumerator Coords()
    {
        while (true)
        {
            // Shows the player's position rounded to whole units every 0.1 s of scaled time.
            CoordsDisplay.SetText("X: " + Math.Round((decimal)gameObject.transform.position.x, 0)
                                                + "  Y: " + Math.Round((decimal)gameObject.transform.position.y, 0));
            yield return new WaitForSeconds(0.1f);
        }
    }
}
