using UnityEngine;

public class Alert : MonoBehaviour
{
	public enum TextFormatTypes
	{
		standard,
		pink
	}

	public enum completionTasks
	{
		none,
		unPauseGame,
		pauseGame
	}

	public SpriteText FrontTxtRef;
	public SpriteText DropTxtRef;

	protected string strMsg = string.Empty;
	protected Vector3 startPos = Vector3.zero;
	protected float animateDelay = 0.5f;
	protected completionTasks completeTask = completionTasks.none;
	protected EventManager eventManagerRef;

	float showDuration = 2.0f;

	public void init(string msg)
	{
		strMsg = msg;
	}

	public void setEventManagerRef(EventManager eventManager)
	{
		eventManagerRef = eventManager;
	}

	// val: height on screen, 0 bottom .. 1 top
	public void setYPos(float val)
	{
		Camera cam = GameObject.FindWithTag("EzGUICamera").GetComponent<Camera>();
		Vector3 worldPos = cam.ViewportToWorldPoint(new Vector3(0.5f, val, transform.position.z - cam.transform.position.z));
		startPos = new Vector3(startPos.x, worldPos.y, startPos.z);
	}

	public void setDelay(float val)
	{
		animateDelay = val;
	}

	public void modifyScale(float val)
	{
		FrontTxtRef.transform.localScale = Vector3.one * val;
		DropTxtRef.transform.localScale = Vector3.one * val;
	}

	public void modifyFontSize(float val)
	{
		FrontTxtRef.SetCharacterSize(FrontTxtRef.characterSize * val);
		DropTxtRef.SetCharacterSize(DropTxtRef.characterSize * val);
	}

	public void setColors(TextFormatTypes format)
	{
		switch (format)
		{
			case TextFormatTypes.standard:
				setColors(Color.white, new Color(0.15f, 0.08f, 0f));
				break;
			case TextFormatTypes.pink:
				setColors(new Color(0.8078431f, 0.31764707f, 1f), new Color(0.20784314f, 0f, 0.2901961f));
				break;
		}
	}

	public virtual void setColors(Color frontColor, Color dropColor)
	{
		FrontTxtRef.SetColor(frontColor);
		DropTxtRef.SetColor(dropColor);
	}

	public void setCompletionTask(completionTasks task)
	{
		completeTask = task;
	}

	protected virtual void Start()
	{
		FrontTxtRef.Text = strMsg;
		DropTxtRef.Text = strMsg;
		transform.position = new Vector3(transform.position.x, startPos.y, transform.position.z);
		DropTxtRef.transform.position = new Vector3(DropTxtRef.transform.position.x + 1, startPos.y - 1, DropTxtRef.transform.position.z);
		FrontTxtRef.transform.position = new Vector3(FrontTxtRef.transform.position.x, startPos.y, FrontTxtRef.transform.position.z);

		transform.localScale = Vector3.zero;
		AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, EZAnimation.elasticOut, .6f, animateDelay);
		FadeTextAlpha.Do(DropTxtRef, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, .4f, animateDelay + showDuration, null, null);
		FadeTextAlpha.Do(FrontTxtRef, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, .4f, animateDelay + showDuration, null, completeAnimation);
	}

	protected virtual void completeAnimation(EZAnimation anim)
	{
		Destroy(gameObject);
	}
}
