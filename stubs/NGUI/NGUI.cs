// Stand-in for the NGUI toolkit's widgets that the scripts use. Nothing is drawn: labels keep their
// text, sliders their value, tweens move localPosition, the grid lays its children out in order.
using UnityEngine;

public class UIPanel : MonoBehaviour { }
public class UILabel : MonoBehaviour { public string text; }
public class UITexture : MonoBehaviour { public Texture mainTexture; }
public class UISprite : MonoBehaviour
{
	public float fillAmount = 1;
	public Color color = Color.white;
}

/// <summary>One value from 0 to 1; a change is sent to functionName on eventReceiver.</summary>
public class UISlider : MonoBehaviour
{
	[SerializeField] float current;
	public GameObject eventReceiver;
	public string functionName;
	public float value
	{
		get { return current; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == current) return;
			current = v;
			if (eventReceiver != null && functionName.Length > 0) eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		}
	}
	public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100;
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(0, -cellHeight * i++, 0);
	}
}

/// <summary>Nothing scrolls in this stand-in, so there is no offset to reset.</summary>
public class UIScrollView : MonoBehaviour { public void ResetPosition() { } }
public class UIDragScrollView : MonoBehaviour { public UIScrollView scrollView; }

/// <summary>The child in the centre: the first child until a swipe (the host) centres another.</summary>
public class UICenterOnChild : MonoBehaviour
{
	GameObject centered;
	public GameObject centeredObject
	{
		get { return centered != null ? centered : transform.childCount > 0 ? transform.GetChild(0).gameObject : null; }
		set { centered = value; }
	}
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1;
	float factor;
	int direction;
	public void PlayForward() { direction = 1; }
	public void PlayReverse() { direction = -1; }
	void Update()
	{
		if (direction == 0) return;
		factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
		transform.localPosition = from + (to - from) * factor;
		if (factor == 0 || factor == 1) direction = 0;
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}
}
