/*
 * Drives melee enemies: chasing the player and striking on a timer. Start copies stats from the
 * enemy's own stat component, chosen by clone name, then loops about once a frame, starting a
 * strike when a jittered point near the player is within range. Update re-reads rice and Ricky
 * stats every frame, so Ricky's stage boosts take effect. It moves toward the player when out of
 * range, not attacking, and the player is alive. IsAttacking links these parts: it pauses movement
 * and new strikes until DoDamage clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MeleeFollow : MonoBehaviour
{    
    public GameObject player;
    public bool IsAttacking = false;
    public int DidDamage = 0;
    private float speed, dmg, range, atk_cooldown;
    private GameObject entity;
    private Vector3 curpos;
    void Update()
    {
        // entity is set at the top of Start, before its first yield, and Start runs before the
        // first Update.
        if (entity.name == "Ricky(Clone)"){
            RickyAI ricky = entity.GetComponent<RickyAI>();
            speed = ricky.speed;
            dmg = ricky.dmg;
            range = ricky.range;
            atk_cooldown = ricky.atk_cooldown;
        } else if (entity.name == "rice(Clone)")
        {
            RiceAI rice = entity.GetComponent<RiceAI>();
            speed = rice.speed;
            dmg = rice.dmg;
            range = rice.range;
            atk_cooldown = rice.atk_cooldown;
        }
        if (Vector3.Distance(player.transform.position, gameObject.transform.position) > range && IsAttacking == false && !Movement.Is_dead){ 
           // Resetting DidDamage whenever the enemy has to chase again makes its next strike use
           // the shorter first-strike delay.
           DidDamage = 0;
           // The target keeps the enemy's own z, so movement stays in its plane.
           Vector3 target = new Vector3(player.transform.position.x,
                player.transform.position.y,
                gameObject.transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
        
    }
    private IEnumerator Start()
    {
        entity = gameObject;
        if (entity.name == "tofu(Clone)"){
            TofuAI tofu = entity.GetComponent<TofuAI>();
            speed = tofu.speed;
            dmg = tofu.dmg;
            range = tofu.range;
            atk_cooldown = tofu.atk_cooldown;
        } else if (entity.name == "bocolui(Clone)"){
            BroccoliAI bocolui = entity.GetComponent<BroccoliAI>();
            speed = bocolui.speed;
            dmg = bocolui.dmg;
            range = bocolui.range;
            atk_cooldown = bocolui.atk_cooldown;
        } else if (entity.name == "carrot(Clone)"){
            CarrotAI carrot = entity.GetComponent<CarrotAI>();
            speed = carrot.speed;
            dmg = carrot.dmg;
            range = carrot.range;
            atk_cooldown = carrot.atk_cooldown;
        }
        while(true){
            curpos = player.transform.position;
            
            // A jitter of up to 0.15 on x and y moves the range test point slightly off the
            // player's centre, so strikes start at slightly varying distances.
            float random = Random.Range(-0.15f, 0.15f);
            float random2 = Random.Range(-0.15f, 0.15f);
            curpos.x = curpos.x + random;
            curpos.y = curpos.y + random2;

            // Waiting Time.deltaTime seconds makes each pass last about one frame.
            yield return new WaitForSeconds (Time.deltaTime);
            if (IsAttacking == false){
            if (Vector3.Distance(curpos, gameObject.transform.position) < range){
                IsAttacking = true;
                // The first strike after closing in waits half the cooldown; later strikes wait
                // the full cooldown, e.g. 0.475 then 0.95 for broccoli.
                if (DidDamage == 0){
                StartCoroutine(DoDamage(atk_cooldown / 2));                    
                } else {
                StartCoroutine(DoDamage(atk_cooldown));
                }
                DidDamage ++ ;
            }}
        }
    }
    public IEnumerator DoDamage(float delay){
        yield return new WaitForSeconds(delay);
            // The hit only lands if the player is still within 2.8 times the range when the delay
            // ends. For broccoli, with range 1.2, that is 3.36 units.
            if (Vector3.Distance(player.transform.position, gameObject.transform.position) <= range*2.8f){
                Movement.TakeDamage(dmg, gameObject); 
            }
        // Clearing the flag lets Start begin the next strike and lets Update resume chasing.
        IsAttacking = false;
    }

}
