// Replacement for the UI kit (NGUI): widgets, sprites from atlases, labels, textures, panels, buttons,
// sliders, popup lists, scroll views, anchors and tweens, with only what the app's scripts use.
// Nothing is drawn: these hold the state that the kit would draw.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = (int)absolute;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    int mWidth = 100, mHeight = 100;
    float aspectRatio = 1;
    public int depth;
    public Color color = Color.white;
    public AspectRatioSource keepAspectRatio;
    public bool autoResizeBoxCollider;

    // While free, the sides are free and their ratio is kept; based on one side, that side sets the other.
    public int width
    {
        get { return mWidth; }
        set { mWidth = value; Resized(AspectRatioSource.BasedOnWidth); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; Resized(AspectRatioSource.BasedOnHeight); }
    }

    void Resized(AspectRatioSource side)
    {
        if (keepAspectRatio == AspectRatioSource.Free) aspectRatio = (float)mWidth / mHeight;
        else if (keepAspectRatio != side) return;
        else if (side == AspectRatioSource.BasedOnWidth) mHeight = (int)Math.Round(mWidth / aspectRatio);
        else mWidth = (int)Math.Round(mHeight * aspectRatio);
    }

    public float alpha { get { return color.a; } set { color.a = value; } }

    // Left, bottom, right and top follow the edges of go, offset by those pixels.
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = go.transform;
        leftAnchor.Set(0, left);
        bottomAnchor.Set(0, bottom);
        rightAnchor.Set(1, right);
        topAnchor.Set(1, top);
    }
}

public class UISpriteData
{
    public string name;
    public int width, height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    public UISpriteData GetAtlasSprite() { return atlas == null ? null : atlas.GetSprite(spriteName); }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = string.Empty;
    public Font trueTypeFont;
    public Overflow overflowMethod;
    public int fontSize = 16;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// A plain field with no clamping here; NGUI's UIPanel.alpha clamps the value it is given into
    /// 0..1.
    /// </summary>
    public float alpha = 1;
    public float width;
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

public class UIAnchor : MonoBehaviour
{
    public GameObject container;
    public bool runOnlyOnce = true;
    public Vector2 pixelOffset;
    public Vector2 relativeOffset;
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback callback) { this.callback = callback; }

    /// <summary>
    /// Adds the callback even when the list already holds it; NGUI's EventDelegate.Add skips a
    /// callback that is already in the list.
    /// </summary>
    public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

    /// <summary>
    /// True for any non-empty list; NGUI's IsValid also requires at least one entry that is itself
    /// valid.
    /// </summary>
    public static bool IsValid(List<EventDelegate> list) { return list != null && list.Count > 0; }

    // Delegates added while the list runs run too.
    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++) list[i].callback();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color defaultColor = Color.white;

    // The widget's colour as the button wakes is the one it goes back to.
    void Awake()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) defaultColor = widget.color;
    }

    /// <summary>
    /// Runs the callbacks on every click; NGUI's UIButton runs them only while the button is
    /// enabled and sets UIButton.current during the call.
    /// </summary>
    void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    float current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UIWidget foregroundWidget;
    public Transform thumb;
    public FillDirection fillDirection;

    // Kept in 0..1; a change is told to onChange.
    public float value
    {
        get { return current; }
        set
        {
            float next = Mathf.Clamp(value, 0, 1);
            if (next == current) return;
            current = next;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    /// <summary>
    /// A plain field: setting it runs no change callbacks, unlike NGUI's UIPopupList.value.
    /// </summary>
    public string value;
    public UIAtlas atlas;
    public Font trueTypeFont;
}

public class UIScrollablePopupList : UIPopupList { }

public class UIScrollView : MonoBehaviour
{
    Vector3 start;

    void Awake() { start = transform.localPosition; }

    /// <summary>Puts the content back where it started.</summary>
    public void ResetPosition() { transform.localPosition = start; }
}

/// <summary>Moves its value from `from` to `to` over duration while enabled, and stops there.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    float factor;
    bool reverse;

    public void Play() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        reverse = !forward;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = reverse ? 1 : 0;
        Sample(factor);
    }

    void Update()
    {
        factor = Mathf.Clamp(factor + (reverse ? -Time.deltaTime : Time.deltaTime) / duration, 0, 1);
        Sample(factor);
        if (factor == (reverse ? 0 : 1)) enabled = false;
    }

    protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = from * (1 - f) + to * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = from * (1 - f) + to * f; }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;

    protected override void Sample(float f)
    {
        float alpha = from * (1 - f) + to * f;
        if (GetComponent<UIWidget>() != null) GetComponent<UIWidget>().alpha = alpha;
        if (GetComponent<UIPanel>() != null) GetComponent<UIPanel>().alpha = alpha;
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        // Only parents the new object, keeping its world position; NGUI's AddChild also gives it
        // the parent's layer and resets its local position, rotation and scale.
        var child = new GameObject();
        child.transform.parent = parent.transform;
        return child;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = UnityEngine.Object.Instantiate(prefab);
        child.name = prefab.name;
        // The parent's layer is not copied here, unlike NGUI's AddChild.
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        return child;
    }
}
