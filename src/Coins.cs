/*
 * Static calls play coin animations on the Animator of the most recently woken instance, so one
 * instance must have run Awake first.
 */
using UnityEngine;

public class Coins : MonoBehaviour
{
    private static Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public static void CoinsUp()
    {
        animator.Play("CoinUp");
    }

    public static void CoinsDown()
    {
        animator.Play("CoinDown");
    }
}
