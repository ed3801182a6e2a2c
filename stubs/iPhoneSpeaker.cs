// Stand-in for the speaker plug-in (iPhoneSpeaker), which routes the phone's audio to its loudspeaker.
// There is one output here: the routing is printed.
using UnityEngine;

public static class iPhoneSpeaker
{
    public static void ForceToSpeaker() { Debug.Log("Audio routed to the speaker"); }
}
