/*
 * Builds one language cell for each language usable in the current nation, highlights the clicked
 * one, and writes the choice to the global manager only on confirm. Show must run before
 * CellClicked, because it creates the cell list that CellClicked walks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Panel_LanguageSelect : MonoBehaviour {
	[SerializeField]
	private ScrollRect _scrollRect;
	[SerializeField]
	private FreeWidthGridLayout _scrollLayout;

	[SerializeField]
	private Cell_Language _languageCell;

	private List<Cell_Language> _cells;

	private Global.Language _selected;

	public void Show() {
		GameObject gameObject = this.gameObject; gameObject.SetActive(true);
		// The usable languages come from the global manager, keyed on the current nation.
		var usables = Global.GlobalManager.Get().GetUsableLanguage(Global.GlobalManager.Get().nation);
		_cells = new List<Cell_Language>();
		for(int i=0;i<usables.Count;i++) { var language = usables[i];
			var cell = _scrollLayout.AddFromPrefab<Cell_Language>(_languageCell.rectTransform);
			cell.Init(this, language);
			_cells.Add(cell);
		}

		// Preselects the first usable language, so one cell is highlighted and confirming without
		// a click still stores a value.
		CellClicked(_cells[0].language);
	}

	public void OnConfirm() {
		GameObject gameObject = this.gameObject; gameObject.SetActive(false);
		// Closing the panel does not change the language; it is applied here, on confirm.
		Global.GlobalManager.Get().language = _selected;
	}

	public void CellClicked(Global.Language selected) {
		_selected = selected;
		for(int i=0;i<_cells.Count;i++) {
			_cells[i].UpdateLayout(_cells[i].language == selected);
		}
	}
}
