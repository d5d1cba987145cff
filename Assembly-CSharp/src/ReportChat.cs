/*
 * Immutable record of one chat message (sender name, text, id, chat type and timestamp), filled
 * once by the constructor and read back only through getter properties.
 */
using System;
using lesiam;

public class ReportChat
{
	private string _name    = null;
	private string _text    = null;
	private long   _id      = 0;
	private long _timestamp = 0;
	private ChattingManager.Type _type;


	public ReportChat ( string name, string text, long id, ChattingManager.Type type , Int64 timestamp)
	{
		_name = name;
		_text = text;
		_type = type;

		_id = id;
		_timestamp = timestamp;
	}

	public string Name { get { return _name; } }
	public string Text { get { return _text; } }
	public long   Id   { get { return _id;   } }
	
	public ChattingManager.Type type { get { return _type; } }
	public Int64 Timestamp { get { return _timestamp; } }	
}
