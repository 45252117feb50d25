/*
 * Keeps one fade overlay alive across scene loads and exposes static FadeIn and FadeOut. The first
 * instance to wake keeps its parent canvas and gives it sorting order 100 so it draws over
 * lower-ordered canvases; later instances destroy their own object.
 */
using UnityEngine;

public class Crossfade : MonoBehaviour
{
    private static Crossfade instance;
    private Animator animator;

    void Awake()
    {
        if(instance == null) 
        {
            instance = this;
            DontDestroyOnLoad(transform.parent.gameObject);
            transform.parent.GetComponent<Canvas>().sortingOrder = 100;
            animator = GetComponent<Animator>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static void FadeIn()
    {

        if (instance != null && instance.animator != null) 
        {
            // Animator speed follows the animation_speed preference (default 3), the same value
            // callers divide into their wait before loading. If no instance exists, the call does
            // nothing.
            instance.animator.speed = PlayerPrefs.GetFloat("animation_speed", 3);
        }
        if (instance != null && instance.animator != null)
        {
            instance.animator.Play("FadeIn");
        }
    }

    public static void FadeOut()
    {
        if (instance != null && instance.animator != null) 
        {
            instance.animator.speed = PlayerPrefs.GetFloat("animation_speed", 3);
        }
        if (instance != null && instance.animator != null)
        {
            instance.animator.Play("FadeOut");
        }
    }
}
