/*
 * A coin pickup that drifts toward the player at the shared XP speed while within the pickup
 * range. On first touch it turns invisible, disables its collider, credits the coins through the
 * popup coroutine, and destroys itself after 2.1 seconds.
 */
using UnityEngine;

public class CoinAI : MonoBehaviour
{
    public GameObject player;
    public int value;
    bool can_be_collected = true;
    // Start is called before the first frame update
    public void Start()
    {
        if (gameObject.transform.position.x + gameObject.transform.position.y <= 500)
        {
            gameObject.SetActive(true);
        }
    }

    void Update()
    {
        Vector3 target = player.transform.position;
        // Vector2.Distance drops z, so only the 2D gap is compared with the range.
        if (Vector2.Distance(target, gameObject.transform.position) < Movement.xprange)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, XpAI.xpspeed * Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && can_be_collected == true)
        {
            // The flag stops a second trigger from crediting the coin twice before the object is
            // removed.
            can_be_collected = false;
            Color temp = gameObject.GetComponent<SpriteRenderer>().color;
            temp.a = 0;
            gameObject.GetComponent<SpriteRenderer>().color = temp;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            StartCoroutine(CoinCollect.Collect_Coins(value));
            // The 2.1-second delay lets the coroutine, which runs on this object, reach its step
            // after the 2-second wait.
            Destroy(gameObject, 2.1f);
        }
    }
}
