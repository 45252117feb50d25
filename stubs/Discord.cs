// Stand-in for the chat app's game SDK (namespace Discord). No chat app runs here: the activity handed
// over becomes the current presence, and the callback gets Result.Ok at the next RunCallbacks.
using System;
using System.Collections.Generic;

namespace Discord
{
    public enum CreateFlags { Default = 0 }

    public enum Result { Ok = 0 }

    public struct Activity
    {
        public string Details;
        public string State;
    }

    public class ActivityManager
    {
        public delegate void UpdateActivityHandler(Result result);
        /// <summary>The presence the chat app would show.</summary>
        public static Activity? presence;
        internal readonly List<Action> callbacks = new List<Action>();

        public void UpdateActivity(Activity activity, UpdateActivityHandler callback)
        {
            presence = activity;
            callbacks.Add(() => callback(Result.Ok));
        }
    }

    public class Discord
    {
        readonly ActivityManager activities = new ActivityManager();

        public Discord(long clientId, ulong flags) { }

        public ActivityManager GetActivityManager() => activities;

        public void RunCallbacks()
        {
            Action[] due = activities.callbacks.ToArray();
            activities.callbacks.Clear();
            foreach (Action a in due)
                a();
        }
    }
}
