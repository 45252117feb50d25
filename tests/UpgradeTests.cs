/*
 * Checks the player's attacks and the level-up upgrade system in the Loading scene. Helpers fire a
 * copy of the shot template straight onto a target, read any target's health by reflection, force
 * a level-up by filling xp, and sample 3000 rolls of the first card to see which offers can
 * appear. Tests set the static card fields before a click so the clicked card applies a known
 * upgrade, then read the effects from static stats, Upgrading.upg and the Info display.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UpgradeTests : Play
{
    /// <summary>
    /// Reads the public health field of the target's first MonoBehaviour by reflection, so each
    /// target's AI script must come first and hold health as a float.
    /// </summary>
    static float Health(GameObject target) => (float)target.GetComponents<MonoBehaviour>()[0].GetType().GetField("health").GetValue(target.GetComponents<MonoBehaviour>()[0]);

    static GameObject Shoot(GameObject target)
    {
        // The shot is spawned at the player, then moved onto the target so it hits on the next
        // step.
        GameObject shot = Spawn(Player.GetComponent<Movement>().Shot, 0, 0);
        shot.transform.position = target.transform.position;
        return shot;
    }

    static void LevelUp()
    {
        // 20 xp passes the 10 needed for level 2; 0.2 s lets the cards appear.
        Movement.xpcount = 20;
        Engine.Run(0.2f);
    }

    /// <summary>The first card's offer, rolled 3000 times.</summary>
    static (int, int)[] Offers() => Enumerable.Range(0, 3000).Select(_ => { Movement.Shuffle(1); return (Movement.UpgradeCategory1, Movement.UpgradeType1); }).ToArray();

    [Fact]
    public void PowerShotFliesAtTheNearestEnemyInReachEveryCooldown()
    {
        Load("Loading");
        Quiet(keepShots: true);
        // No crits, so each hit deals the plain shot damage.
        Movement.critchance = 0;
        GameObject tofu = Spawn(Chat.Tofu, 0, 10);
        Engine.Run(1);
        Assert.Equal(18f, tofu.GetComponent<TofuAI>().health);

        // Three shots per cooldown: within 1.2 s, one cooldown, three new shots exist.
        AttackController.ShotAmount = 3;
        int shots = All<PowerShotAttackAI>().Length;
        Engine.Run(1.2f);
        Assert.Equal(shots + 3, All<PowerShotAttackAI>().Length);

        // With the only enemy 40 away, out of reach, no new shot is fired and the earlier ones are
        // gone after 3.1 s.
        Object.Destroy(tofu);
        Spawn(Chat.Tofu, 0, 40);
        Engine.Run(3.1f);
        Assert.Empty(All<PowerShotAttackAI>());
    }

    [Fact]
    public void ShotsHurtEveryKindOfTargetByDamageTimesCrit()
    {
        Load("Loading");
        Quiet();
        // Every hit crits: each target loses 20, twice the base shot damage of 10.
        Movement.critchance = 100;
        GameObject[] targets = { Chat.Tofu, Chat.Bocolui, Chat.Carrot, Chat.rice, Chat.ricky, Map.Barrel, Map.RareBarrel };
        for (int i = 0; i < targets.Length; i++)
            targets[i] = Spawn(targets[i], 0, 20 + 5 * i);
        Engine.Step();
        foreach (GameObject target in targets)
        {
            float before = Health(target);
            Shoot(target);
            Engine.Step();
            Assert.Equal(before - 20, Health(target));
        }
        // Index 5 is the plain barrel; a hit leaves its material at alpha 0.6.
        Assert.Equal(0.6f, targets[5].GetComponent<Renderer>().material.color.a);
    }

    [Fact]
    public void BrokenBarrelsDropXpAndRareOnesACoin()
    {
        Load("Loading");
        Quiet();
        GameObject barrel = Spawn(Map.Barrel, 0, 20);
        // Health 5 lets one shot break it; it spills 15 to 19 xp.
        barrel.GetComponent<BarrelAI>().health = 5;
        Shoot(barrel);
        Engine.Run(0.1f);
        Assert.True(barrel == null);
        int xp = XpOnTheGround();
        Assert.InRange(xp, 15, 19);

        GameObject rare = Spawn(Map.RareBarrel, 0, -20);
        rare.GetComponent<RareBarrelAI>().health = 5;
        Shoot(rare);
        Engine.Run(0.1f);
        // The rare barrel adds 65 to 74 xp and exactly one coin worth 3.
        Assert.InRange(XpOnTheGround() - xp, 65, 74);
        Assert.Equal(3, All<CoinAI>().Single().value);
    }

    [Fact]
    public void LevelUpShowsThreeDistinctCardsAndTakingOneAppliesIt()
    {
        Load("Loading");
        Quiet();
        // 12 xp gives level 2 and plays LevelUP; after 0.2 s, 2 xp of the 11 now needed remain and
        // time stops while cards show.
        Movement.xpcount = 12;
        Engine.Step();
        Assert.Equal((2, "LevelUP"), (Movement.LevelCounter, AudioSource.lastPlayed.name));
        Engine.Run(0.2f);
        Assert.Equal(("Xp: 2/11", 0f), (Text("XpDisplay"), Time.timeScale));
        string[] offers = { Text("Upgrade1 text"), Text("Upgrade2 text"), Text("Upgrade3 text") };
        Assert.Equal(3, offers.Distinct().Count(o => o != ""));
        // Damage is ignored while choosing.
        Movement.TakeDamage(50, Player);
        Assert.Equal(100, Movement.health);

        (Movement.UpgradeCategory1, Movement.UpgradeType1) = (3, 5);
        // The card text follows the static fields on the next frame.
        Engine.Step();
        Assert.Equal("Shot Damage +5", Text("Upgrade1 text"));
        Do("click Upgrade1", "click Pause", "click Info");
        Assert.Contains("Shot Damage: 15", Text("FullDisplay"));
        // Taking it records one level in upg[3, 5] and raises shot damage from 10 to 15.
        Assert.Equal((1, 15f), (Upgrading.upg[3, 5], AttackController.ShotDamage));
        Assert.Null(Find("Upgrade1"));
        Do("click Resume");
        // Resume restores time and makes the player attackable again.
        Assert.Equal((1f, true, false), (Time.timeScale, Movement.can_get_attacked, Movement.IsUpgrading));
    }

    [Fact]
    public void CappedOffersAreNeverShownAndAnUnlockedAttackOffersItsUpgrades()
    {
        Load("Loading");
        Quiet();
        // A count of 14 keeps (1, 4) out of every roll, as does (3, 1), which starts the run with
        // its one level; (4, 1) can still come.
        Upgrading.upg[1, 4] = 14;
        (int, int)[] offers = Offers();
        Assert.DoesNotContain((1, 4), offers);
        Assert.DoesNotContain((3, 1), offers);
        Assert.Contains((4, 1), offers);

        LevelUp();
        (Movement.UpgradeCategory2, Movement.UpgradeType2) = (4, 1);
        Do("click Upgrade2");
        // Unlocking fills the second attack slot with category 4.
        Assert.Equal((2, 4), (IconManager.AttackNumber, IconManager.AttacksList[2]));
        offers = Offers();
        Assert.DoesNotContain((4, 1), offers);
        // Once unlocked, (4, 1) is gone but other category 4 upgrades appear.
        Assert.Contains(offers, o => o.Item1 == 4);

        LevelUp();
        (Movement.UpgradeCategory1, Movement.UpgradeType1) = (2, 4);
        // (2, 4) raises the orb count to 2 without a new slot; the slots still hold 3 and 4.
        Do("click Upgrade1", "click Pause", "click Info");
        Assert.Contains("Orb Count: 2", Text("FullDisplay"));
        Assert.Equal(2, IconManager.AttackNumber);
        Assert.Equal(new[] { 0, 3, 4, 0, 0, 0 }, IconManager.AttacksList);
        offers = Offers();
        // After that, (8, 1) can be offered.
        Assert.Contains((8, 1), offers);
    }

    [Fact]
    public void EveryWayIntoANewRunStartsFromTheBaseStats()
    {
        Load("Loading");
        Quiet();
        LevelUp();
        (Movement.UpgradeCategory3, Movement.UpgradeType3) = (8, 1);
        Do("click Upgrade3");
        Movement.health = 0;
        Engine.Run(0.5f);
        Load("Main Screen");
        // Dying and starting again from the menu must reset every stat.
        Do("click Play", "wait 0.3", "click Start", "wait 0.3");
        AssertBaseStats("Loading");

        // Stats are changed by hand before Customize, so returning to the menu must also reset
        // them.
        Movement.speed = 30;
        AttackController.ShotDamage = 99;
        Load("Customize");
        Do("click Back", "wait 0.3");
        AssertBaseStats("Main Screen");

        Load("Loading");
        Quiet();
        LevelUp();
        Do("click Upgrade1");
        // The /restart chat command resets them too.
        Say("/restart");
        AssertBaseStats("Loading");
    }

    static void AssertBaseStats(string scene)
    {
        Assert.Equal(scene, Scene);
        // Base values: speed 10, max health 100, pickup range 1.5, alive; shot damage 10, cooldown
        // 1.2, one shot; one attack slot holding 3 and a single upgrade level, at upg[3, 1].
        Assert.Equal((10f, 100f, 1.5f, false), (Movement.speed, Movement.maxhealth, Movement.xprange, Movement.Is_dead));
        Assert.Equal((10f, 1.2f, 1), (AttackController.ShotDamage, AttackController.ShotCooldown, AttackController.ShotAmount));
        Assert.Equal((1, 3, 1), (IconManager.AttackNumber, IconManager.AttacksList[1], Upgrading.upg.Cast<int>().Sum()));
        Assert.Equal(1, Upgrading.upg[3, 1]);
    }
}
