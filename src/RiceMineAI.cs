/*
 * A mine that fires when the object named "player" collides with it. It deals 5 damage if this
 * object is named "mine(Clone)" and 15 otherwise, then removes itself.
 */
using UnityEngine;

public class RiceMineAI : MonoBehaviour
{
    float big_mine_damage = 15f;
    float small_mine_damage = 5f;

    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log(collision.gameObject.name);
        if (collision.gameObject.name == "player"){
            float dmg;
            if (gameObject.name == "mine(Clone)"){
                dmg = small_mine_damage;
            } else {
            dmg = big_mine_damage;
            }
            Movement.TakeDamage(dmg, gameObject);
            Destroy(gameObject);
        }
    }
}
