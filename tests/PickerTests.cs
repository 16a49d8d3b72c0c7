/*
 * Drives the rebate group screen through the host to test the formula popups, the code picker with
 * its search and clear, and the latest-groups query. Each test starts on an empty data file, and
 * the hard-coded keys assume groups are numbered from 2 in the order they are created.
 */
namespace Welririx.Billing.Tests
{
	using System.Data;
	using System.Linq;
	using Welririx.UI.Web.Controls;
	using Xunit;

	/// <summary>
	/// The formula popup, the rebate group code picker and its search.
	/// </summary>
	public class PickerTests : HostTest
	{
		[Fact]
		public void PickedFormulasGoToTheirOwnFormulaAndAreStored()
		{
			Run("OnClickContextMenuAddRebateGroup", "ebRebateGroupCode=GOLD", "ebEffectiveDate=2026-01-01", "rbFormulaPercentage=true", "rbFormula=true");

			// Each popup's select returns its key and text; the text goes to the box named when
			// the popup opened, and the key goes to that formula's HandlerKey, as the asserts
			// below check.
			Assert.Contains("view FormulaPopup.aspx", Run("OnClickRebatePercentageFormulaPopup ebFormulaPercenatge", "ebFormulaKey=7", "ebFormulaText=Sales * 2"));
			Run("DefaultSelectRule");
			Run("OnClickMaxRebateFormulaPopup ebFormula", "ebFormulaKey=8", "ebFormulaText=Cap", "DefaultSelectRule");
			Run("OnClickFlatRebateAmountFormulaPopup ebFixedRebateAmountFormula", "ebFormulaKey=9", "ebFormulaText=Flat", "DefaultSelectRule");
			Assert.Equal("Sales * 2", Value("ebFormulaPercenatge"));
			Assert.Equal("Cap", Value("ebFormula"));
			Assert.Equal("Flat", Value("ebFixedRebateAmountFormula"));
			Assert.Equal(7, Screen.RebatePercentageFormula.HandlerKey);
			Assert.Equal(8, Screen.RebateAnnualMaximumFormula.HandlerKey);
			Assert.Equal(9, Screen.FixedRebateAmountFormula.HandlerKey);

			Run("OnClickSaveRebateGroup btnSave", "trRebateGroupTree=2", "OnClickNodeID trRebateGroupTree");
			Assert.Equal(7, Stored(2).RebatePercentageFormula.HandlerKey);
			Assert.Equal(8, Stored(2).RebateAnnualMaximumFormula.HandlerKey);
			Assert.Equal(true, Value("rbFormulaPercentage"));
			Assert.Equal(true, Value("rbFormula"));
		}

		[Fact]
		public void PickerOpensOnTheCodeAndTheRowSelectedSetsTheCode()
		{
			Create("GOLD", "2026-01-01");
			Create("SILVER", "2026-01-01");

			// Typing "sil" first leaves only SILVER listed, so the picker opens already searched
			// on the code, matching from the start and in any case.
			string sLog = Run("OnClickContextMenuAddRebateGroup", "ebRebateGroupCode=sil", "OnClickPopupRebateGroup ebRebateGroupCode");
			Assert.Contains("view RebateGroupPopup.aspx", sLog);
			Assert.Contains("modal window 540x500 \"Select Rebate Group\"", sLog);
			Assert.Equal("sil", Value("ebRebateGroupCode"));
			Assert.Equal("SILVER", Rows().Single());

			// Value now reads the picker; double-clicking row 0 of the "g" search sends GOLD back
			// to the screen's component and code box.
			Run("ebRebateGroupCode=g", "OnSearchRebateGroups", "gdRebateGroups=0", "OnDblClickSendSelectedRecord gdRebateGroups");
			Assert.Equal("GOLD", Screen.Code);
			Assert.Equal("GOLD", Value("ebRebateGroupCode"));

			// The group saved next gets key 4, after GOLD at 2 and SILVER at 3.
			Run("OnClickPopupRebateGroup ebRebateGroupCode", "ebRebateGroupCode=s", "OnSearchRebateGroups", "gdRebateGroups=0", "DefaultSelectRule");
			Run("ebEffectiveDate=2026-05-01", "OnClickSaveRebateGroup btnSave");
			Assert.Equal("SILVER", Stored(4).Code);
		}

		[Fact]
		public void SearchShowsTheNewestGroupOfEachMatchingCodeAndClearEmptiesTheBoxes()
		{
			Create("GOLD", "2026-01-01", "ebDescription=Gold");
			Create("GOLD", "2026-06-01", "ebDescription=Gold");
			Create("SILVER", "2026-01-01", "ebDescription=Silver");

			// The description "GOLD" matches "Gold" in any case, and only key 3, the newer of the
			// two GOLD groups, is listed.
			Run("OnClickPopupRebateGroup ebRebateGroupCode", "ebRebateGroupCode=", "ebDescription=GOLD", "OnSearchRebateGroups");
			Assert.Equal(3, ((GridState)Value("gdRebateGroups")).Rows.Single().Cells["gcRebateGroupKey"].Value);

			Run("OnClearRebateGroupControls");
			Assert.Equal("", Value("ebRebateGroupCode"));
			Assert.Equal("", Value("ebDescription"));
		}

		[Fact]
		public void LatestGroupsAreChosenAmongThoseBothTextsBeginAnyCase()
		{
			Create("GOLD", "2026-01-01", "ebDescription=Old gold");
			Create("GOLD", "2026-06-01", "ebDescription=Gold");
			Create("GOLDEN", "2026-01-01", "ebDescription=Golden");
			Create("SILVER", "2026-01-01", "ebDescription=Silver");

			// With empty texts every code is kept, but only with its newest group, so the older
			// GOLD, key 2, drops out.
			Assert.Equal(new[] { "3 GOLD", "4 GOLDEN", "5 SILVER" }, Latest("", ""));
			Assert.Equal(new[] { "3 GOLD", "4 GOLDEN" }, Latest("gOl", ""));
			// Filtering comes before picking the newest: "old" begins only key 2's description, so
			// key 2 is returned even though key 3 is newer.
			Assert.Equal(new[] { "2 GOLD" }, Latest("", "old"));
			Assert.Empty(Latest("OLD", ""));
			Assert.Empty(Latest("S", "gold"));
		}

		private string[] Rows()
		{
			return ((GridState)Value("gdRebateGroups")).Rows.Select(objRow => (string)objRow.Cells["gcRebateGroupCode"].Value).ToArray();
		}

		/// <summary>
		/// The result reads the columns by position, so Key and Code must stay the first two
		/// columns added.
		/// </summary>
		private static string[] Latest(string p_sCode, string p_sDescription)
		{
			DataTable dtRebateGroups = new DataTable();
			dtRebateGroups.Columns.Add("Key", typeof(int));
			dtRebateGroups.Columns.Add("Code", typeof(string));
			dtRebateGroups.Columns.Add("Description", typeof(string));
			dtRebateGroups.Columns.Add("EffectiveDate", typeof(System.DateTime));
			new RebateGroupCollection().GetLatestRebateGroups(p_sCode, p_sDescription, ref dtRebateGroups);
			return dtRebateGroups.Rows.Cast<DataRow>().Select(row => row[0] + " " + row[1]).ToArray();
		}
	}//end PickerTests
}//end namespace Welririx.Billing.Tests
