/*
 * Boss enemy whose stats grow with EnemyManager.waves. Its coroutines drop mines, spawn rice and
 * regenerate 4 health a second. Update scales the health bar, then advances a stage as health
 * crosses fixed fractions of its starting health. Each stage spawns rice, and the later ones raise
 * speed or damage or shorten the mine and attack delays, which the chase code and Drop_mines read
 * as they change. The last stage, at zero health, records the kill, drops rice, coins and XP, and
 * destroys the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class RickyAI : MonoBehaviour
{

    // texture estetics
    public Sprite big_rice_mine1, big_rice_mine2;
    public Sprite damaged_ricky, X_damaged_ricky;
    // prefabs 
    public GameObject mine, rice, hp_bar;
    // main stats
    public float health, speed, dmg, range, atk_cooldown, bomb_drop_cd;
    private float init_health;
    public int stage;
    void Start()
    {
        // A saved boss_health of exactly 0 destroys the health bar's parent. After that, hp_bar
        // compares equal to null, so set_hp returns early.
        if (PlayerPrefs.GetFloat("boss_health", 1.0f) == 0f)
        {
            Destroy(hp_bar.transform.parent.gameObject);
        }

        // With waves at 0, the boss starts at 1800 health, and each wave adds 10.
        health = 1800 + EnemyManager.waves * 10;
        init_health = health;
        speed = 6 + EnemyManager.waves/20;
        dmg = 18 + EnemyManager.waves/10;
        range = 2.1f + EnemyManager.waves/200f;
        atk_cooldown = 1.2f;
        bomb_drop_cd = 1;
        StartCoroutine(Spawn_rice (5, 1));
        StartCoroutine(Drop_mines ());
        StartCoroutine(Regen ());

    }

    private IEnumerator Drop_mines(){
        while (true){
            // bomb_drop_cd is read on each pass, so the stage reductions speed up mine drops from
            // the next wait on.
            yield return new WaitForSeconds(bomb_drop_cd);
            Put_mine ();
        }
    }

    void Put_mine(){
        GameObject new_mine = Instantiate(mine);
        new_mine.transform.position = gameObject.transform.position;
        int rand = Random.Range(1, 101);
        if (rand <= 50){
            new_mine.GetComponent<SpriteRenderer>().sprite = big_rice_mine1;
        } else if (rand <= 100){
            new_mine.GetComponent<SpriteRenderer>().sprite = big_rice_mine2;
        }
        
        new_mine.SetActive(true);
    }

    void Update()
    {
        set_hp ();
        Debug.Log(health);
        // Health starts equal to init_health, so stage 1 fires on the first Update and adds 6 rice
        // to the 5 spawned in Start.
        if (health <= init_health && stage == 0)
        {
            stage = 1;
            StartCoroutine(Spawn_rice(6, 1));
        }
        // Each stage checks the previous stage number, so thresholds fire in order, each only
        // once; a big hit can pass several in one frame.
        if (health <= init_health*3/4 && stage == 1)
        {
            stage = 2;
            StartCoroutine(Spawn_rice(5, 1));
            speed += 1;
            bomb_drop_cd -= 0.1f;
            atk_cooldown -= 0.1f;
        }
        // With 1800 starting health, the thresholds fall at 1350, 900, 450 and 225, and at 0 for
        // the final stage.
        if (health <= init_health/2 && stage == 2)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = damaged_ricky;
            stage = 3;
            StartCoroutine(Spawn_rice(6, 1));
            speed += 2;
            bomb_drop_cd -= 0.1f;
            dmg += 5;
            atk_cooldown -= 0.1f;
        }
        if (health <= init_health/4 && stage == 3)
        {
            stage = 4;
            StartCoroutine(Spawn_rice(5, 1));
            speed += 1;
            bomb_drop_cd -= 0.1f;
            dmg += 5;
            atk_cooldown -= 0.1f;
        }
        if (health <= init_health/8 && stage == 4)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = X_damaged_ricky;
            stage = 5;
            StartCoroutine(Spawn_rice(6, 1));
            speed += 1.2f;
            bomb_drop_cd -= 0.15f;
            dmg += 5;
            atk_cooldown -= 0.1f;
        }
        if (health <= 0 && stage == 5)
        {
            stage = 6;
            PlayerPrefs.SetInt("RickyKills", PlayerPrefs.GetInt("RickyKills") + 1);
            // Passing 0 means the loop never yields, so all five rice are created at once, before
            // the boss is destroyed.
            StartCoroutine(Spawn_rice(5, 0));
            StartCoroutine(Movement.SpawnCoins(20, gameObject.transform.position));
            StartCoroutine(Movement.SpawnXP(500, gameObject.transform.position));
            Destroy(gameObject);
        }
    }

    void set_hp(){
        if (hp_bar == null){
            return;
        }
        Vector3 scale = hp_bar.transform.localScale;
        // The bar's x scale is the health fraction, so 900 of 1800 gives 0.5.
        scale.x = health / init_health;
        hp_bar.transform.localScale = scale;
    }

    private IEnumerator Spawn_rice(int amount, int time)
    {
        // Each rice lands within 6 units of the boss on each axis. It gets 1 more speed, a tripled
        // mine delay and 8 more health, so 34 becomes 42.
        for (int i = 1; i <= amount; ++ i)
        {
        float randomf = Random.Range(-6.0f, 6.0f);
        float randomf2 = Random.Range(-6.0f, 6.0f);
        GameObject new_rice = Instantiate(rice);
        Vector3 position = new_rice.transform.position;
        position.x = gameObject.transform.position.x + randomf;
        position.y = gameObject.transform.position.y + randomf2;
        new_rice.transform.position = position;
        new_rice.SetActive(true);
        new_rice.GetComponent<RiceAI> ().speed += 1f;
        new_rice.GetComponent<RiceAI> ().bomb_cooldown *= 3;
        new_rice.GetComponent<RiceAI> ().health += 8;
        if (time == 1){
            // With time 1, the waits add up to about one second in total; for example, 5 rice wait
            // 0.2 seconds each.
            yield return new WaitForSeconds(1f/amount);
        }
        }
        
    }

    private IEnumerator Regen(){
        while (true)
        {
            // Healing is capped at init_health, so health never rises above its start value. Regen
            // keeps running through every stage until the boss is destroyed.
            health = Mathf.Min(health + 4f, init_health);
            yield return new WaitForSeconds(1);
        }
    }
}
