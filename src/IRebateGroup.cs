namespace Welririx.Billing
{
	using System;
	using Welririx.Core;

	/// <summary>
	/// How the annual maximum of a rebate group is given.
	/// </summary>
	public enum RebateGroupAnnualMax
	{
		None,
		Fixed,
		Formula
	}//end RebateGroupAnnualMax

	/// <summary>
	/// Reference to a formula by its handler key; a key of 1 or less is no formula.
	/// </summary>
	public class FormulaReference
	{
		public int HandlerKey { get; set; }

		/// <summary>
		/// Clears the reference.
		/// </summary>
		public Result Clear()
		{
			HandlerKey = NullDefault.IntDefault;
			return Result.Success;
		}//end Result Clear
	}//end FormulaReference

	/// <summary>
	/// A rebate group: its code and effective date, its rebate calculation and its annual maximum.
	/// </summary>
	public interface IRebateGroup
	{
		int RebateGroupKey { get; set; }
		string Code { get; set; }
		DateTime EffectiveDate { get; set; }
		string Description { get; set; }
		string Comments { get; set; }
		double RebatePercentage { get; set; }
		decimal FixedRebateAmount { get; set; }
		FormulaReference RebatePercentageFormula { get; }
		FormulaReference FixedRebateAmountFormula { get; }
		FormulaReference RebateAnnualMaximumFormula { get; }
		RebateGroupAnnualMax RebateAnnualMaximumOption { get; set; }
		decimal RebateAnnualMaximumAmount { get; set; }

		/// <summary>
		/// Sets every value to its null default.
		/// </summary>
		Result Clear();

		/// <summary>
		/// Loads the group of RebateGroupKey; no data found when there is none.
		/// </summary>
		Result LoadByKey();

		/// <summary>
		/// Loads the group with that code and effective day; no data found when there is none.
		/// </summary>
		Result CheckForExistingRebateGroup(string p_sCode, DateTime p_dtEffectiveDate);

		/// <summary>
		/// Stores the group: a new one when the key is 1 or less, else the one of its key.
		/// </summary>
		Result ManageRebateGroup();

		/// <summary>
		/// Removes the group of RebateGroupKey.
		/// </summary>
		Result RemoveRebateGroup();
	}//end IRebateGroup
}//end namespace Welririx.Billing
