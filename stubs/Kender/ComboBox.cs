// Stand-in for Kender's uGUI ComboBox: keeps its items and selection and reports a change of selection.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Kender.uGUI
{
	public class ComboBoxItem
	{
		public string Caption;

		public ComboBoxItem(string caption) { Caption = caption; }
	}

	public class ComboBox : MonoBehaviour
	{
		public Action<int> OnSelectionChanged;
		public readonly List<ComboBoxItem> Items = new List<ComboBoxItem>();
		int selectedIndex = -1;

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				if (selectedIndex == value) return;
				selectedIndex = value;
				if (OnSelectionChanged != null) OnSelectionChanged(value);
			}
		}

		public void ClearItems() { Items.Clear(); selectedIndex = -1; }

		public void AddItems(params ComboBoxItem[] list) { Items.AddRange(list); }
	}
}
