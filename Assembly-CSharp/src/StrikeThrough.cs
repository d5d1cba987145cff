/*
 * Draws a strike-through line over a Text on the same object. The line is a child object with a
 * RawImage, sized to the text's preferred width and 2 units tall. It is redrawn every frame so it
 * follows changes to the text's color and content.
 */
using UnityEngine;
using UnityEngine.UI;

public class StrikeThrough : MonoBehaviour
{
    private Text _text;
    private GameObject _child;
    private RawImage _line;
    private RectTransform _childRect;

    void Awake()
    {
        _text = GetComponent<Text>();
        
        // Initialize must run before Draw, which reads _line and _childRect.
        Initialize();
        Draw();
    }

    void Update()
    {
        Draw();
    }

    private void Initialize()
    {
        if (_child == null)
        {
            _child = new GameObject();
            _child.AddComponent<CanvasRenderer>();
            _child.transform.SetParent(transform);
            _childRect = _child.AddComponent<RectTransform>();
        }
        
        _line = _child.AddComponent<RawImage>();
        _line.rectTransform.localPosition = Vector3.zero;
        _line.rectTransform.localScale = Vector3.one;
        _line.rectTransform.anchorMin = _childRect.anchorMin;
        _line.rectTransform.anchorMax = _childRect.anchorMax;
        _line.rectTransform.pivot = _childRect.pivot;
    }

    private void Draw()
    {
        var color = _text.color;

        _line.color = color;
        // preferredWidth follows the rendered string rather than the Text box, so the line spans
        // only the characters.
        _line.rectTransform.sizeDelta = new Vector2(_text.preferredWidth, 2);
        _line.rectTransform.anchorMin = _childRect.anchorMin;
        _line.rectTransform.anchorMax = _childRect.anchorMax;
        _line.rectTransform.pivot = _childRect.pivot;
        _line.rectTransform.anchoredPosition = Vector2.zero;
    }
}
