namespace Welririx.Billing
{
	using System.Collections;
	using System.Data;
	using Welririx.Core;
	using Welririx.Core.Data;

	/// <summary>
	/// The stored rebate groups.
	/// </summary>
	public interface IRebateGroupCollection : IEnumerable
	{
		int Count { get; }

		/// <summary>
		/// Sets the order in which Load gives the groups.
		/// </summary>
		Result SetOrderBy(string p_sField, OrderByDirection p_eDirection, string p_sThenField, OrderByDirection p_eThenDirection);

		/// <summary>
		/// Loads every group.
		/// </summary>
		Result Load();

		/// <summary>
		/// Adds to the table a row per code, its group with the newest effective date, among the groups
		/// whose code and description begin with the given texts in any case.
		/// </summary>
		Result GetLatestRebateGroups(string p_sCode, string p_sDescription, ref DataTable p_dtRebateGroups);
	}//end IRebateGroupCollection
}//end namespace Welririx.Billing
