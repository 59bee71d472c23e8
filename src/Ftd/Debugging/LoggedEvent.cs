/*
 * Records an event name together with the Unity game time at which the event was created.
 */
namespace Ftd.Debugging
{
    public class LoggedEvent
    {
        public float Time { get; private set; }
        public string EventName { get; private set; }

        public LoggedEvent(string eventName)
        {
            Time = UnityEngine.Time.time;
            EventName = eventName;
        }
    }
}
