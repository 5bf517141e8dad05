/*
 * Draws two immediate-mode GUI buttons every frame; pressing either one replaces the text of its
 * assigned SpriteText with a fixed upper-cased sentence.
 */
using UnityEngine;

public class deleteme : MonoBehaviour
{

	public SpriteText theTextRef;
	public SpriteText theTextBRef;

	void Start ()
	{
	}

	void Update ()
	{
	}

	void OnGUI ()
	{
		if (GUI.Button(new Rect(10, 10, 100, 100), "CHANGE TXT A"))
		{
			theTextRef.Text = "my pet monkey stole all the security keys. cheeky monkey!".ToUpper();
		}

		if (GUI.Button(new Rect(10, 200, 100, 100), "CHANGE TXT B"))
		{
			theTextBRef.Text = "make sure the door is close else lookout".ToUpper();
		}
	}

}
