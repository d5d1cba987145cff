/*
 * A chat entry that pairs the message text with its display color and ChattingManager type. These
 * values are set only in the constructor.
 */
using UnityEngine;

public class ChatObject {

    private string _text;
    private Color _color;
    private ChattingManager.Type _type;

    public ChatObject(string text, Color color, ChattingManager.Type type)
    {
        _text = text;
        _color = color;
        _type = type;
    }

    public string Text { get { return _text; } }
    public Color Color { get { return _color; } }
    public ChattingManager.Type type { get { return _type; } }
}
