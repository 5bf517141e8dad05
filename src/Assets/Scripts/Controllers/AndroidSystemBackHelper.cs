/*
 * Each frame, an Escape press dispatches the event manager's Android back event, except while the
 * item unlock manager exists and is showing its prompt cycle.
 */
using UnityEngine;

public class AndroidSystemBackHelper : MonoBehaviour
{
	public UIPanelManager UIMenuPanelManagerRef;

	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			//check if the cycle que is showing
			bool canDispatch = true;

			if(itemUnlocksManager.instance != null)
			{
				if(itemUnlocksManager.instance.showingPromptCycle == true)
				{
					canDispatch = false;
				}
			}

			if(canDispatch)
			{
				EventManager.instance.DispatchOnAndroidSystemBack();
			}
		}
	}
}
