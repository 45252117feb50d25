/*
 * A breakable barrel whose health is lowered by attacks elsewhere. Once its health is at or below
 * zero, it plays a break sound, spawns 15 to 19 XP and is destroyed.
 */
using UnityEngine;

public class BarrelAI : MonoBehaviour
{
    public float health = 50f;
    public AudioClip BarrelDestroy;

    void Update()
    {
        if (health <= 0)
        {
            SoundFXManager.instance.PlaySoundFXClip(BarrelDestroy, transform, 2f);
            int random = Random.Range(15, 20);
            StartCoroutine(Movement.SpawnXP(random, gameObject.transform.position));
            Destroy(gameObject);
        }
    }
}
