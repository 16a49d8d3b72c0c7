namespace Welririx.Billing
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using Welririx.Core;
	using Welririx.Core.Data;

	/// <summary>
	/// The rebate groups of the data file.
	/// </summary>
	public class RebateGroupCollection : IRebateGroupCollection
	{
		private readonly List<IRebateGroup> m_lstRebateGroups = new List<IRebateGroup>();
		private string m_sOrderBy = NullDefault.StringDefault;

		public int Count
		{
			get { return m_lstRebateGroups.Count; }
		}//end Count

		public IEnumerator GetEnumerator()
		{
			return m_lstRebateGroups.GetEnumerator();
		}//end GetEnumerator

		/// <summary>
		/// Sets the order in which Load gives the groups.
		/// </summary>
		public Result SetOrderBy(string p_sField, OrderByDirection p_eDirection, string p_sThenField, OrderByDirection p_eThenDirection)
		{
			m_sOrderBy = OrderBy(p_sField, p_eDirection) + ", " + OrderBy(p_sThenField, p_eThenDirection);
			return Result.Success;
		}//end Result SetOrderBy

		/// <summary>
		/// Loads every group, in the order set.
		/// </summary>
		public Result Load()
		{
			Result result = Result.Success;

			m_lstRebateGroups.Clear();
			foreach (DataRow row in RebateGroup.LoadTable().Select(null, m_sOrderBy))
			{
				RebateGroup objRebateGroup = new RebateGroup();
				result += objRebateGroup.Load(row);
				m_lstRebateGroups.Add(objRebateGroup);
			}//end foreach

			return result;
		}//end Result Load

		/// <summary>
		/// Adds to the table a row per code, its group with the newest effective date, among the groups
		/// whose code and description begin with the given texts in any case; an empty text matches all.
		/// </summary>
		public Result GetLatestRebateGroups(string p_sCode, string p_sDescription, ref DataTable p_dtRebateGroups)
		{
			HashSet<string> setCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			foreach (DataRow row in RebateGroup.LoadTable().Select(null, OrderBy("Code", OrderByDirection.Ascending) + ", " + OrderBy("EffectiveDate", OrderByDirection.Descending)))
			{
				string sCode = (string)row["Code"];
				string sDescription = (string)row["Description"];
				if (sCode.StartsWith(p_sCode, StringComparison.OrdinalIgnoreCase) && sDescription.StartsWith(p_sDescription, StringComparison.OrdinalIgnoreCase) && setCodes.Add(sCode))
				{
					p_dtRebateGroups.Rows.Add(row["RebateGroupKey"], sCode, sDescription, row["EffectiveDate"]);
				}//end if
			}//end foreach

			return Result.Success;
		}//end Result GetLatestRebateGroups

		private static string OrderBy(string p_sField, OrderByDirection p_eDirection)
		{
			return p_sField + (p_eDirection == OrderByDirection.Descending ? " DESC" : " ASC");
		}//end string OrderBy
	}//end RebateGroupCollection
}//end namespace Welririx.Billing
