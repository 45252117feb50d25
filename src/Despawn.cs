/*
 * Removes its object after a set number of seconds, or sooner once it is 50 or more units from the
 * object named "player". The distance is checked every three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Despawn : MonoBehaviour
{
    public float time;
    private GameObject player;

    void Start()
    {
        player = GameObject.Find("player");
        StartCoroutine(Destroy());
        StartCoroutine(Check_Distance());
    }


    private IEnumerator Destroy()
    {
        yield return new WaitForSeconds(time);
        // The timed removal only happens if the object is still active at that moment.
        if (gameObject != null && gameObject.activeSelf)
        {
            Object.Destroy(gameObject);
        }
    }

    private IEnumerator Check_Distance()
    {
        // This loop ends only when the object is destroyed, which stops both coroutines.
        while (true){
            yield return new WaitForSeconds(3f);
            if (Vector3.Distance(player.transform.position, gameObject.transform.position) >= 50f)
            {
                Object.Destroy(gameObject);
            }
        }
    }
}
