using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a wave every wavetimes seconds while the player lives: 2 + waves enemies around the player,
/// the boss on every 10th wave.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    public static int waves;
    // Medium speed, as NewGameButtons' default.
    public static int wavetimes = 30;
    public GameObject player;
    public GameObject Tofu, Bocolui, Carrot, Rice, Ricky;

    void Start()
    {
        waves = 0;
        StartCoroutine(Waves());
    }

    IEnumerator Waves()
    {
        while (!Movement.Is_dead)
        {
            waves += 1;
            Spawn_wave();
            yield return new WaitForSeconds(wavetimes);
        }
    }

    void Spawn_wave()
    {
        // Broccoli join from wave 3, carrots from wave 5 and rice from wave 8.
        List<GameObject> kinds = new List<GameObject> { Tofu };
        if (waves >= 3)
            kinds.Add(Bocolui);
        if (waves >= 5)
            kinds.Add(Carrot);
        if (waves >= 8)
            kinds.Add(Rice);
        for (int i = 0; i < 2 + waves; i++)
        {
            Spawn(kinds[Random.Range(0, kinds.Count)]);
        }
        if (waves % 10 == 0)
        {
            Spawn(Ricky);
        }
    }

    /// <summary>
    /// Places an active copy 12 to 18 units from the player, inside the map (x -190..189, y -75..75).
    /// A player past the map's edge is taken at the nearest point of the map, where such a place exists.
    /// </summary>
    void Spawn(GameObject enemy)
    {
        Vector3 centre = player.transform.position;
        centre.x = Mathf.Min(Mathf.Max(centre.x, -190), 189);
        centre.y = Mathf.Min(Mathf.Max(centre.y, -75), 75);
        Vector3 position;
        do
        {
            Vector3 direction = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
            direction.Normalize();
            position = centre + direction * Random.Range(12f, 18f);
        } while (position.x < -190 || position.x > 189 || position.y < -75 || position.y > 75 || Vector3.Distance(position, centre) < 12);
        position.z = 0;
        Instantiate(enemy, position, enemy.transform.rotation).SetActive(true);
    }
}
