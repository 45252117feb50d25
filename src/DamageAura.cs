/*
 * Fades an aura sprite according to the shared Movement.Damage_aura value. A coroutine lowers the
 * value by 1 every 0.08 seconds, never below 0, and Update sets alpha to value/100, so 50 gives
 * half opacity and 100 takes 8 seconds to fade out fully.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageAura : MonoBehaviour
{
    public GameObject Aura;

    void Start()
    {
        StartCoroutine(Aura_decay());
    }

    IEnumerator Aura_decay()
    {
        while (true)
        {
            Movement.Damage_aura = Mathf.Max(0, Movement.Damage_aura - 1);
            yield return new WaitForSeconds(0.08f);
        }
    }

    void Update()
    {
        Color col = Aura.GetComponent<SpriteRenderer>().color;
        col.a = Movement.Damage_aura / 100.0f;
        Aura.GetComponent<SpriteRenderer>().color = col;
    }
}
