using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns vertical drags into a 0 to 1 value that rotates the foreground transform between min_angle
/// and max_angle and notifies OnValueChange listeners.
/// </summary>
public class UIKnob:MonoBehaviour
{
	public Transform foreground;
	[Range(0f,1f)]
	public float default_value;
	private Vector3 pos;
	private float _angle;
	public float min_angle = -135f;
	public float max_angle = 135f;
	public float drag_amount = 0.005f;
	[Range(0f,1f)]
	public float collider_scale = 1f;
	public List<EventDelegate> OnValueChange = new List<EventDelegate>();
	private void Start()
	{
		// NGUI sends OnDrag and OnDoubleClick only to objects with a collider, so one is reused or
		// added here.
		var _SphereCollider = this.gameObject.GetComponent<SphereCollider> ();
		if (_SphereCollider == null) {
			_SphereCollider = this.gameObject.AddComponent<SphereCollider>();
		}
		// The radius comes from the foreground sprite, not this object; for example, width 200 and
		// collider_scale 0.8 give a radius of 80.
		_SphereCollider.radius = foreground.GetComponent<UISprite>().width/2f * collider_scale;	
		// _angle starts at 0, so the foreground must begin unrotated for this first rotation to
		// land on the right angle.
		value = default_value;
	}
	public float value
	{
		get
		{
			// Maps the angle back to 0..1, so min_angle and max_angle must differ; with -135 and
			// 135, an angle of 0 reads as 0.5.
			return (_angle - min_angle)/(max_angle - min_angle);
		}
		set
		{
			float float_value;
			if (value < 0) float_value = 0;
			else if (value > 1) float_value = 1;
			else float_value = value;
			// Out-of-range input is clamped first, so with the defaults 1.4 gives 135 degrees and
			// -0.2 gives -135.
			angle = min_angle + (max_angle - min_angle) * float_value;
			// Listeners are notified on every assignment, including the one in Start and when the
			// clamped value did not change.
			Notify ();
		}
	}
	private float angle
	{
		get 
		{
			return _angle;
		}
		set
		{
			// Rotates by the difference between the old and new angle about the local z axis, so
			// the visual turn is relative; going from 0 to 67.5 rotates by -67.5 degrees.
			foreground.RotateAround(foreground.position, new Vector3(0, 0, 1), (_angle - value));
			_angle = value;
		}
	}
	void OnDrag(Vector2 delta)
	{
		// Upward drags raise the value; with drag_amount 0.005, a 100 pixel drag adds 0.5.
		float drag_delta = (delta.y) * drag_amount;
		value += drag_delta;
	}
	void OnDoubleClick()
	{
		// Double-clicking resets the knob and fires OnValueChange like any other change.
		value = default_value;
	}
	void Notify()
	{
		// Listeners run only when the list holds a valid delegate.
		if (EventDelegate.IsValid (OnValueChange)) {
			EventDelegate.Execute (OnValueChange);
		}
	}
}
/// <summary>
/// Builds NGUI widgets, labels, sprites, sliders and popup lists at runtime from the shared _Atlas
/// and _Font. The Create methods add a child under a parent that must already carry a UIWidget, and
/// most attach a UIAnchor that SetAnchors can later offset.
/// </summary>
public class UserInterfaceTemplate:MonoBehaviour
{
	public UIAtlas _Atlas;
	public Font _Font;
	//UI Widgets
	public void AddButton(GameObject _Obj)
	{
		// A collider is needed for clicks and is added only when missing; AddBoxCollider also
		// needs a UIWidget on the object.
		if (_Obj.GetComponent<BoxCollider> () == null) 
		{
			AddBoxCollider(_Obj);
		}
		// The UIButton component is looked up again when the click fires, then the button and
		// object name are passed to two Tools helpers before the press is logged.
		EventDelegate.Add(_Obj.AddComponent<UIButton>().onClick, new EventDelegate.Callback(delegate{Tools.ResetColorParametrs(_Obj.GetComponent<UIButton>());Tools.AMAnaliticsListenOnClickEvent(_Obj.GetComponent<UIButton>(),_Obj.name);Debug.Log(_Obj.name+" pressed");}));
	}
	public GameObject CreateLabel(GameObject parent, string name, string text)
	{
		GameObject Go = NGUITools.AddChild(parent);
		Go.name = name;
		UILabel _Lb = Go.AddComponent<UILabel>();		
		_Lb.trueTypeFont = _Font;
		_Lb.text = text;
		// One depth above the parent draws the label on top of it.
		_Lb.depth = parent.GetComponent<UIWidget>().depth + 1;
		// Zero offsets on all sides stretch the label over the parent, and ShrinkContent scales
		// the large font size down to fit.
		_Lb.SetAnchor(parent,0,0,0,0);
		_Lb.overflowMethod = UILabel.Overflow.ShrinkContent;
		_Lb.fontSize = 100;
		return Go;
	}
	public void AddLabel(GameObject widget, string text)
	{
		UILabel _Lb = widget.AddComponent<UILabel>();		
		_Lb.trueTypeFont = _Font;
		_Lb.text = text;
		_Lb.SetAnchor(widget,0,0,0,0);
		_Lb.overflowMethod = UILabel.Overflow.ShrinkContent;
		_Lb.fontSize = 100;
		_Lb.depth = widget.GetComponent<UIWidget>().depth + 1;
	}
	public GameObject CreateWidget(GameObject parent, string name)
	{
		GameObject Go = NGUITools.AddChild(parent);
		Go.name = name;
		UIWidget _Wg = Go.AddComponent<UIWidget>();
		
		_Wg.width = parent.GetComponent<UIWidget>().width;
		_Wg.height = parent.GetComponent<UIWidget>().height;
		_Wg.depth = parent.GetComponent<UIWidget>().depth;
		UIAnchor _An = Go.AddComponent<UIAnchor>();
		// With runOnlyOnce false, the anchor keeps repositioning the child against the parent
		// instead of placing it just once.
		_An.runOnlyOnce = false;
		_An.container = parent;
		return Go;
	}
	public GameObject CreateWidget(GameObject parent, string name, int width, int height)
	{
		GameObject Go = NGUITools.AddChild(parent);
		Go.name = name;
		UIWidget _Wg = Go.AddComponent<UIWidget>();
		_Wg.width = width;
		_Wg.height = height;
		_Wg.depth = parent.GetComponent<UIWidget>().depth;
		UIAnchor _An = Go.AddComponent<UIAnchor>();
		_An.runOnlyOnce = false;
		_An.container = parent;
		return Go;
	}
	public void AddBoxCollider(GameObject _Obj)
	{
		_Obj.AddComponent<BoxCollider>();
		// Auto-resizing keeps the collider matched to later size changes, while the line below
		// sets its first size with zero depth.
		_Obj.GetComponent<UIWidget>().autoResizeBoxCollider = true;
		_Obj.GetComponent<BoxCollider>().size = new Vector3(_Obj.GetComponent<UIWidget>().width,_Obj.GetComponent<UIWidget>().height,0);
	}
	public GameObject CreateSprite(GameObject parent, string name, string sprite)
	{
		GameObject Go = NGUITools.AddChild(parent);
		Go.name = name;
		UISprite _Sp = Go.AddComponent<UISprite>();
		_Sp.atlas = _Atlas;
		// If the atlas has no such sprite, the sprite keeps its default size and name, and a
		// warning is logged.
		if(_Atlas.GetSprite(sprite)!= null)
		{
			_Sp.spriteName = sprite;
			_Sp.width = Go.GetComponent<UISprite>().GetAtlasSprite().width;
			_Sp.height = Go.GetComponent<UISprite>().GetAtlasSprite().height;
		}
		else
		{
			Debug.LogWarning("MAD UI WARNING: Sprite with name " + name + " isn't found");
		}	
		_Sp.depth = parent.GetComponent<UIWidget>().depth + 1;
		UIAnchor _An = Go.AddComponent<UIAnchor>();
		_An.runOnlyOnce = false;
		_An.container = parent;
		return Go;
	}
	public GameObject CreateSprite(GameObject parent, string name, string sprite, int width, int height)
	{
		GameObject Go = NGUITools.AddChild(parent);
		Go.name = name;
		UISprite _Sp = Go.AddComponent<UISprite>();
		_Sp.atlas = _Atlas;
		if(_Atlas.GetSprite(sprite)!= null)
		{
			_Sp.spriteName = sprite;
			_Sp.width = width;
			_Sp.height = height;
		}
		else
		{
			Debug.LogWarning("MAD UI WARNING: Sprite with name " + name + " isn't found");
		}	
		_Sp.depth = parent.GetComponent<UIWidget>().depth + 1;
		UIAnchor _An = Go.AddComponent<UIAnchor>();
		_An.runOnlyOnce = false;
		_An.container = parent;
		
		return Go;
	}
	public GameObject CreateSprite(GameObject parent, string name, string sprite, bool isBasedOnWidth, bool isBasedOnHeight, int size)
	{
		GameObject Go = NGUITools.AddChild(parent);
		Go.name = name;
		UISprite _Sp = Go.AddComponent<UISprite>();
		_Sp.atlas = _Atlas;
		if(_Atlas.GetSprite(sprite)!= null)
		{
			_Sp.spriteName = sprite;
			_Sp.width = Go.GetComponent<UISprite>().GetAtlasSprite().width;
			_Sp.height = Go.GetComponent<UISprite>().GetAtlasSprite().height;
		}
		else
		{
			Debug.LogWarning("MAD UI WARNING: Sprite with name " + name + " isn't found");
		}	
		_Sp.depth = parent.GetComponent<UIWidget>().depth + 1;
		// Exactly one flag is expected; if both are set the height branch runs last and wins, and
		// if neither is set the atlas size is kept.
		if ((isBasedOnHeight && isBasedOnWidth)||(!isBasedOnHeight && !isBasedOnWidth))
		{
			Debug.LogWarning("MAD UI WARNING: Check creation params of " + name);
		}
		if (isBasedOnWidth)
		{
			// NGUI derives the other side from the aspect ratio, so a 600 by 200 sprite with size
			// 300 becomes 300 by 100.
			_Sp.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			_Sp.width = size;
		}
		if (isBasedOnHeight)
		{
			_Sp.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			_Sp.height = size;
		}
		UIAnchor _An = Go.AddComponent<UIAnchor>();
		_An.runOnlyOnce = false;
		_An.container = parent;
		return Go;
	}
	public GameObject CreateSlider(GameObject parent, string name, string backSprite, string thumbSprite, string foregroundSprite, bool isBasedOnWidth, bool isBasedOnHeight, int size, UIProgressBar.FillDirection direction, float startingValue)
	{
		GameObject Go = CreateSprite(parent, name, backSprite, isBasedOnWidth, isBasedOnHeight, size);
		
		// The thumb is scaled to the background's height so it fits the track.
		GameObject Thumb = CreateSprite(Go, "Thumb", thumbSprite, false, true, Go.GetComponent<UISprite>().height);
		GameObject Foreground;
		// An empty foregroundSprite gives an invisible widget of the same size as the fill area.
		if(foregroundSprite != string.Empty)
		{
			Foreground = CreateSprite(Go, "Foreground", foregroundSprite, Go.GetComponent<UISprite>().width, Go.GetComponent<UISprite>().height);
		}
		else
		{
			Foreground = CreateWidget(Go, "Foreground", Go.GetComponent<UISprite>().width, Go.GetComponent<UISprite>().height);
		}
		UISlider _Slider = Go.AddComponent<UISlider>();
		// Disabling the thumb's anchor stops it from pulling the thumb back while the slider moves
		// it.
		Thumb.GetComponent<UIAnchor>().enabled = false;
		_Slider.foregroundWidget = Foreground.GetComponent<UIWidget>();
		_Slider.thumb = Thumb.transform;
		_Slider.fillDirection = direction;
		_Slider.value = startingValue;
		EventDelegate.Add (_Slider.onChange, new EventDelegate.Callback (delegate {
			Debug.Log(name + "'s value was changed to " + _Slider.value);
		}));
		// Only the thumb gets a collider, so the slider is dragged by its thumb.
		AddBoxCollider(Thumb);
		return Go;
	}
	public void AddPopupList(GameObject _Obj, string[] Options)
	{
		UIPopupList PopUp = _Obj.AddComponent<UIPopupList>();
		PopUp.atlas = _Atlas;
		PopUp.trueTypeFont = _Font;
		for (int i = 0; i < Options.Length; i++) 
		{
			// Options are appended to any existing items, and duplicates are kept.
			PopUp.items.Add(Options[i]);
		}
	}
	public void SetAnchors(GameObject _Obj, float pixelX, float pixelY, float relativeX, float relativeY)
	{
		// Needs a UIAnchor, which every CreateSprite and CreateWidget overload adds.
		UIAnchor _An = _Obj.GetComponent<UIAnchor>();
		_An.pixelOffset.x = pixelX;
		_An.pixelOffset.y = pixelY;
		_An.relativeOffset.x = relativeX;
		_An.relativeOffset.y = relativeY;
	}

}
public class tutor:MonoBehaviour
{
	UISprite ShadowTutor;
	public int num;

	void Start()
	{
		ShadowTutor = GetComponent<UISprite> ();
		// A missing key reads as 0, so a tutorial shows until ClickExitTutor stores 1 for its num.
		if (PlayerPrefs.GetInt ("Tutor" + num) == 0) {
			ShadowTutor.alpha = 1;
		} else {
			ShadowTutor.alpha = 0;
		}
	}
	public void ClickExitTutor()
	{
		ShadowTutor.alpha = 0;
		PlayerPrefs.SetInt ("Tutor" + num, 1);
	}
	void OnApplicationQuit()
	{
		// Only Tutor1, Tutor2 and StartEvent are reset on quit, so those tutorials show again on
		// the next run.
		PlayerPrefs.SetInt ("Tutor1", 0);
		PlayerPrefs.SetInt ("Tutor2", 0);
		PlayerPrefs.SetInt ("StartEvent", 0);
	}
}
