using UnityEngine;

public static class Tools {

	/// <summary>
	/// Reports each click on the button under the given name.
	/// </summary>
	public static void AMAnaliticsListenOnClickEvent(UIButton button, string name)
	{
		EventDelegate.Add(button.onClick, delegate { AnalytiAll.EventManager.ButtonClick(name); });
	}

	/// <summary>
	/// Puts the button's widget back to its normal colour.
	/// </summary>
	public static void ResetColorParametrs(UIButton button)
	{
		button.GetComponent<UIWidget>().color = button.defaultColor;
	}
}
