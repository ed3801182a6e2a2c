using UnityEngine;

/// <summary>
/// The skin index that the skin-aware elements read: the one ChangeSkin_ButtonScript cycles.
/// </summary>
public static class GlobalSkinScr {
	public static int choosedSkin { get { return ChangeSkin_ButtonScript.SkinNumber; } }
}
