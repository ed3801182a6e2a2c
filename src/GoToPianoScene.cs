using UnityEngine;

public class GoToPianoScene : MonoBehaviour {

	/// <summary>
	/// The panel number, 1 to 3, that GoToMixerScene steps.
	/// </summary>
	public static int sceneNumber = 1;
}
