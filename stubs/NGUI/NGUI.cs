// Working replacement for the NGUI library (2.x API, the members the scripts call): widgets that keep
// their text, sprite and fill for the "screen", buttons and their messages, checkboxes (in radio
// groups too) that message their receiver, grids that lay out their children, sliders, the UI root, atlases, tweeners and NGUITools.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, IgnoreDisabledState = 2 }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = string.Empty;
	public string text { get { return mText; } set { mText = value ?? string.Empty; } }
	internal override string ScreenText() { return enabled ? mText : null; }
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1f;
	internal override string ScreenText()
	{
		if (!enabled || string.IsNullOrEmpty(spriteName)) return null;
		return "[" + spriteName + "]" + (fillAmount < 1f ? " " + Mathf.RoundToInt(fillAmount * 100) + "%" : string.Empty);
	}
}

public class UIFilledSprite : UISprite { }

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIButton : MonoBehaviour
{
	[SerializeField] bool mEnabled = true;
	public bool isEnabled
	{
		get { return mEnabled; }
		// Only the flag and the collider change here, while NGUI's button also switches itself to
		// its disabled or normal colour.
		set { mEnabled = value; Collider c = collider; if (c != null) c.enabled = value; }
	}
}

// A tap on the button sends functionName to the target, or to this object when no target is set.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName = string.Empty;

	void OnClick()
	{
		GameObject receiver = target != null ? target : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}

// Before Start a change is kept silently; Start then sends the starting state, as NGUI does. Boxes
// that share a radioButtonRoot form a group: checking one unchecks the others, and a tap on the
// checked one leaves it checked.
public class UICheckbox : MonoBehaviour
{
	public static UICheckbox current;
	public Transform radioButtonRoot;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool startsChecked;
	bool mChecked, mStarted;

	public bool isChecked { get { return mChecked; } set { Set(value); } }

	void Start()
	{
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void Set(bool state)
	{
		if (!mStarted) { mChecked = startsChecked = state; return; }
		if (mChecked == state) return;
		if (state && radioButtonRoot != null)
			foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (other != this && other.radioButtonRoot == radioButtonRoot) other.isChecked = false;
		mChecked = state;
		current = this;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		current = null;
	}

	void OnClick() { if (radioButtonRoot == null || !mChecked) isChecked = !isChecked; }
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;
	public bool repositionNow;

	public void Reposition()
	{
		repositionNow = false;
		int x = 0, y = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			// With maxPerLine 0 the children stack down one column, while NGUI's grid follows its
			// arrangement setting and, when arranged horizontally, puts them all in one row.
			if (maxPerLine > 0 && ++x >= maxPerLine) { x = 0; ++y; }
			else if (maxPerLine <= 0) ++y;
		}
	}

	void LateUpdate() { if (repositionNow) Reposition(); }
}

public abstract class UITweener : MonoBehaviour
{
	public delegate void OnFinished(UITweener tween);
	public OnFinished onFinished;
	public int tweenGroup;
	public float duration = 1f, delay;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float mFactor, mAmountPerDelta = 1f, mStartTime = -1f;

	public AnimationOrTween.Direction direction
	{
		get { return mAmountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(mAmountPerDelta) * (forward ? 1f : -1f);
		mStartTime = Time.time + delay;
		enabled = true;
	}
	public void Toggle() { Play(mAmountPerDelta < 0f); }
	public void Reset()
	{
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	void Update()
	{
		if (mStartTime < 0f) mStartTime = Time.time + delay;
		if (Time.time < mStartTime) return;
		// The factor moves linearly and the tween stops at either end, while NGUI's tweener also
		// passes it through its animation curve and method and can loop or ping-pong.
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mAmountPerDelta;
		bool finished = mFactor >= 1f || mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, finished);
		if (!finished) return;
		enabled = false;
		if (onFinished != null) onFinished(this);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	void Sample(float factor, bool isFinished) { OnUpdate(factor, isFinished); }
	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = from + (to - from) * factor; }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
}
