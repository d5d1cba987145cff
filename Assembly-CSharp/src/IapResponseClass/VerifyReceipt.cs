/*
 * Holds the fixed fields of a receipt verification response as a Unity-serializable class, and
 * builds a readable multi-line summary of them followed by each product's own text.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace IapResponseClass
{
	// Unityが使用するJsonUtilityクラスはListで受けないとパースエラーが発生する
	// このクラスが各Intent共通の戻り値とするJSONの固定Keyクラスとする
	[System.Serializable]
	public class VerifyReceipt
	{
		public int status;			// ステータス		.int
		public string detail;		// 詳細文4→リトライ不要	.string
		public string message;		// メッセージ等		.string
		public int count;			// Productの数		.int
		public List<RecieptProduct> product;	// 製品情報

		public string ToString()
		{
			// product.Count分ループさせる
			var sb = new StringBuilder("Verify Information");
			sb.Append(string.Format("\nstatus: {0}\n", status));
			sb.Append(string.Format("detail: {0}\n", detail));
			sb.Append(string.Format("message: {0}\n", message));
			sb.Append(string.Format("count: {0}\n", count));
			// A null product list adds no product text, and an empty list adds nothing either.
			if (product != null)
			{
				foreach (var p in product)
				{
					sb.Append(p.ToString());
				}
			}
			return sb.ToString();
		}
	}
}
