// Stand-in for the analytics service (AnalytiAll): an event is printed instead of sent.
using UnityEngine;

namespace AnalytiAll
{
    public static class EventManager
    {
        public static void ButtonClick(string name) { Debug.Log("Analytics event: " + name); }
    }
}
