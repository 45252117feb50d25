/*
 * Applies a power shot's damage to whatever its trigger touches. Each branch multiplies
 * AttackController.ShotDamage by Movement.crit(), subtracts the result from the matching
 * component's health, and starts Movement.DamageTaken on the hit object. Every branch returns or
 * is last, so only one applies per contact. The hit scripts then react to their own health in
 * their Update.
 */
using UnityEngine;

public class PowerShotAttackAI : MonoBehaviour
{
    public AudioClip LootBoxDamage;
    public AudioClip BigLootBoxDamage;
    public AudioClip EnemyHurt;

    void OnTriggerEnter2D(Collider2D collision)
        {
            if(collision.CompareTag("LootBox"))
            {
                SoundFXManager.instance.PlaySoundFXClip(LootBoxDamage, transform, 3f);
                BarrelAI Barrel = collision.gameObject.GetComponent<BarrelAI>();
                // Tags map to components: "LootBox" to BarrelAI and "BigLootBox" to RareBarrelAI.
                // "Enemy" maps to BroccoliAI, "SmallEnemy" to TofuAI and "BigEnemy" to CarrotAI. A
                // tagged object must carry the matching component for the subtraction to work.
                Barrel.health -= AttackController.ShotDamage * Movement.crit();
                Debug.Log(Barrel.health); 
                StartCoroutine(Movement.DamageTaken(collision.gameObject));
                return;
            }
            if(collision.CompareTag("BigLootBox"))
            {
                SoundFXManager.instance.PlaySoundFXClip(BigLootBoxDamage, transform, 1f);
                RareBarrelAI Barrel = collision.gameObject.GetComponent<RareBarrelAI>();
                Barrel.health -= AttackController.ShotDamage * Movement.crit();
                Debug.Log(Barrel.health); 
                StartCoroutine(Movement.DamageTaken(collision.gameObject));
                return;
            }
            if (collision.CompareTag("Enemy"))
            {
                SoundFXManager.instance.PlaySoundFXClip(EnemyHurt, transform, 0.3f);
                // Each enemy tag plays the hurt sound at volume 0.3. The rice and Ricky branches
                // below play no sound.
                collision.gameObject.GetComponent<BroccoliAI>().health -= AttackController.ShotDamage * Movement.crit();
                StartCoroutine(Movement.DamageTaken(collision.gameObject));
                return;
            }
            if (collision.CompareTag("SmallEnemy"))
            {
                SoundFXManager.instance.PlaySoundFXClip(EnemyHurt, transform, 0.3f);
                collision.gameObject.GetComponent<TofuAI>().health -= AttackController.ShotDamage * Movement.crit();
                StartCoroutine(Movement.DamageTaken(collision.gameObject));
                return;
            }
            if (collision.CompareTag("BigEnemy"))
            {
                SoundFXManager.instance.PlaySoundFXClip(EnemyHurt, transform, 0.3f);
                collision.gameObject.GetComponent<CarrotAI>().health -= AttackController.ShotDamage * Movement.crit();
                StartCoroutine(Movement.DamageTaken(collision.gameObject));
                return;
            }
            // Rice and Ricky are matched by clone name rather than by tag, so these checks are
            // reached only when none of the tags above matched.
            if (collision.gameObject.name == "rice(Clone)")
            {
                collision.gameObject.GetComponent<RiceAI>().health  -= AttackController.ShotDamage * Movement.crit();
                StartCoroutine(Movement.DamageTaken(collision.gameObject));
                return;
            }
            if (collision.gameObject.name == "Ricky(Clone)")
            {
                collision.gameObject.GetComponent<RickyAI>().health -= AttackController.ShotDamage * Movement.crit();
                StartCoroutine(Movement.DamageTaken(collision.gameObject));
            }
        }
}
