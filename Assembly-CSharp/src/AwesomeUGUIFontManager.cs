/*
 * Stores a default font hidden from the Inspector, and also runs in edit mode.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class AwesomeUGUIFontManager : MonoBehaviour {
	[HideInInspector] public Font defaultFont;
}
