/*
 * Heals the player when an apple is touched, but only while health is below the maximum. On pickup
 * it lowers the player's damage aura by 10, floored at 0. It plays a sound, shows heal particles
 * for two seconds, and then destroys the apple.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppleAI : MonoBehaviour
{
    public GameObject HealthGainParticles;
    public AudioClip ApplePickup;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player") && Movement.health != Movement.maxhealth)
        {
            Movement.Damage_aura = Mathf.Max(0, Movement.Damage_aura - 10);
            StartCoroutine(Heal_particles());
            SoundFXManager.instance.PlaySoundFXClip(ApplePickup, transform, 1f);
            // The heal is a fifth of max health, rounded, and capped at max. For example, with max
            // 100 and health 90, 90 + 20 reaches 100, so health is set to 100.
            if(Movement.health + Mathf.Round(Movement.maxhealth / 5) >= Movement.maxhealth){
                Movement.health = Movement.maxhealth;
            }
            else
            {
                Movement.health += Mathf.Round(Movement.maxhealth / 5);
            }
            // Scaling to zero hides the apple while the particle coroutine, which runs on this
            // object, still has to finish before destroying it.
            gameObject.transform.localScale = new Vector3(0, 0, 0);
        }
    }
    private IEnumerator Heal_particles(){
        HealthGainParticles.SetActive(true);
        yield return new WaitForSeconds(2);
        HealthGainParticles.SetActive(false);
        Destroy(gameObject);
    }
}
