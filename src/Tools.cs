using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class Tools {

	// The names each button already reports its clicks under.
	static readonly ConditionalWeakTable<UIButton, HashSet<string>> listened = new ConditionalWeakTable<UIButton, HashSet<string>>();

	/// <summary>
	/// Reports each click on the button under the given name, once however often it is asked.
	/// </summary>
	public static void AMAnaliticsListenOnClickEvent(UIButton button, string name)
	{
		if (listened.GetOrCreateValue(button).Add(name))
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
