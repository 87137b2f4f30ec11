// Stand-in for the NGUI interface kit: the widgets and tweens the scripts use, as data (nothing is
// drawn), and UIButtonMessage, which passes a click on to its target.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public float fillAmount = 1f;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 640;
}

// Advances from 0 to 1 over its duration while enabled (or back when played in reverse).
public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float factor;
	bool forward = true;

	void Update()
	{
		factor = Mathf.Clamp01(factor + (forward ? 1f : -1f) * Time.deltaTime / duration);
	}

	public void Reset()
	{
		factor = forward ? 0f : 1f;
	}

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 0f, to = 1f;
	public float value { get { return Mathf.Lerp(from, to, factor); } }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return Vector3.Lerp(from, to, factor); } }
}

// A click sends functionName to target, or to its own object when target is empty.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		(target ? target : gameObject).SendMessage(functionName);
	}
}
