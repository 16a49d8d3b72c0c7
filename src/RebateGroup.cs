namespace Welririx.Billing
{
	using System;
	using System.Data;
	using System.IO;
	using System.Linq;
	using Welririx.Core;
	using Welririx.UI.Web;

	/// <summary>
	/// A rebate group, stored in the XML data file named by the setting RebateGroupDataFile.
	/// </summary>
	public class RebateGroup : IRebateGroup
	{
		public int RebateGroupKey { get; set; }
		public string Code { get; set; } = NullDefault.StringDefault;
		public DateTime EffectiveDate { get; set; }
		public string Description { get; set; } = NullDefault.StringDefault;
		public string Comments { get; set; } = NullDefault.StringDefault;
		public double RebatePercentage { get; set; }
		public decimal FixedRebateAmount { get; set; }
		public FormulaReference RebatePercentageFormula { get; } = new FormulaReference();
		public FormulaReference FixedRebateAmountFormula { get; } = new FormulaReference();
		public FormulaReference RebateAnnualMaximumFormula { get; } = new FormulaReference();
		public RebateGroupAnnualMax RebateAnnualMaximumOption { get; set; }
		public decimal RebateAnnualMaximumAmount { get; set; }

		/// <summary>
		/// Sets every value to its null default.
		/// </summary>
		public Result Clear()
		{
			Result result = Result.Success;

			RebateGroupKey = NullDefault.IntDefault;
			Code = NullDefault.StringDefault;
			EffectiveDate = NullDefault.DateTimeDefault;
			Description = NullDefault.StringDefault;
			Comments = NullDefault.StringDefault;
			RebatePercentage = NullDefault.DoubleDefault;
			FixedRebateAmount = NullDefault.DecimalDefault;
			result += RebatePercentageFormula.Clear();
			result += FixedRebateAmountFormula.Clear();
			result += RebateAnnualMaximumFormula.Clear();
			RebateAnnualMaximumOption = RebateGroupAnnualMax.None;
			RebateAnnualMaximumAmount = NullDefault.DecimalDefault;

			return result;
		}//end Result Clear

		/// <summary>
		/// Loads the group of RebateGroupKey.
		/// </summary>
		public Result LoadByKey()
		{
			// Find needs the primary key set in LoadTable; an absent key gives null, which Load
			// reports as no data found.
			return Load(LoadTable().Rows.Find(RebateGroupKey));
		}//end Result LoadByKey

		/// <summary>
		/// Loads the group with that code, in any case, and that effective day.
		/// </summary>
		public Result CheckForExistingRebateGroup(string p_sCode, DateTime p_dtEffectiveDate)
		{
			// Code is compared ignoring case and only the date part of both dates counts; the
			// first matching row in file order wins.
			return Load(LoadTable().Rows.Cast<DataRow>().FirstOrDefault(row => string.Equals((string)row["Code"], p_sCode, StringComparison.OrdinalIgnoreCase) && ((DateTime)row["EffectiveDate"]).Date == p_dtEffectiveDate.Date));
		}//end Result CheckForExistingRebateGroup

		/// <summary>
		/// Inserts the group under a new key when its key is 1 or less, else updates the group of its key.
		/// </summary>
		public Result ManageRebateGroup()
		{
			DataTable dtRebateGroups = LoadTable();
			// Looked up before the key check; for a new group this row is replaced below.
			DataRow row = dtRebateGroups.Rows.Find(RebateGroupKey);

			if (RebateGroupKey <= 1)
			{
				// The new key is one more than the largest stored key, so it is always 2 or more
				// and never reads as new again. Keys 2 and 5 give 6; an empty file gives 1 + 1 =
				// 2.
				RebateGroupKey = dtRebateGroups.Rows.Cast<DataRow>().Select(objRow => (int)objRow["RebateGroupKey"]).DefaultIfEmpty(1).Max() + 1;
				// Only the key column is filled here; the other columns are set below before the
				// table is written.
				row = dtRebateGroups.Rows.Add(RebateGroupKey);
			}//end if
			else if (row == null)
			{
				// A key above 1 that is no longer stored gives no data found and writes nothing.
				return NoDataFound();
			}//end else if

			row["Code"] = Code;
			row["EffectiveDate"] = EffectiveDate;
			row["Description"] = Description;
			row["Comments"] = Comments;
			row["RebatePercentage"] = RebatePercentage;
			row["FixedRebateAmount"] = FixedRebateAmount;
			row["RebatePercentageFormula"] = RebatePercentageFormula.HandlerKey;
			row["FixedRebateAmountFormula"] = FixedRebateAmountFormula.HandlerKey;
			row["RebateAnnualMaximumFormula"] = RebateAnnualMaximumFormula.HandlerKey;
			// Stored as int; Load casts it back.
			row["RebateAnnualMaximumOption"] = (int)RebateAnnualMaximumOption;
			row["RebateAnnualMaximumAmount"] = RebateAnnualMaximumAmount;
			// The whole table is written back, so the file always holds every group.
			dtRebateGroups.WriteXml(DataFile);

			return Result.Success;
		}//end Result ManageRebateGroup

		/// <summary>
		/// Removes the group of RebateGroupKey.
		/// </summary>
		public Result RemoveRebateGroup()
		{
			DataTable dtRebateGroups = LoadTable();
			DataRow row = dtRebateGroups.Rows.Find(RebateGroupKey);
			if (row == null)
			{
				return NoDataFound();
			}//end if

			// A deleted row is left out when the table is written, so it is gone from the file.
			row.Delete();
			dtRebateGroups.WriteXml(DataFile);

			return Result.Success;
		}//end Result RemoveRebateGroup

		/// <summary>
		/// Takes the values of a stored row.
		/// </summary>
		internal Result Load(DataRow p_row)
		{
			// A missing row leaves this group's values unchanged.
			if (p_row == null)
			{
				return NoDataFound();
			}//end if

			RebateGroupKey = (int)p_row["RebateGroupKey"];
			Code = (string)p_row["Code"];
			EffectiveDate = (DateTime)p_row["EffectiveDate"];
			Description = (string)p_row["Description"];
			Comments = (string)p_row["Comments"];
			RebatePercentage = (double)p_row["RebatePercentage"];
			FixedRebateAmount = (decimal)p_row["FixedRebateAmount"];
			RebatePercentageFormula.HandlerKey = (int)p_row["RebatePercentageFormula"];
			FixedRebateAmountFormula.HandlerKey = (int)p_row["FixedRebateAmountFormula"];
			RebateAnnualMaximumFormula.HandlerKey = (int)p_row["RebateAnnualMaximumFormula"];
			RebateAnnualMaximumOption = (RebateGroupAnnualMax)(int)p_row["RebateAnnualMaximumOption"];
			RebateAnnualMaximumAmount = (decimal)p_row["RebateAnnualMaximumAmount"];

			return Result.Success;
		}//end Result Load

		private Result NoDataFound()
		{
			// Absence gets its own severity so callers can tell it apart from an error.
			return new Result(this, 0, ResultSeverity.NoDataFound, "No rebate group found.");
		}//end Result NoDataFound

		/// <summary>
		/// The data file, beside the assemblies unless the setting gives a full path.
		/// </summary>
		private static string DataFile
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ServerApplication.Settings["RebateGroupDataFile"]); }
		}//end DataFile

		/// <summary>
		/// Reads the stored groups; none while the data file does not exist.
		/// </summary>
		internal static DataTable LoadTable()
		{
			// The columns are defined before ReadXml so the file's values are read as these types,
			// under the names Load and ManageRebateGroup use.
			DataTable dtRebateGroups = new DataTable("RebateGroup");
			dtRebateGroups.Columns.Add("RebateGroupKey", typeof(int));
			dtRebateGroups.Columns.Add("Code", typeof(string));
			dtRebateGroups.Columns.Add("EffectiveDate", typeof(DateTime)).DateTimeMode = DataSetDateTime.Unspecified;
			dtRebateGroups.Columns.Add("Description", typeof(string));
			dtRebateGroups.Columns.Add("Comments", typeof(string));
			dtRebateGroups.Columns.Add("RebatePercentage", typeof(double));
			dtRebateGroups.Columns.Add("FixedRebateAmount", typeof(decimal));
			dtRebateGroups.Columns.Add("RebatePercentageFormula", typeof(int));
			dtRebateGroups.Columns.Add("FixedRebateAmountFormula", typeof(int));
			dtRebateGroups.Columns.Add("RebateAnnualMaximumFormula", typeof(int));
			dtRebateGroups.Columns.Add("RebateAnnualMaximumOption", typeof(int));
			dtRebateGroups.Columns.Add("RebateAnnualMaximumAmount", typeof(decimal));
			// Rows.Find throws without a primary key, and LoadByKey, ManageRebateGroup and
			// RemoveRebateGroup all use it.
			dtRebateGroups.PrimaryKey = new[] { dtRebateGroups.Columns["RebateGroupKey"] };

			// No file yet gives an empty table; the first ManageRebateGroup creates it.
			if (File.Exists(DataFile))
			{
				dtRebateGroups.ReadXml(DataFile);
			}//end if

			return dtRebateGroups;
		}//end DataTable LoadTable
	}//end RebateGroup
}//end namespace Welririx.Billing
