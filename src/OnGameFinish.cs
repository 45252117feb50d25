/*
 * Destroys its own object as soon as the shared Movement.Is_dead flag becomes true.
 */
using UnityEngine;

public class OnGameFinish : MonoBehaviour
{
    public void Update()
    {
        if (Movement.Is_dead)
        {
            Destroy(gameObject);
        }
    }
}
