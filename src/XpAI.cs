/*
 * An XP orb that moves toward the player at xpspeed while within Movement.xprange. On player
 * contact it adds its value to Movement.xpcount and the saved XP total, plays a sound and is
 * destroyed.
 */
using UnityEngine;

public class XpAI : MonoBehaviour
{
    /// <summary>
    /// Being static, one speed applies to every orb and also to coins, which reuse it.
    /// </summary>
    public static float xpspeed = 10;
    public AudioClip XpPickup;
    public GameObject player;
    // Start is called before the first frame update
    public void Start()
    {
        if (gameObject.transform.position.x + gameObject.transform.position.y <= 500)
        {
            gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 target = player.transform.position;
        // Vector2.Distance drops z, so only the 2D gap counts against the range.
        if (Vector2.Distance(target, gameObject.transform.position) < Movement.xprange)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, xpspeed * Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // The value comes from the clone name: 1 by default, 5 for "bigxp(Clone)" and 10 for
        // "verybigxp(Clone)".
        int value = 1;
        if (gameObject.name == "bigxp(Clone)")
        {
            value = 5;
        }
        if (gameObject.name == "verybigxp(Clone)")
        {
            value = 10;
        }
        if (collision.CompareTag("Player"))
        {
            SoundFXManager.instance.PlaySoundFXClip(XpPickup, transform, 0.2f);
            Movement.xpcount += value;
            PlayerPrefs.SetInt("xp_earned", PlayerPrefs.GetInt("xp_earned", 0) + value);
            Destroy(gameObject);
        }
    }
}
