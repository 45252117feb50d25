/*
 * Holds the attack stats as statics that the level-up cards raise and a run reset restores, and
 * fires the power shot. Start launches a loop that waits ShotCooldown seconds and ends for good
 * once the player is dead. Each round it picks the nearest follower within shot_range and sends
 * ShotAmount copies of the Shot template from the player toward it. Each copy is then moved every
 * frame by its own Fly coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The attacks' stats, which upgrades raise, and the power shot: every ShotCooldown seconds ShotAmount
/// shots fly from the player toward the nearest enemy within 15 units.
/// </summary>
public class AttackController : MonoBehaviour
{
    /// <summary>
    /// Upgrading.Choose changes these fields and Reset_Stats restores them. Power_shot reads
    /// ShotCooldown and ShotAmount anew each round, so an upgrade to either takes effect from the
    /// next wait.
    /// </summary>
    public static float ShotDamage, ShotCooldown;
    public static int ShotAmount;
    public static float CandyBombDamage, CandyBombCooldown;
    public static int CandyBombDrops;
    public static int FirePulsePower;
    public static float FirePulseDamage;
    public static int RainPower;
    public static float RainSpeed, RainDamage;
    public static int DaggerDirection, DaggerAmount;
    public static float DaggerCooldown, DaggerDamage;
    public static float OrbitSpeed, OrbitDamage;

    public GameObject player;
    public GameObject Shot;
    float shot_range = 15f;
    float shot_speed = 15f;

    /// <summary>
    /// The static constructor runs before the class is first used, so the stats hold their starting
    /// values even before any run reset is called.
    /// </summary>
    static AttackController()
    {
        Reset_Stats();
    }

    /// <summary>
    /// Sets every attack stat back to its starting value.
    /// </summary>
    public static void Reset_Stats()
    {
        ShotDamage = 10;
        ShotCooldown = 1.2f;
        ShotAmount = 1;
        CandyBombDamage = 20;
        CandyBombCooldown = 4;
        CandyBombDrops = 1;
        FirePulsePower = 1;
        FirePulseDamage = 5;
        RainPower = 1;
        RainSpeed = 6;
        RainDamage = 4;
        DaggerDirection = 2;
        DaggerAmount = 1;
        DaggerCooldown = 2;
        DaggerDamage = 6;
        OrbitSpeed = 3;
        OrbitDamage = 8;
    }

    void Start()
    {
        StartCoroutine(Power_shot());
    }

    IEnumerator Power_shot()
    {
        while (true)
        {
            yield return new WaitForSeconds(ShotCooldown);
            if (Movement.Is_dead)
                yield break;
            GameObject target = Nearest_enemy();
            // With no follower in range, nothing is fired this round and the loop waits a full
            // cooldown again.
            if (target == null)
                continue;
            Vector3 direction = target.transform.position - player.transform.position;
            // Zeroing z keeps the flight in the 2D plane, so after Normalize the shot moves at
            // exactly shot_speed units per second there.
            direction.z = 0;
            direction.Normalize();
            // Every copy in a round starts at the same point and gets the same direction.
            for (int i = 0; i < ShotAmount; i++)
            {
                GameObject shot = Instantiate(Shot, player.transform.position, Shot.transform.rotation);
                shot.SetActive(true);
                StartCoroutine(Fly(shot, direction));
            }
        }
    }

    /// <summary>
    /// Enemies are the objects that follow the player.
    /// </summary>
    GameObject Nearest_enemy()
    {
        GameObject nearest = null;
        // Starting the best distance at shot_range drops anything farther than 15 units. Because
        // the test is <=, a later enemy at an equal distance replaces an earlier one.
        float best = shot_range;
        foreach (MeleeFollow enemy in FindObjectsOfType<MeleeFollow>())
        {
            float distance = Vector3.Distance(enemy.transform.position, player.transform.position);
            if (distance <= best)
            {
                best = distance;
                nearest = enemy.gameObject;
            }
        }
        return nearest;
    }

    IEnumerator Fly(GameObject shot, Vector3 direction)
    {
        // A destroyed Unity object compares equal to null, so this loop ends once something else
        // destroys the shot.
        while (shot != null)
        {
            shot.transform.position += direction * (shot_speed * Time.deltaTime);
            yield return null;
        }
    }
}
