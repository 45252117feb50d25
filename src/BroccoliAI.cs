/*
 * Holds the broccoli enemy's stats, which the chase code reads. When health drops to zero or
 * below, it adds one to the saved broccoli kill count, spawns 5 XP and removes itself.
 */
using UnityEngine;

public class BroccoliAI : MonoBehaviour
{
    public float speed, dmg, range, atk_cooldown, health;

    void Start()
    {
        health = 52;
        speed = 7f;
        dmg = 18f;
        range = 1.2f;
        atk_cooldown = 0.95f; 
    }
    void Update()
    {
        if (health <= 0) {
            PlayerPrefs.SetInt("BrocKills", PlayerPrefs.GetInt("BrocKills") + 1);
            StartCoroutine(Movement.SpawnXP(5, gameObject.transform.position));
            Destroy(gameObject);
        }
    }
}
