/*
 * Sets a rich-presence status through the Discord Game SDK when the scene starts and logs whether
 * the update succeeded. The result callback arrives only when RunCallbacks is called, which Update
 * does every frame.
 */
using UnityEngine;

public class DiscordController : MonoBehaviour
{
    private const long ApplicationIdPlaceholder = 0;

    public Discord.Discord discord;

    private void Start()
    {
        discord = new Discord.Discord(ApplicationIdPlaceholder, (ulong)Discord.CreateFlags.Default);
        var activityManager = discord.GetActivityManager();
        var activity = new Discord.Activity
        {
            Details = "",
            State = "Playing Singleplayer"
        };

        activityManager.UpdateActivity(activity, result =>
        {
            if (result == Discord.Result.Ok)
            {
                Debug.Log("Discord status set!");
            }
            else
            {
                Debug.LogError("Discord status failed");
            }
        });
    }

    private void Update()
    {
        discord.RunCallbacks();
    }
}
