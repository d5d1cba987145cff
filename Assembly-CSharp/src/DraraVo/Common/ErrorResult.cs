/*
 * Event payload that pairs a native error code with its message text.
 */
using System;
namespace DraraVo.Common
{
	public class ErrorResult : System.EventArgs
	{
		
		public string errorMessage{get;set;}
		public int errorCode{get;set;}
	}
}
