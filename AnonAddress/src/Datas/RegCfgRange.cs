namespace AnonAddress.Datas
{
	/// <summary>
	/// Plain value pair; nothing here checks that StartNum does not exceed EndNum.
	/// </summary>
	public struct RegCfgRange
	{
		public int StartNum;

		public int EndNum;
	}
}
