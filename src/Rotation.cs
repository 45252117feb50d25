/*
 * Every 0.2 seconds, flips the object's x scale so it turns toward the player. A positive scale is
 * negated when the player is to the right, and a negative one when the player is to the left. When
 * the x positions are equal, the scale is left as is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotation : MonoBehaviour
{
    public GameObject player;

    void Start()
    {
        StartCoroutine(Check_rotation());
    }

    private IEnumerator Check_rotation()
    {
        while(true){
        Vector3 characterScale = transform.localScale;

        if (player.transform.position.x > gameObject.transform.position.x && gameObject.transform.localScale.x > 0)
        {
            characterScale.x *= -1;
        } else if (player.transform.position.x < gameObject.transform.position.x && gameObject.transform.localScale.x < 0){
            characterScale.x *= -1;
        }
        gameObject.transform.localScale = characterScale;
        yield return new WaitForSeconds(0.2f);
        }
    }
}
