/*
 * A larger barrel that, once health reaches zero, plays a sound and spawns 65 to 74 XP and 3
 * coins. It then turns invisible with its collider off and is destroyed 2.1 seconds later.
 */
using Unity;
using UnityEngine;

public class RareBarrelAI : MonoBehaviour
{
    public float health = 100f;
    public AudioClip BarrelDestroy;
    private bool can_be_collected = true;

    void Update()
    {
        // The flag makes the reward run once, since Update keeps running on this object during the
        // 2.1-second destroy delay.
        if (health <= 0 && can_be_collected == true)
        {
            can_be_collected = false;
            SoundFXManager.instance.PlaySoundFXClip(BarrelDestroy, transform, 1f);
            int random = Random.Range(65, 75);
            StartCoroutine(Movement.SpawnXP(random, gameObject.transform.position));
            StartCoroutine(Movement.SpawnCoins(3, gameObject.transform.position));
            Color temp = gameObject.GetComponent<SpriteRenderer>().color;
            temp.a = 0;
            gameObject.GetComponent<SpriteRenderer>().color = temp;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            // The delay keeps the object, which hosts the spawn coroutines, alive for 2.1 seconds.
            Destroy(gameObject, 2.1f);
        }
    }
}
