/*
 * Shows and applies one level-up offer. Movement.Shuffle writes three category and ability pairs
 * into Movement's statics, and each card reads its pair by its card number. Every frame the card
 * redraws its label from the names table. On Choose it counts the pick in upg and applies its
 * effect to Movement or AttackController statics, or to the scale of one of the player's attack
 * objects. It then hides all three cards, brings back the pause button and lets time run again.
 * Reset_Abilities returns all of that shared state to the start of a run.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// One of the three level-up cards that Movement.StartShuffle shows, and the count of every upgrade
/// taken this run.
/// </summary>
public class Upgrading : MonoBehaviour
{
    // upg[category, ability]: how often each upgrade was taken, categories 1-8 and abilities 1-7.
    public static int[,] upg = new int[9, 8];

    /// <summary>
    /// Meant to be 1, 2 or 3; Offer treats any other value as card 3.
    /// </summary>
    public int card;
    public Movement player;
    public TMP_Text text;

    /// <summary>
    /// Indexed [category][ability]. Row 0 is null and entry 0 of each row is empty, so the indices
    /// match the 1-based numbers used in upg and in Choose's switch.
    /// </summary>
    private static string[][] names = {
        null,
        new[] { "", "Speed +1", "Regen +0.4", "Max Health +20", "Crit Chance +5", "Crit Multiplier +0.25", "Defence +1", "Magnetism +0.5" },
        new[] { "", "Orb Damage +3", "Orb Speed +0.5", "Orb Size x1.15", "Orb Count +1" },
        new[] { "", "Power Shot: unlock", "Shot Size x1.2", "Shot Amount +1", "Shot Cooldown x0.85", "Shot Damage +5" },
        new[] { "", "Rain: unlock", "Rain Size x1.2", "Rain Intensity +1", "Rain Speed +2", "Rain Damage +3" },
        new[] { "", "Candy Bomb: unlock", "Candy Bomb Damage +10", "Candy Bomb Cooldown x0.9", "Candy Bomb Drops +1" },
        new[] { "", "Dash Cooldown -0.3", "Dash Speed +0.25" },
        new[] { "", "Fire Ring: unlock", "Fire Ring Size x1.15", "Fire Ring Power +1", "Fire Ring Damage +3" },
        new[] { "", "Dagger: unlock", "Dagger Directions +1", "Dagger Pulses +1", "Dagger Cooldown x0.9", "Dagger Damage +3" },
    };

    /// <summary>
    /// The offer Movement.Shuffle rolled for this card: its category and ability.
    /// </summary>
    (int, int) Offer()
    {
        if (card == 1) return (Movement.UpgradeCategory1, Movement.UpgradeType1);
        if (card == 2) return (Movement.UpgradeCategory2, Movement.UpgradeType2);
        return (Movement.UpgradeCategory3, Movement.UpgradeType3);
    }

    void Update()
    {
        (int category, int ability) = Offer();
        // Because this runs every frame, the label follows a new roll with no extra call. A pair
        // outside the table would throw here.
        text.SetText(names[category][ability]);
    }

    /// <summary>
    /// Takes this card's offer, then closes the cards and runs time again.
    /// </summary>
    public void Choose()
    {
        (int category, int ability) = Offer();
        // The pick is counted before the switch, so upg also records unlocks, which the default
        // branch handles.
        upg[category, ability] += 1;
        // Folding the pair into one number gives each upgrade a two-digit case. For example,
        // category 3 with ability 4 becomes 34, which multiplies ShotCooldown by 0.85: 1.2 becomes
        // 1.02, and a second pick makes it about 0.867.
        switch (category * 10 + ability)
        {
            case 11: Movement.speed += 1; break;
            case 12: Movement.regen += 0.4f; break;
            // Health rises along with the maximum, so a player at 80 of 100 ends at 100 of 120.
            case 13: Movement.maxhealth += 20; Movement.health += 20; break;
            case 14: Movement.critchance += 5; break;
            case 15: Movement.critmultiplier += 0.25f; break;
            case 16: Movement.defence += 1; break;
            case 17: Movement.xprange += 0.5f; break;
            case 21: AttackController.OrbitDamage += 3; break;
            case 22: AttackController.OrbitSpeed += 0.5f; break;
            // Scale compounds with each pick: two picks give 1.15 × 1.15, about 1.32 times the
            // size.
            case 23: Grow(player.BaseAttack, 1.15f); break;
            case 24: break; // the orb count is upg[2, 4] itself, which Movement.StatsDisplay reads
            case 32: Grow(player.Shot, 1.2f); break;
            case 33: AttackController.ShotAmount += 1; break;
            case 34: AttackController.ShotCooldown *= 0.85f; break;
            case 35: AttackController.ShotDamage += 5; break;
            case 42: Grow(player.rain, 1.2f); break;
            case 43: AttackController.RainPower += 1; break;
            case 44: AttackController.RainSpeed += 2; break;
            case 45: AttackController.RainDamage += 3; break;
            case 52: AttackController.CandyBombDamage += 10; break;
            case 53: AttackController.CandyBombCooldown *= 0.9f; break;
            case 54: AttackController.CandyBombDrops += 1; break;
            // Each pick takes 0.3 off the reset value of 3.0, so three picks leave 2.1.
            case 61: Movement.DashCooldown -= 0.3f; break;
            case 62: Movement.DashSpeed += 0.25f; break;
            case 72: Grow(player.ring, 1.15f); break;
            case 73: AttackController.FirePulsePower += 1; break;
            case 74: AttackController.FirePulseDamage += 3; break;
            case 82: AttackController.DaggerDirection += 1; break;
            case 83: AttackController.DaggerAmount += 1; break;
            case 84: AttackController.DaggerCooldown *= 0.9f; break;
            case 85: AttackController.DaggerDamage += 3; break;
            default:
                // Ability 1 of an attack category unlocks that attack.
                IconManager.AttackNumber += 1;
                // AttackNumber is raised first, so the first unlock goes to index 2, after the
                // power shot at index 1. The array's six slots cover indices 1 to 5.
                IconManager.AttacksList[IconManager.AttackNumber] = category;
                break;
        }
        // These steps undo what the level-up showed: the three cards and the dark background go,
        // the pause button returns, time scale goes back to 1, and the player can be hit again.
        player.Upgrade1.SetActive(false);
        player.Upgrade2.SetActive(false);
        player.Upgrade3.SetActive(false);
        player.BackgroundBlack.SetActive(false);
        player.pause.SetActive(true);
        Time.timeScale = 1f;
        Movement.IsUpgrading = false;
        Movement.can_get_attacked = true;
    }

    void Grow(GameObject attack, float factor)
    {
        // The scale is multiplied on every axis, z included.
        attack.transform.localScale = attack.transform.localScale * factor;
    }

    /// <summary>
    /// Starts a run afresh: no upgrades but the power shot, and the player's and attacks' base stats.
    /// </summary>
    public static void Reset_Abilities()
    {
        upg = new int[9, 8];
        // This marks the power shot as already taken, matching AttacksList[1] = 3 two lines below,
        // so a run starts owning exactly one attack.
        upg[3, 1] = 1;
        IconManager.AttackNumber = 1;
        IconManager.AttacksList = new int[6];
        IconManager.AttacksList[1] = 3;
        // These lines restore the player's starting stats, and AttackController.Reset_Stats at the
        // end does the same for the attacks.
        Movement.speed = 10.0f;
        Movement.health = 100.0f;
        Movement.maxhealth = 100.0f;
        Movement.critmultiplier = 2.0f;
        Movement.critchance = 1.0f;
        Movement.regen = 1.4f;
        Movement.defence = 0;
        Movement.xprange = 1.5f;
        Movement.xpcount = 0.0f;
        Movement.Damage_aura = 0;
        Movement.LevelCounter = 1;
        Movement.Is_dead = false;
        Movement.can_get_attacked = true;
        Movement.IsUpgrading = false;
        Movement.DashCooldown = 3.0f;
        Movement.DashSpeed = 2.0f;
        Movement.LastAttacker = null;
        AttackController.Reset_Stats();
    }
}
