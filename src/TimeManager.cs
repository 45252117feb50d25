using System.Collections;
using UnityEngine;

/// <summary>
/// Counts the seconds of the run. The wait uses scaled time, so a pause stops the count.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public static int ActualTime;

    void Start()
    {
        ActualTime = 0;
        StartCoroutine(Count());
    }

    IEnumerator Count()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (!Movement.Is_dead)
                ActualTime += 1;
        }
    }
}
