/*
 * On start, logs the title screen to analytics when an instance exists, then loads the StageSelect
 * scene when the UI event chosen by trigger arrives.
 */
using UnityEngine;


public class StartBtnClickListener : MonoBehaviour {

	public enum Trigger : int {
		OnClick = 0,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	};

	public Trigger trigger;

	void Start() {
		if(GoogleAnalytics.instance){
			GoogleAnalytics.instance.LogScreen("TitleScreen");
		}
	}

	void OnHover (bool isOver)
	{
		// A disabled component ignores the event.
		if (enabled)
		{
			if (isOver && (trigger == Trigger.OnMouseOver))   StartStage();
			if (!isOver && (trigger == Trigger.OnMouseOut))   StartStage();
		}
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (isPressed && (trigger == Trigger.OnPress))   StartStage();
			if (!isPressed && (trigger == Trigger.OnRelease)) StartStage();
		}
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) StartStage();
	}

	private void StartStage()
	{
		// Every trigger ends in this same scene load.
		Application.LoadLevel("StageSelect");
	}

}
