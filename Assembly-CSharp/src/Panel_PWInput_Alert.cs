/*
 * A text-input alert that is drawn above other panels and has a report button, which opens the
 * room report panel when the lobby is the current scene.
 */
using UnityEngine;

public class Panel_PWInput_Alert : Panel_Input_Alert {
	[SerializeField]
	private UIImageButton reportBtn;
	
	public override void initialize(string message, ButtonType buttonType = ButtonType.OKAY, Callback callback = null, string okLabel = null, string noLabel = null) {
		base.initialize(message, buttonType, callback, null, null);
		
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel != null) {
			// Depth 128 puts this panel over NGUI panels of lower depth; an object without a
			// UIPanel keeps its depth.
			panel.depth = 128;
		}
		
		Utility.SetActive(cancelButton, true);
	}
	
	public void OnClickReportBtn() {
		// Outside the lobby the report button does nothing.
		if (GameManager.Get().currentScene is Scene_Lobby)
		{
			Scene_Lobby scene = GameManager.Get().currentScene as Scene_Lobby;
			if (scene != null)
				scene.reportPanel.Show(Panel_Report.ReportType.ROOM_REPORT);
		}	
	}
}
