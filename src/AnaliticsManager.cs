/*
 * At start, registers each configured button with Tools for click analytics under its name. A
 * NullReferenceException during registration logs one warning and skips the remaining entries.
 */
using UnityEngine;

[System.Serializable]
public class AnaliticalObject{
	public string name;
	public UIButton button;
}

public class AnaliticsManager : MonoBehaviour {

	public AnaliticalObject[] buttons;

	void Start () {
		if(buttons.Length > 0)
		{
			try{
				foreach(AnaliticalObject obj in buttons){
					Tools.AMAnaliticsListenOnClickEvent(obj.button, obj.name);
				}
			}
			catch(System.NullReferenceException){
				Debug.LogWarning("MAD TEMPLATE WARNING: Analitics Manager couldn't find buttons obj");
			}
			
		}
	}
}
