// Stand-in for NGUI: the widgets, buttons, event delegates, grid, scroll view and alpha tween that the game's UI uses.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget { }

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 1920;
	public int manualHeight = 1080;
}

// A disabled button gets no click: the host's tap skips it, as NGUI turns its collider off.
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled = true;

	void OnClick() { EventDelegate.Execute(onClick); }
}

public class EventDelegate
{
	public delegate void Callback();

	Callback _callback;

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate { _callback = callback });
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
			d._callback();
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Engine.Copy(prefab, parent.transform);
		go.transform.localPosition = new Vector3(0f, 0f, 0f);
		Engine.Spawn(go);
		return go;
	}

	// Detaches at once, so the parent's childCount drops before the end-of-frame destroy.
	public static void Destroy(Object obj)
	{
		((GameObject)obj).transform.parent = null;
		Object.Destroy(obj);
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	public void Reposition()
	{
		int row = 0;
		foreach (Transform child in transform._children)
			if (child.gameObject.activeSelf)
				child.localPosition = new Vector3(0f, -cellHeight * row++, 0f);
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { transform.localPosition = new Vector3(0f, 0f, 0f); }
}

// Fades the widget or panel on its object from `from` to `to`; PlayReverse fades back.
public class TweenAlpha : MonoBehaviour
{
	public float from, to = 1f, duration = 1f, delay;
	float _factor, _direction, _wait;

	public void PlayForward() { Play(1f); }

	public void PlayReverse() { Play(-1f); }

	void Play(float direction)
	{
		_direction = direction;
		_wait = delay;
	}

	void Update()
	{
		if (_direction == 0f)
			return;
		if ((_wait -= Time.deltaTime) > 0f)
			return;
		_factor = Mathf.Clamp01(_factor + _direction * Time.deltaTime / duration);
		float alpha = from + (to - from) * _factor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.alpha = alpha;
		else
			GetComponent<UIPanel>().alpha = alpha;
		if (_factor == 0f || _factor == 1f)
			_direction = 0f;
	}
}
