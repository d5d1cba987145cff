using System;
using System.Collections.Generic;
using UnityEngine;

// A row of TabComponent buttons: one is selected at a time and its index goes to the owner.
public class TabManager : MonoBehaviour
{
	public TabComponent[] tabs;

	private Action<int> _onClick;
	private TabComponent _selected;

	public TabComponent selected
	{
		get { return _selected; }
	}

	public void Init(Action<int> onClick, bool selectFirst = false)
	{
		_onClick = onClick;
		tabs = GetComponentsInChildren<TabComponent>(true);
		for (int i = 0; i < tabs.Length; i++)
			tabs[i].index = i;
		// The first tab shows as selected; the owner is told of the user's picks only (Popup_ChooseUser starts with none).
		if (selectFirst)
			OnClick(0, false);
	}

	// notify is false when the owner moves the selection itself.
	public void OnClick(int idx, bool notify)
	{
		_selected = idx >= 0 && idx < tabs.Length ? tabs[idx] : null;
		for (int i = 0; i < tabs.Length; i++)
			tabs[i].SetSelected(i == idx);
		if (notify && _onClick != null)
			_onClick(idx);
	}

	// One button per entry, made from the first; the first entry ends up selected.
	public void AddButtons(List<TabComponentData> dataList)
	{
		List<TabComponent> list = new List<TabComponent>();
		for (int i = 0; i < dataList.Count; i++)
		{
			TabComponent tab;
			if (i < tabs.Length)
				tab = tabs[i];
			else if (tabs.Length > 0)
				tab = Instantiate(tabs[0], tabs[0].transform.parent);
			else
				tab = NGUITools.AddChild<TabComponent>(gameObject);
			tab.gameObject.SetActive(true);
			tab.index = i;
			tab.SetResource(dataList[i].resource);
			if (tab.targetText != null)
				tab.targetText.text = dataList[i].buttonText;
			list.Add(tab);
		}
		for (int i = dataList.Count; i < tabs.Length; i++)
			tabs[i].gameObject.SetActive(false);
		tabs = list.ToArray();
		OnClick(0, false);
	}
}
