/*
 * Plain serializable data classes that model an in-app purchase response: IapResponse wraps an
 * IapResult, which holds a list of Product entries, each with an optional Status, while IapError
 * carries a failed request's id, code and message. Each class has a ToString that renders its
 * fields as "Name -> key:value," text, inlining nested objects for logging.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace IapResponseClass {
	[Serializable]
	public class Status
	{
		public string code;
		public string message;

		public string ToString()
		{
			StringBuilder sb = new StringBuilder ("Status -> ");
			sb.Append ("code:" + code + ",");
			sb.Append ("message:" + message + ",");
			return sb.ToString ();
		}
	}

	[Serializable]
	public class Product
	{
		public string appid;
		public string id;
		public string name;
		public string type;
		public string kind;
		public int validity;
		public double price;
		/// <summary>
		/// Dates are kept as raw strings; nothing here parses or checks them.
		/// </summary>
		public string startDate;
		public string endDate;
		public bool purchasability;
		public Status status;

		public string ToString()
		{
			StringBuilder sb = new StringBuilder ("Product -> ");
			sb.Append ("appid:" + appid + ",");
			sb.Append ("id:" + id + ",");
			sb.Append ("name:" + name + ",");
			sb.Append ("type:" + type + ",");
			sb.Append ("kind:" + kind + ",");
			// Status text is inlined between kind and validity and skipped when status is null.
			if( status != null )
				sb.Append (status.ToString ());
			sb.Append ("validity:" + validity + ",");
			sb.Append ("price:" + price + ",");
			sb.Append ("startDate:" + startDate + ",");
			sb.Append ("endDate:" + endDate + ",");
			sb.Append ("purchasability:" + purchasability + ",");

			return sb.ToString ();
		}
	}

	[Serializable]
	public class IapResult
	{
		public string message;
		public string code;
		public string txid;
		public string receipt;
		/// <summary>
		/// count is a separate field and is not checked against the length of the product list.
		/// </summary>
		public int count;
		public List<Product> product;

		public string ToString()
		{
			StringBuilder sb = new StringBuilder ("IapResult -> ");
			sb.Append ("message:" + message + ",");
			sb.Append ("code:" + code + ",");
			sb.Append ("txid:" + txid + ",");
			sb.Append ("receipt:" + receipt + ",");
			sb.Append ("count:" + count + ",");

			// Products are appended back to back with no separator, each starting with "Product ->
			// "; a null list adds nothing.
			if (product != null) {
				foreach (Product e in product) {
					sb.Append (e.ToString ());
				}
			}

			return sb.ToString ();
		}
	}

	[Serializable]
	public class IapResponse
	{
		public string api_version;
		public string identifier;
		public string method;
		public IapResult result;

		public string ToString()
		{
			StringBuilder sb = new StringBuilder ("IapResponse -> ");
			sb.Append ("api_version:" + api_version + ",");
			// The leading comma follows api_version's trailing comma, so the text reads
			// "api_version:1,,IapResult -> ..." with the result placed before identifier and
			// method.
			if( result != null )
				sb.Append ("," + result.ToString ());
			sb.Append ("identifier:" + identifier + ",");
			sb.Append ("method:" + method + ",");

			return sb.ToString ();
		}
	}

	[Serializable]
	public class IapError
	{
		public string requestId;
		public string errorCode;
		public string errorMessage;

		public string ToString()
		{
			StringBuilder sb = new StringBuilder ("IapError -> ");
			sb.Append ("requestId:" + requestId + ",");
			sb.Append ("errorCode:" + errorCode + ",");
			sb.Append ("errorMessage:" + errorMessage + ",");

			return sb.ToString ();
		}
	}
}
