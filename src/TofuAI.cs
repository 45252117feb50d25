/*
 * Tofu enemy stats, read by the chase code. At zero or less health it adds a saved tofu kill,
 * spawns 2 XP and destroys itself.
 */
using UnityEngine;

public class TofuAI : MonoBehaviour
{
    // main stats
    public float health, speed, dmg, range, atk_cooldown;

    void Start()
    {
        health = 28;
        speed = 6.2f;
        dmg = 10f;
        range = 1f;
        atk_cooldown = 1f;
    }

    void Update()
    {
        if (health <= 0) {
            PlayerPrefs.SetInt("TofuKills", PlayerPrefs.GetInt("TofuKills") + 1);
            StartCoroutine(Movement.SpawnXP(2, gameObject.transform.position));
            Destroy(gameObject);
            }
    }
}
