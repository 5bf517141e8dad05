// Stand-in for the EZGUI plug-in (Above and Beyond Software), written for this project: the
// sprites and controls that the game's scripts call (SpriteRoot, SpriteBase, SpriteText,
// UIButton, UIStateToggleBtn, UIProgressBar, UIProgressArc, UISlider, SpriteManager, POINTER_INFO).
// Not EZGUI's code. Nothing is drawn: each control keeps what the code sets (text, colour,
// hidden, controlIsEnabled, state, value, size) and returns it.
//
// Input: the host delivers pointer events with
//   control.DeliverInput(ref POINTER_INFO ptr)  or  control.DeliverInput(POINTER_INFO.INPUT_EVENT evt).
// The control's input delegates (AddInputDelegate/SetInputDelegate) get every event while its
// GameObject is active; when the control is enabled and shown it also reacts as EZGUI would:
// a toggle button changes state on TAP, a list item becomes its list's selection, and at
// whenToInvoke (TAP by default) scriptWithMethodToInvoke.methodToInvoke is called.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A pointer (touch or mouse) event as EZGUI hands it to input delegates.
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		MOVE_OFF,
		RELEASE_OFF,
		DRAG
	}

	public INPUT_EVENT evt;
	public Vector3 devicePos;
	public Vector3 origPos;
	public Vector3 inputDelta;

	public POINTER_INFO(INPUT_EVENT evt)
	{
		this.evt = evt;
		devicePos = Vector3.zero;
		origPos = Vector3.zero;
		inputDelta = Vector3.zero;
	}
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

// Base of every sprite: colour, size, hidden state, draw layer, managed flag.
public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public float width = 1f;
	public float height = 1f;
	public bool hideAtStart;
	public bool managed;
	public int drawLayer;
	public Camera renderCamera;

	[SerializeField]
	protected bool m_hidden;
	protected bool m_deleted;
	protected SpriteManager m_manager;

	protected virtual void Start()
	{
		if (hideAtStart)
			Hide(true);
	}

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public virtual void SetColor(Color c)
	{
		color = c;
	}

	public virtual void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	public virtual void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetDrawLayer(int layer)
	{
		drawLayer = layer;
	}

	public void SetCamera(Camera c)
	{
		renderCamera = c;
	}

	public void SetCamera()
	{
	}

	public void UpdateCamera()
	{
	}

	// Copies the look of another sprite (colour and size).
	public virtual void Copy(SpriteRoot s)
	{
		if (s == null)
			return;
		color = s.color;
		width = s.width;
		height = s.height;
	}

	// Takes the sprite out of its SpriteManager; the GameObject stays (the code destroys it).
	public virtual void Delete()
	{
		m_deleted = true;
		if (m_manager != null)
			m_manager.RemoveSprite(this);
		m_manager = null;
	}

	internal void SetManager(SpriteManager sm)
	{
		m_manager = sm;
	}
}

public class SpriteBase : SpriteRoot
{
}

public class AutoSpriteBase : SpriteBase
{
}

// Base of the EZGUI controls: enabled flag, text, input delegates and the method to invoke.
public class AutoSpriteControlBase : AutoSpriteBase
{
	public SpriteText spriteText;
	public string text = "";
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;

	[SerializeField]
	protected bool m_controlIsEnabled = true;
	protected EZInputDelegate inputDelegate;

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public virtual string Text
	{
		get
		{
			if (spriteText != null)
				return spriteText.Text;
			return text;
		}
		set
		{
			text = value == null ? "" : value;
			if (spriteText != null)
				spriteText.Text = value;
		}
	}

	public override void Hide(bool tf)
	{
		base.Hide(tf);
		if (spriteText != null)
			spriteText.Hide(tf);
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate = (EZInputDelegate)Delegate.Combine(inputDelegate, del);
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate = (EZInputDelegate)Delegate.Remove(inputDelegate, del);
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	// Host entry point: delivers one pointer event to this control. Returns false (and does
	// nothing) when the control's GameObject is not active in the hierarchy.
	public bool DeliverInput(ref POINTER_INFO ptr)
	{
		if (this == null || !gameObject.activeInHierarchy)
			return false;
		if (m_controlIsEnabled && !m_hidden)
			OnControlInput(ref ptr);
		if (inputDelegate != null)
			inputDelegate(ref ptr);
		OnInputDelivered(ref ptr);
		if (m_controlIsEnabled && !m_hidden && ptr.evt == whenToInvoke)
			InvokeMethod(scriptWithMethodToInvoke, methodToInvoke);
		return true;
	}

	public bool DeliverInput(POINTER_INFO.INPUT_EVENT evt)
	{
		POINTER_INFO ptr = new POINTER_INFO(evt);
		return DeliverInput(ref ptr);
	}

	// What the control itself does with an event before its delegates see it.
	protected virtual void OnControlInput(ref POINTER_INFO ptr)
	{
	}

	// Called after the input delegates with every delivered event (list items pass it on to
	// their list's input delegates).
	protected virtual void OnInputDelivered(ref POINTER_INFO ptr)
	{
	}

	internal static void InvokeMethod(MonoBehaviour script, string method)
	{
		if (script == null || string.IsNullOrEmpty(method))
			return;
		for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			MethodInfo mi = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (mi != null)
			{
				try
				{
					mi.Invoke(script, null);
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return;
			}
		}
		Debug.Log("EZGUI: " + script.GetType().Name + " has no method " + method);
	}
}

public class UIButton : AutoSpriteControlBase
{
}

// A button with several states (two by default); a TAP moves it to the next state.
public class UIStateToggleBtn : AutoSpriteControlBase
{
	public int stateCount = 2;

	[SerializeField]
	protected int m_state;

	public virtual void SetState(int s)
	{
		m_state = s;
	}

	public void SetToggleState(int s)
	{
		m_state = s;
	}

	public void ToggleState()
	{
		int n = stateCount < 1 ? 1 : stateCount;
		m_state = (m_state + 1) % n;
	}

	protected override void OnControlInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			ToggleState();
	}
}

// A bar whose Value (0..1) is kept.
public class UIProgressBar : AutoSpriteControlBase
{
	[SerializeField]
	protected float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}

public class UIProgressArc : AutoSpriteControlBase
{
	[SerializeField]
	protected float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}

// A slider whose Value (0..1) is kept; the code sets it, nothing drags it.
public class UISlider : AutoSpriteControlBase
{
	[SerializeField]
	protected float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}

// Text: keeps Text, colour, hidden state and character size; widths are estimated from the
// character size (half of it per character).
public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	public float maxWidth;
	public bool hideAtStart;
	public Camera renderCamera;

	[SerializeField]
	protected bool m_hidden;

	protected virtual void Start()
	{
		if (hideAtStart)
			Hide(true);
	}

	public string Text
	{
		get { return text; }
		set { text = value == null ? "" : value; }
	}

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}

	float CharWidth
	{
		get { return (characterSize > 0.001f ? characterSize : 0.001f) * 0.5f; }
	}

	public float GetWidth(string s)
	{
		if (string.IsNullOrEmpty(s))
			return 0f;
		return s.Length * CharWidth;
	}

	public float TotalWidth
	{
		get
		{
			float w = 0f;
			foreach (string line in text.Split('\n'))
				w = Mathf.Max(w, GetWidth(line));
			return w;
		}
	}

	public float BaseHeight
	{
		get { return characterSize; }
	}

	public void SetCamera(Camera c)
	{
		renderCamera = c;
	}

	public void UpdateCamera()
	{
	}
}

// Keeps the sprites added to it; AddSprite marks them managed.
public class SpriteManager : MonoBehaviour
{
	List<SpriteRoot> sprites = new List<SpriteRoot>();

	public SpriteRoot AddSprite(GameObject go)
	{
		if (go == null)
			return null;
		return AddSprite(go.GetComponent<SpriteRoot>());
	}

	public SpriteRoot AddSprite(SpriteRoot sprite)
	{
		if (sprite == null)
			return null;
		if (!sprites.Contains(sprite))
			sprites.Add(sprite);
		sprite.managed = true;
		sprite.SetManager(this);
		return sprite;
	}

	public void RemoveSprite(SpriteRoot sprite)
	{
		sprites.Remove(sprite);
	}

}
