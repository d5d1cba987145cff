/*
 * Extension methods on UILabel that forward typewriter-style text calls to a UITypeText component
 * on the label's GameObject, attaching one first if it is missing.
 */
using UnityEngine;

public static class UITypeTextUtility
{
	public static void TypeText(this UILabel label, string text, float speed = 0.05f, UITypeText.OnComplete onComplete = null)
	{
		var component = label.GetComponent<UITypeText>(); 
		if (component == null)
		{
			component = label.gameObject.AddComponent<UITypeText>();
		}
		component.SetText(text, speed);
		component.SetOnComplete(onComplete);
	}

	public static bool IsSkippable(this UILabel label)
	{
		// Even this query attaches a UITypeText when none exists, so calling it on a plain label
		// leaves a component behind.
		var component = label.GetComponent<UITypeText>();
		if (component == null)
		{
			component = label.gameObject.AddComponent<UITypeText>();
		}

		return component.IsSkippable();
	}

	public static void SkipTypeText(this UILabel label)
	{
		var component = label.GetComponent<UITypeText>();
		if (component == null)
		{
			component = label.gameObject.AddComponent<UITypeText>();
		}

		component.SkipTypeText();
	}
}
