using System.Text;

namespace IapResponseClass
{
	// One product of a receipt check, keyed as the store's answer names them.
	[System.Serializable]
	public class RecieptProduct
	{
		public string log_time;
		public string appid;
		public string product_id;
		public double charge_amount;
		public string tid;
		public string detail_pname;
		public string bp_info;
		public string tcash_flag;

		public string ToString()
		{
			StringBuilder sb = new StringBuilder("RecieptProduct -> ");
			sb.Append("log_time:" + log_time + ",");
			sb.Append("appid:" + appid + ",");
			sb.Append("product_id:" + product_id + ",");
			sb.Append("charge_amount:" + charge_amount + ",");
			sb.Append("tid:" + tid + ",");
			sb.Append("detail_pname:" + detail_pname + ",");
			sb.Append("bp_info:" + bp_info + ",");
			sb.Append("tcash_flag:" + tcash_flag + ",");
			return sb.ToString();
		}
	}
}
