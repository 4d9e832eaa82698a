// Stand-in for the NGUI UI kit: widgets keep what they would show, tweens move their values over
// game time, and the event listener passes OnDrag and OnPress on. Nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1);

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

/// <summary>Plays from the beginning to the end over duration, then disables itself.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	float elapsed;

	/// <summary>
	/// A duration of 0 takes effect only at the next Update, which then samples the end. NGUI's
	/// Begin instead samples the end and disables the tween at once.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = true;
		return tween;
	}

	public void ResetToBeginning()
	{
		elapsed = 0;
		Sample(0);
	}

	/// <summary>
	/// Only scaled game time counts and no finished callbacks are sent, unlike NGUI tweeners, which
	/// can ignore the time scale and notify listeners when done.
	/// </summary>
	void Update()
	{
		elapsed += Time.deltaTime;
		float factor = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
		Sample(factor);
		if (factor >= 1) enabled = false;
	}

	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = widget != null ? widget.alpha : 1;
		tween.to = alpha;
		return tween;
	}

	protected override void Sample(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = from + (to - from) * factor;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}

	protected override void Sample(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class UIScrollBar : MonoBehaviour
{
	float scrollValue;
	public float barSize = 1;

	/// <summary>0 to 1.</summary>
	public float value
	{
		get { return scrollValue; }
		set { scrollValue = Math.Clamp(value, 0, 1); }
	}
}

public class UIToggle : MonoBehaviour
{
	public bool isChecked;
}

/// <summary>Holds no laid-out content, so there is no position to reset.</summary>
public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

public class UIAnchor : MonoBehaviour { }

public class UIEventListener : MonoBehaviour
{
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VectorDelegate onDrag;
	public BoolDelegate onPress;

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}

	void OnDrag(Vector2 delta)
	{
		if (onDrag != null) onDrag(gameObject, delta);
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}
}

public static class Localization
{
	public static string language = "Chinese";
}
