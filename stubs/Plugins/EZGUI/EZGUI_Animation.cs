// Stand-in for the EZGUI plug-in (Above and Beyond Software), written for this project: its
// animations (EZAnimation, EZAnimator, AnimatePosition, AnimateRotation, AnimateScale,
// FadeSprite, FadeSpriteAlpha, FadeText, FadeTextAlpha, FadeAudio, PunchScale, PunchRotation,
// Shake, ShakeRotation). Not EZGUI's code.
//
// An animation does not move through its in-between values: when its delay has passed (real,
// unscaled time: Time.realtimeSinceStartup) it begins (From/FromTo set their start value, the
// start delegate is called); when its duration has passed too it sets its end value and calls
// its completion delegate. A negative duration loops: it never ends by itself. Punch and Shake
// end where they began. The hidden EZAnimator object (made on demand, kept across scene loads)
// checks the time in its Update. EZAnimator.instance.Stop(subject) stops the subject's
// animations where they are; End(subject) finishes them now.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE
	{
		By,
		To,
		FromTo,
		From,
		PingPong
	}

	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	protected ANIM_MODE m_mode;
	protected Interpolator interpolator;
	protected float duration;
	protected float delay;
	protected CompletionDelegate startDelegate;
	protected CompletionDelegate completedDelegate;

	float beginAt;
	bool begun;
	bool running;

	public ANIM_MODE Mode { get { return m_mode; } }
	public float Duration { get { return duration; } }
	public float Delay { get { return delay; } }

	public bool Running
	{
		get { return running; }
	}

	public bool Looping
	{
		get { return duration < 0f; }
	}

	public abstract object GetSubject();

	// Capture the subject's current value and, for From/FromTo, set the start value.
	protected abstract void OnBegin();

	// Set the end value.
	protected abstract void OnEnd();

	protected void Setup(ANIM_MODE mode, Interpolator interp, float dur, float del, CompletionDelegate startDel, CompletionDelegate del2)
	{
		m_mode = mode;
		interpolator = interp != null ? interp : new Interpolator(linear);
		duration = dur;
		delay = del > 0f ? del : 0f;
		startDelegate = startDel;
		completedDelegate = del2;
		beginAt = Time.realtimeSinceStartup + delay;
		running = true;
		begun = false;
		EZAnimator.instance.Add(this);
		if (delay <= 0f)
			Begin();
	}

	float EndTime
	{
		get { return beginAt + (duration > 0f ? duration : 0f); }
	}

	void Begin()
	{
		if (begun || !running)
			return;
		begun = true;
		if (SubjectGone())
		{
			Stop();
			return;
		}
		OnBegin();
		if (startDelegate != null)
			startDelegate(this);
	}

	// Stops the animation where it is, without its completion delegate.
	public void Stop()
	{
		running = false;
		EZAnimator.Remove(this);
	}

	// Finishes the animation now: end value, then its completion delegate.
	public void End()
	{
		if (!running)
			return;
		Begin();
		if (!running)
			return;
		running = false;
		EZAnimator.Remove(this);
		if (SubjectGone())
			return;
		OnEnd();
		if (completedDelegate != null)
			completedDelegate(this);
	}

	// Moves the animation on by timeDelta seconds; returns whether it is still running.
	public bool Step(float timeDelta)
	{
		if (!running)
			return false;
		beginAt -= timeDelta;
		Tick(Time.realtimeSinceStartup);
		return running;
	}

	internal void Tick(float now)
	{
		if (!running)
			return;
		if (SubjectGone())
		{
			Stop();
			return;
		}
		if (!begun && now >= beginAt)
			Begin();
		if (running && begun && duration >= 0f && now >= EndTime)
			End();
	}

	internal float DueTime
	{
		get { return !begun ? beginAt : (duration >= 0f ? EndTime : float.MaxValue); }
	}

	internal bool SubjectGone()
	{
		object s = GetSubject();
		if (s == null)
			return true;
		UnityEngine.Object o = s as UnityEngine.Object;
		if (!ReferenceEquals(o, null))
		{
			if (o == null)
				return true;
			Component c = o as Component;
			if (!ReferenceEquals(c, null) && c.gameObject == null)
				return true;
		}
		return false;
	}

	// Value helpers for the subclasses: the end value for the mode.
	protected static Vector3 EndOf(ANIM_MODE mode, Vector3 original, Vector3 start, Vector3 dest)
	{
		switch (mode)
		{
			case ANIM_MODE.By: return start + dest;
			case ANIM_MODE.From: return original;
			case ANIM_MODE.PingPong: return start;
			default: return dest;
		}
	}

	protected static Color EndOf(ANIM_MODE mode, Color original, Color start, Color dest)
	{
		switch (mode)
		{
			case ANIM_MODE.By: return start + dest;
			case ANIM_MODE.From: return original;
			case ANIM_MODE.PingPong: return start;
			default: return dest;
		}
	}

	protected static float EndOf(ANIM_MODE mode, float original, float start, float dest)
	{
		switch (mode)
		{
			case ANIM_MODE.By: return start + dest;
			case ANIM_MODE.From: return original;
			case ANIM_MODE.PingPong: return start;
			default: return dest;
		}
	}

	// ---- Easing functions (time, start, delta, duration) ----

	public static float linear(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		return c * t / d + b;
	}

	public static float cubicIn(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		t /= d;
		return c * t * t * t + b;
	}

	public static float cubicOut(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		t = t / d - 1f;
		return c * (t * t * t + 1f) + b;
	}

	public static float cubicOutIn(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		if (t < d / 2f) return cubicOut(t * 2f, b, c / 2f, d);
		return cubicIn(t * 2f - d, b + c / 2f, c / 2f, d);
	}

	public static float sinusIn(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		return -c * Mathf.Cos(t / d * (Mathf.PI / 2f)) + c + b;
	}

	public static float sinusOut(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		return c * Mathf.Sin(t / d * (Mathf.PI / 2f)) + b;
	}

	public static float sinusInOut(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		return -c / 2f * (Mathf.Cos(Mathf.PI * t / d) - 1f) + b;
	}

	public static float bounceOut(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		t /= d;
		if (t < 1f / 2.75f) return c * (7.5625f * t * t) + b;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return c * (7.5625f * t * t + 0.75f) + b; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return c * (7.5625f * t * t + 0.9375f) + b; }
		t -= 2.625f / 2.75f;
		return c * (7.5625f * t * t + 0.984375f) + b;
	}

	public static float elasticOut(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		if (t <= 0f) return b;
		t /= d;
		if (t >= 1f) return b + c;
		float p = d * 0.3f;
		float s = p / 4f;
		return c * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * d - s) * (2f * Mathf.PI) / p) + c + b;
	}

	// Overshoots and settles, like a spring.
	public static float spring(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		float x = Mathf.Clamp01(t / d);
		x = (Mathf.Sin(x * Mathf.PI * (0.2f + 2.5f * x * x * x)) * Mathf.Pow(1f - x, 2.2f) + x) * (1f + (1.2f * (1f - x)));
		return b + c * x;
	}
}

// Runs the animations; a hidden object made on demand and kept across scene loads.
public class EZAnimator : MonoBehaviour
{
	static EZAnimator s_instance;
	List<EZAnimation> anims = new List<EZAnimation>();

	public static EZAnimator instance
	{
		get
		{
			if (s_instance == null || s_instance.gameObject == null)
			{
				GameObject go = new GameObject("EZAnimator");
				go.hideFlags = HideFlags.HideInHierarchy;
				s_instance = go.AddComponent<EZAnimator>();
				DontDestroyOnLoad(go);
			}
			return s_instance;
		}
	}

	internal void Add(EZAnimation anim)
	{
		if (!anims.Contains(anim))
			anims.Add(anim);
	}

	internal static void Remove(EZAnimation anim)
	{
		if (s_instance != null)
			s_instance.anims.Remove(anim);
	}

	public int Count
	{
		get { return anims.Count; }
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		List<EZAnimation> due = new List<EZAnimation>();
		foreach (EZAnimation a in anims.ToArray())
		{
			if (a.SubjectGone())
				a.Stop();
			else if (a.DueTime <= now)
				due.Add(a);
		}
		if (due.Count == 0)
			return;
		// Earliest first, creation order among equals, so the last value set is the latest one.
		List<EZAnimation> sorted = new List<EZAnimation>(due);
		sorted.Sort(delegate(EZAnimation x, EZAnimation y)
		{
			int c = x.DueTime.CompareTo(y.DueTime);
			return c != 0 ? c : due.IndexOf(x).CompareTo(due.IndexOf(y));
		});
		foreach (EZAnimation a in sorted)
			a.Tick(now);
	}

	List<EZAnimation> Of(object obj)
	{
		List<EZAnimation> l = new List<EZAnimation>();
		foreach (EZAnimation a in anims)
			if (ReferenceEquals(a.GetSubject(), obj))
				l.Add(a);
		return l;
	}

	// Stops the subject's animations where they are (no end value, no completion delegate).
	public void Stop(object obj)
	{
		if (obj == null)
			return;
		foreach (EZAnimation a in Of(obj))
			a.Stop();
	}

	// end: finish them instead (as End).
	public void Stop(object obj, bool end)
	{
		if (end)
			End(obj);
		else
			Stop(obj);
	}

	// Finishes the subject's animations now: end values, then completion delegates.
	public void End(object obj)
	{
		if (obj == null)
			return;
		foreach (EZAnimation a in Of(obj))
			a.End();
	}

}

// ---- Transform animations ----

public abstract class TransformAnimation : EZAnimation
{
	protected GameObject subject;
	protected Vector3 original, start, dest;
	protected bool hasStart;

	public override object GetSubject()
	{
		return subject;
	}

	protected abstract Vector3 Get();
	protected abstract void Set(Vector3 v);

	protected void Init(GameObject sub, ANIM_MODE mode, bool withStart, Vector3 begin, Vector3 end, Interpolator interp, float dur, float del, CompletionDelegate startDel, CompletionDelegate del2)
	{
		subject = sub;
		hasStart = withStart;
		start = begin;
		dest = end;
		Setup(mode, interp, dur, del, startDel, del2);
	}

	protected override void OnBegin()
	{
		original = Get();
		if (!hasStart)
			start = original;
		if (m_mode == ANIM_MODE.FromTo || m_mode == ANIM_MODE.From || (hasStart && m_mode != ANIM_MODE.To))
			Set(start);
	}

	protected override void OnEnd()
	{
		Set(EndOf(m_mode, original, start, dest));
	}
}

public class AnimatePosition : TransformAnimation
{
	protected override Vector3 Get() { return subject.transform.localPosition; }
	protected override void Set(Vector3 v) { subject.transform.localPosition = v; }

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition a = new AnimatePosition();
		a.Init(sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition a = new AnimatePosition();
		a.Init(sub, mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

public class AnimateScale : TransformAnimation
{
	protected override Vector3 Get() { return subject.transform.localScale; }
	protected override void Set(Vector3 v) { subject.transform.localScale = v; }

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale a = new AnimateScale();
		a.Init(sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale a = new AnimateScale();
		a.Init(sub, mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

// Rotation as Euler angles (local).
public class AnimateRotation : TransformAnimation
{
	protected override Vector3 Get() { return subject.transform.localEulerAngles; }
	protected override void Set(Vector3 v) { subject.transform.localEulerAngles = v; }

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateRotation a = new AnimateRotation();
		a.Init(sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateRotation a = new AnimateRotation();
		a.Init(sub, mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

// Punch and Shake leave the object as it was when they end.
public abstract class ReturningAnimation : EZAnimation
{
	protected GameObject subject;
	protected Vector3 magnitude;
	protected float oscillations;
	Vector3 original;

	public override object GetSubject()
	{
		return subject;
	}

	protected abstract Vector3 Get();
	protected abstract void Set(Vector3 v);

	protected void Init(GameObject sub, Vector3 mag, float osc, float dur, float del, CompletionDelegate startDel, CompletionDelegate del2)
	{
		subject = sub;
		magnitude = mag;
		oscillations = osc;
		Setup(ANIM_MODE.By, null, dur, del, startDel, del2);
	}

	protected override void OnBegin()
	{
		original = Get();
	}

	protected override void OnEnd()
	{
		Set(original);
	}
}

public class PunchScale : ReturningAnimation
{
	protected override Vector3 Get() { return subject.transform.localScale; }
	protected override void Set(Vector3 v) { subject.transform.localScale = v; }

	public static PunchScale Do(GameObject sub, Vector3 mag, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		PunchScale a = new PunchScale();
		a.Init(sub, mag, 1f, dur, delay, startDel, del);
		return a;
	}
}

public class PunchRotation : ReturningAnimation
{
	protected override Vector3 Get() { return subject.transform.localEulerAngles; }
	protected override void Set(Vector3 v) { subject.transform.localEulerAngles = v; }

	public static PunchRotation Do(GameObject sub, Vector3 mag, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		PunchRotation a = new PunchRotation();
		a.Init(sub, mag, 1f, dur, delay, startDel, del);
		return a;
	}
}

public class Shake : ReturningAnimation
{
	protected override Vector3 Get() { return subject.transform.localPosition; }
	protected override void Set(Vector3 v) { subject.transform.localPosition = v; }

	public static Shake Do(GameObject sub, Vector3 mag, float oscillations, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		Shake a = new Shake();
		a.Init(sub, mag, oscillations, dur, delay, startDel, del);
		return a;
	}
}

public class ShakeRotation : ReturningAnimation
{
	protected override Vector3 Get() { return subject.transform.localEulerAngles; }
	protected override void Set(Vector3 v) { subject.transform.localEulerAngles = v; }

	public static ShakeRotation Do(GameObject sub, Vector3 mag, float oscillations, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		ShakeRotation a = new ShakeRotation();
		a.Init(sub, mag, oscillations, dur, delay, startDel, del);
		return a;
	}
}

// ---- Colour animations ----

public abstract class ColorAnimation : EZAnimation
{
	protected Color original, start, dest;
	protected bool hasStart;
	protected bool alphaOnly;

	protected abstract Color Get();
	protected abstract void Set(Color c);

	protected void Init(bool alpha, ANIM_MODE mode, bool withStart, Color begin, Color end, Interpolator interp, float dur, float del, CompletionDelegate startDel, CompletionDelegate del2)
	{
		alphaOnly = alpha;
		hasStart = withStart;
		start = begin;
		dest = end;
		Setup(mode, interp, dur, del, startDel, del2);
	}

	void Apply(Color c)
	{
		if (alphaOnly)
		{
			Color cur = Get();
			cur.a = c.a;
			Set(cur);
		}
		else
			Set(c);
	}

	protected override void OnBegin()
	{
		original = Get();
		if (!hasStart)
			start = original;
		if (m_mode == ANIM_MODE.FromTo || m_mode == ANIM_MODE.From || (hasStart && m_mode != ANIM_MODE.To))
			Apply(start);
	}

	protected override void OnEnd()
	{
		Apply(EndOf(m_mode, original, start, dest));
	}
}

public class FadeSprite : ColorAnimation
{
	protected SpriteRoot subject;

	public override object GetSubject() { return subject; }
	protected override Color Get() { return subject.color; }
	protected override void Set(Color c) { subject.SetColor(c); }

	public static FadeSprite Do(SpriteRoot sub, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSprite a = new FadeSprite();
		a.subject = sub;
		a.Init(false, mode, false, Color.white, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static FadeSprite Do(SpriteRoot sub, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSprite a = new FadeSprite();
		a.subject = sub;
		a.Init(false, mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

public class FadeSpriteAlpha : ColorAnimation
{
	protected SpriteRoot subject;

	public override object GetSubject() { return subject; }
	protected override Color Get() { return subject.color; }
	protected override void Set(Color c) { subject.SetColor(c); }

	public static FadeSpriteAlpha Do(SpriteRoot sub, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSpriteAlpha a = new FadeSpriteAlpha();
		a.subject = sub;
		a.Init(true, mode, false, Color.white, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static FadeSpriteAlpha Do(SpriteRoot sub, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSpriteAlpha a = new FadeSpriteAlpha();
		a.subject = sub;
		a.Init(true, mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

public class FadeText : ColorAnimation
{
	protected SpriteText subject;

	public override object GetSubject() { return subject; }
	protected override Color Get() { return subject.color; }
	protected override void Set(Color c) { subject.SetColor(c); }

	public static FadeText Do(SpriteText sub, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeText a = new FadeText();
		a.subject = sub;
		a.Init(false, mode, false, Color.white, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static FadeText Do(SpriteText sub, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeText a = new FadeText();
		a.subject = sub;
		a.Init(false, mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

public class FadeTextAlpha : ColorAnimation
{
	protected SpriteText subject;

	public override object GetSubject() { return subject; }
	protected override Color Get() { return subject.color; }
	protected override void Set(Color c) { subject.SetColor(c); }

	public static FadeTextAlpha Do(SpriteText sub, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeTextAlpha a = new FadeTextAlpha();
		a.subject = sub;
		a.Init(true, mode, false, Color.white, dest, interp, dur, delay, startDel, del);
		return a;
	}

	public static FadeTextAlpha Do(SpriteText sub, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeTextAlpha a = new FadeTextAlpha();
		a.subject = sub;
		a.Init(true, mode, true, start, dest, interp, dur, delay, startDel, del);
		return a;
	}
}

// Fades an AudioSource's volume.
public class FadeAudio : EZAnimation
{
	protected AudioSource subject;
	float original, start, dest;
	bool hasStart;

	public override object GetSubject() { return subject; }

	protected override void OnBegin()
	{
		original = subject.volume;
		if (!hasStart)
			start = original;
		if (m_mode == ANIM_MODE.FromTo || m_mode == ANIM_MODE.From || (hasStart && m_mode != ANIM_MODE.To))
			subject.volume = start;
	}

	protected override void OnEnd()
	{
		subject.volume = EndOf(m_mode, original, start, dest);
	}

	public static FadeAudio Do(AudioSource sub, ANIM_MODE mode, float dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeAudio a = new FadeAudio();
		a.subject = sub;
		a.dest = dest;
		a.Setup(mode, interp, dur, delay, startDel, del);
		return a;
	}

	public static FadeAudio Do(AudioSource sub, ANIM_MODE mode, float start, float dest, Interpolator interp, float dur, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeAudio a = new FadeAudio();
		a.subject = sub;
		a.hasStart = true;
		a.start = start;
		a.dest = dest;
		a.Setup(mode, interp, dur, delay, startDel, del);
		return a;
	}
}
