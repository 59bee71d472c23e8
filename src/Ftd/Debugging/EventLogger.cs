/*
 * Keeps a list of timed events and reports how many happened per second over a recent window.
 * Events older than 10 seconds are dropped whenever a rate is asked for. Only the string overload
 * of NewEvent limits the list to 500 entries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ftd.Debugging
{
    public class EventLogger
    {
        public void NewEvent(LoggedEvent newEvent)
        {
            _list.Add(newEvent);
        }

        public void NewEvent(string newEvent)
        {
            _list.Add(new LoggedEvent(newEvent));
            // Only this overload trims the list, dropping the oldest entries first. For example,
            // 503 entries give RemoveRange(0, 3), which leaves 500.
            if (_list.Count > 500)
            {
                _list.RemoveRange(0, _list.Count - 500);
            }
        }

        public float GetPerSecondOverTime(float dt)
        {
            // Prunes to the last 10 seconds first, so a window longer than 10 seconds still counts
            // at most 10 seconds of events.
            _list = _list.Where(t => t.Time > Time.time - 10).ToList();
            var startTime = Time.time - dt;
            // Divides the count of events newer than now minus dt by dt. For example, dt = 2 with
            // 6 such events gives 3 per second.
            return _list.Count(t => t.Time > startTime) / dt;
        }

        public void Clear()
        {
            _list.Clear();
        }

        public List<LoggedEvent> _list = new List<LoggedEvent>();
    }
}
