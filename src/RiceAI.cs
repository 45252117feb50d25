/*
 * Rice enemy. It sets its stats, picks one of three sprites at random, and drops a mine with one
 * of four sprites at its position every bomb_cooldown seconds while it lives. On death it adds a
 * saved rice kill, spawns 3 XP and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RiceAI : MonoBehaviour
{

    public Sprite rice1, rice2, rice3;
    public GameObject mine;
    public Sprite rice_mine1, rice_mine2, rice_mine3, rice_mine4;

    // main stats
    public float health, speed, dmg, range, atk_cooldown, bomb_cooldown;
    /// <summary>
    /// Awake runs once the object becomes active. RickyAI activates each new rice before adding to
    /// its speed, mine delay and health, so those boosts stack on these base values instead of
    /// being overwritten.
    /// </summary>
    private void Awake()
    {
        health = 34; 
        speed = 8; 
        dmg = 16; 
        range = 1f; 
        atk_cooldown = 0.88f;
        bomb_cooldown = 0.8f;
        Choose_variant ();
        StartCoroutine(Drop_mines());
    }

    private void Choose_variant(){
        // Range(1, 101) yields 1 to 100, so the three sprites split the rolls 33, 33 and 34.
        int rand = Random.Range(1, 101);
        if (rand <= 33){
            gameObject.GetComponent<SpriteRenderer>().sprite = rice1;
        } else if (rand <= 66){
            gameObject.GetComponent<SpriteRenderer>().sprite = rice2;
        } else if (rand <= 100){
            gameObject.GetComponent<SpriteRenderer>().sprite = rice3;
        }
    }

    private IEnumerator Drop_mines(){
        while (true){
            // bomb_cooldown is read on each pass. The first wait is created in Awake with 0.8, but
            // a later change, such as RickyAI tripling it to 2.4, applies from the next wait on.
            yield return new WaitForSeconds(bomb_cooldown);
            Put_mine ();
        }
    }

    void Put_mine(){
        GameObject new_mine = Instantiate(mine);
        new_mine.transform.position = gameObject.transform.position;
        // Four equal bands of 25 choose the mine sprite.
        int rand = Random.Range(1, 101);
        if (rand <= 25){
            new_mine.GetComponent<SpriteRenderer>().sprite = rice_mine1;
        } else if (rand <= 50){
            new_mine.GetComponent<SpriteRenderer>().sprite = rice_mine2;
        } else if (rand <= 75){
            new_mine.GetComponent<SpriteRenderer>().sprite = rice_mine3;
        } else if (rand <= 100){
            new_mine.GetComponent<SpriteRenderer>().sprite = rice_mine4;
        }
        
        new_mine.SetActive(true);
    }

    void Update()
    {
        if (health <= 0){
            PlayerPrefs.SetInt("RiceKills", PlayerPrefs.GetInt("RiceKills") + 1);
            StartCoroutine(Movement.SpawnXP(3, gameObject.transform.position));
            Destroy(gameObject);
        }
    }
}
