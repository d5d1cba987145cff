/*
 * Times a block. The constructor starts a stopwatch, and Dispose stops it and logs the name with
 * the elapsed milliseconds, so wrap the code in a using statement.
 */
using System;
using UnityEngine;
using System.Diagnostics;

class TinyProfiler : IDisposable 
{
	private string     _name;
	private System.Diagnostics.Stopwatch  _stopWatch = new System.Diagnostics.Stopwatch();
	public TinyProfiler(string name) 
	{
		_name = name; 
		_stopWatch.Start();
	}

	public void Dispose ()
	{
		_stopWatch.Stop();
		var logMsg = String.Format("{0} in {1}ms", _name, _stopWatch.ElapsedMilliseconds);
		Utility.Log(logMsg);
	}
}
