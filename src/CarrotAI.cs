/*
 * Carrot enemy stats, read by the chase code, with a one-time shield phase. On death it adds to
 * the saved carrot kill count, spawns 10 XP and destroys itself.
 */
using UnityEngine;

public class CarrotAI : MonoBehaviour
{
    public GameObject carrot_shield;
    public float speed, dmg, range, atk_cooldown, health, shield;

    private bool has_shield = true;
    void Start()
    {
        health = 74;
        shield = 26;
        speed = 7.8f;
        dmg = 28f;
        range = 1.1f;
        atk_cooldown = 0.9f;   
    }


    void Update()
    {
        // With shield 26, the shield breaks once health falls to 34 or below. Health then resets
        // to 60 and the shield object is destroyed, so from the start of 74 it takes 40 damage and
        // then 60 more to kill.
        if (has_shield && health <= 60-shield) {
            health = 60;
            has_shield = false;
            Object.Destroy(carrot_shield);
        }
        if (health <= 0) {
            PlayerPrefs.SetInt("CarrotKills", PlayerPrefs.GetInt("CarrotKills") + 1);
            StartCoroutine(Movement.SpawnXP(10, gameObject.transform.position));
            Destroy(gameObject);
        }
    }

}
