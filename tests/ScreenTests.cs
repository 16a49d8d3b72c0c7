/*
 * Drives the rebate group screen through the host with commands as the start sends them, then
 * checks the host's report, the screen's component and the stored groups. HostTest opens the
 * screen with all four rights on an empty data file before each test, so most tests begin by
 * creating groups, which get keys from 2 up in order.
 */
namespace Welririx.Billing.Tests
{
	using System;
	using Welririx.Core.Business;
	using Welririx.UI.Web;
	using Xunit;

	/// <summary>
	/// The rebate group screen.
	/// </summary>
	public class ScreenTests : HostTest
	{
		[Fact]
		public void OpeningShowsTitleRootAndCreateOnlyWithItsRight()
		{
			// The log still holds what the constructor's opening reported, because no Run has
			// cleared it yet.
			string sLog = m_objLog.ToString();
			Assert.Contains("tab title \"Rebate Groups\"", sLog);
			Assert.Contains("command CmdAddRootTreeNode trRebateGroupTree rNode \"Rebate Group\"", sLog);
			Assert.Contains("command CmdAddTreeContextMenuCommands trRebateGroupTree rNode [\"Create Rebate Group\" -> OnClickContextMenuAddRebateGroup]", sLog);

			// The new host writes to the same log, so the empty-menu line checked below can only
			// come from this second opening, by a user without 34502 and 34523.
			m_objHost = new AppletHost { CurrentUser = new User("34504,34505") };
			m_objHost.Open("Welririx.Billing.ManageRebateGroupApplet");
			Assert.Contains("command CmdAddTreeContextMenuCommands trRebateGroupTree rNode []", m_objLog.ToString());
		}

		[Fact]
		public void TreeListsGroupsByCodeThenNewestFirstWithTheirMenus()
		{
			Create("SILVER", "2026-01-01");
			Create("GOLD", "2026-01-01");
			Create("GOLD", "2026-06-01");

			// Run with no lines only clears the log, so the pattern below is matched against the
			// reopening alone, expecting keys 4, 3, then 2.
			Run();
			m_objHost.Open("Welririx.Billing.ManageRebateGroupApplet");
			Assert.Matches("rNode 4 \"GOLD \\(06/01/2026\\)\"(.|\\n)*rNode 3 \"GOLD \\(01/01/2026\\)\"(.|\\n)*rNode 2 \"SILVER", m_objLog.ToString());
			Assert.Contains("trRebateGroupTree 4 [\"Modify GOLD (06/01/2026)\" -> OnClickContextMenuModifyRebateGroup, \"Remove GOLD (06/01/2026)\" -> OnClickContextMenuRemoveRebateGroup]", m_objLog.ToString());
		}

		[Fact]
		public void SelectingANodeShowsItsGroupAndTheRootShowsTheBlankView()
		{
			int iKey = Create("GOLD", "2026-01-01", "ebDescription=Gold", "rbFixedRebateAmount=true", "ebFixedRebateAmount=250", "rbFixed=true", "ebFixedMaxRebate=1000");
			Run("OnClickContextMenuAddRebateGroup");

			// A blank new group was opened first, so the values checked below must come from the
			// selected group, with its code box locked.
			string sLog = Run("trRebateGroupTree=" + iKey, "OnClickNodeID trRebateGroupTree");
			Assert.Contains("swap view uccRebateInfo ManageRebateGroupDetail.ascx", sLog);
			Assert.Equal("GOLD", Value("ebRebateGroupCode"));
			Assert.Equal("2026-01-01", Value("ebEffectiveDate"));
			Assert.Equal("250", Value("ebFixedRebateAmount"));
			Assert.Equal("1000", Value("ebFixedMaxRebate"));
			Assert.Equal(true, Value("rbFixedRebateAmount"));
			Assert.Equal(false, Value("rbPercentageLineItem"));
			Assert.Equal(true, Value("rbFixed"));
			Assert.Contains("CmdSetControlAttribute uccRebateInfo_ebRebateGroupCode enabled False", sLog);
			Assert.Contains("CmdSetInternalButtonDisabled btnEdit False", sLog);

			// Changing the user without reopening is enough for the next node click to disable
			// edit for a user holding only 34502.
			m_objHost.CurrentUser = new User("34502");
			Assert.Contains("CmdSetInternalButtonDisabled btnEdit True", Run("OnClickNodeID trRebateGroupTree"));
			// rNode is the root node, and selecting it swaps in the blank view.
			Assert.Contains("swap view uccRebateInfo RebateGroupBlank.ascx", Run("trRebateGroupTree=rNode", "OnClickNodeID trRebateGroupTree"));
		}

		[Fact]
		public void CreatingStoresTheGroupUnderANewKeyAndRendersTheTree()
		{
			int iKey = Create("GOLD", "2026-01-01", "ebDescription=Gold", "rbPercentageLineItem=true", "ebFixedPercenatge=5.5", "rbFixed=true", "ebFixedMaxRebate=1000");

			Assert.Equal(2, iKey);
			Assert.Contains("command CmdAddTreeNode trRebateGroupTree rNode 2 \"GOLD (01/01/2026)\"", m_objLog.ToString());
			RebateGroup objStored = Stored(iKey);
			Assert.Equal("Gold", objStored.Description);
			Assert.Equal(new DateTime(2026, 1, 1), objStored.EffectiveDate);
			Assert.Equal(5.5, objStored.RebatePercentage);
			Assert.Equal(RebateGroupAnnualMax.Fixed, objStored.RebateAnnualMaximumOption);
			Assert.Equal(1000m, objStored.RebateAnnualMaximumAmount);
			Assert.Equal(3, Create("GOLD", "2026-06-01"));
		}

		[Fact]
		public void SaveIsRefusedForADuplicateAnEmptyCodeOrABoxWithoutANumber()
		{
			Create("GOLD", "2026-01-01");

			// The refusal arrives as a message line, which Run's check lets through; "gold"
			// clashing with "GOLD" means codes are compared in any case.
			Assert.Contains("message \"A rebate group with this code and effective date already exists.\"", Run("OnClickContextMenuAddRebateGroup", "ebRebateGroupCode=gold", "ebEffectiveDate=2026-01-01", "OnClickSaveRebateGroup btnSave"));
			// The next refusals reuse the open new group, each changing the boxes so that only one
			// is invalid at a time.
			Assert.Contains("not valid: uccRebateInfo_ebRebateGroupCode", Run("ebRebateGroupCode=", "ebEffectiveDate=2026-02-01", "OnClickSaveRebateGroup btnSave"));
			Assert.Contains("not valid: uccRebateInfo_ebFixedRebateAmount", Run("ebRebateGroupCode=SILVER", "ebFixedRebateAmount=abc", "OnClickSaveRebateGroup btnSave"));
			Assert.Contains("not valid: uccRebateInfo_ebEffectiveDate", Run("ebFixedRebateAmount=", "ebEffectiveDate=soon", "OnClickSaveRebateGroup btnSave"));
			// Key 3 would be the next key given out, so its absence shows that nothing was saved.
			Assert.Null(Stored(3));
		}

		[Fact]
		public void SaveIsRefusedWhenAnotherGroupHasTheCodeAndDay()
		{
			Create("GOLD", "2026-01-01");
			int iKey = Create("GOLD", "2026-06-01");

			// Moving key 3 onto the first group's day is refused, and its stored date stays in
			// June.
			Assert.Contains("message", Run("trRebateGroupTree=" + iKey, "OnClickContextMenuModifyRebateGroup trRebateGroupTree", "ebEffectiveDate=2026-01-01", "OnClickSaveRebateGroup btnSave"));
			Assert.Equal(new DateTime(2026, 6, 1), Stored(iKey).EffectiveDate);
		}

		[Fact]
		public void ModifyingChangesTheStoredGroupUnderItsKey()
		{
			int iKey = Create("GOLD", "2026-01-01", "ebDescription=Gold");

			string sLog = Run("trRebateGroupTree=" + iKey, "OnClickContextMenuModifyRebateGroup trRebateGroupTree");
			Assert.Contains("CmdSetControlAttribute uccRebateInfo_ebRebateGroupCode enabled False", sLog);
			Assert.DoesNotContain("message", Run("ebDescription=Gold customers", "OnClickSaveRebateGroup btnSave"));
			Assert.Equal("Gold customers", Stored(iKey).Description);

			// A second change, made after selecting the node and pressing edit, is also stored
			// under the same key, and no new group is created.
			Run("OnClickNodeID trRebateGroupTree", "InfoEditButtonClicked btnEdit", "ebEffectiveDate=2026-03-01", "OnClickSaveRebateGroup btnSave");
			Assert.Equal(new DateTime(2026, 3, 1), Stored(iKey).EffectiveDate);
			Assert.Null(Stored(iKey + 1));
		}

		[Fact]
		public void RemovingDropsTheGroupFromDataAndTree()
		{
			int iKey = Create("GOLD", "2026-01-01");

			string sLog = Run("trRebateGroupTree=" + iKey, "OnClickContextMenuRemoveRebateGroup trRebateGroupTree");
			Assert.Null(Stored(iKey));
			// Removing the only group leaves no tree node added in the report.
			Assert.DoesNotContain("CmdAddTreeNode", sLog);
			Assert.Contains("swap view uccRebateInfo RebateGroupBlank.ascx", sLog);
		}

		[Fact]
		public void CancellingClearsTheGroupAndShowsTheBlankView()
		{
			string sLog = Run("OnClickContextMenuAddRebateGroup", "ebRebateGroupCode=GOLD", "ebEffectiveDate=2026-01-01", "OnClickCancelNodeInformation btnCancel");

			Assert.Equal("", Screen.Code);
			Assert.Equal(DateTime.MinValue, Screen.EffectiveDate);
			// After the blank view, the save, edit and cancel buttons are disabled in that order,
			// and nothing is reported after them.
			Assert.EndsWith("swap view uccRebateInfo RebateGroupBlank.ascx" + Environment.NewLine + "command CmdSetInternalButtonDisabled btnSave True" + Environment.NewLine + "command CmdSetInternalButtonDisabled btnEdit True" + Environment.NewLine + "command CmdSetInternalButtonDisabled btnCancel True" + Environment.NewLine, sLog);
			Assert.Null(Stored(2));
		}

		[Fact]
		public void SwitchingOptionsClearsTheOthersAndSavesTheAnnualMaximumOfTheRadioButtons()
		{
			Run("OnClickContextMenuAddRebateGroup", "ebRebateGroupCode=GOLD", "ebEffectiveDate=2026-01-01", "rbPercentageLineItem=true", "ebFixedPercenatge=5");

			// Choosing the fixed amount zeroes the percentage, empties its box, and swaps which of
			// the two boxes is enabled.
			string sLog = Run("rbFixedRebateAmount=true", "OnChangeRebateCalculationOption rbFixedRebateAmount");
			Assert.Equal(0.0, Screen.RebatePercentage);
			Assert.Equal("", Value("ebFixedPercenatge"));
			Assert.Contains("uccRebateInfo_ebFixedRebateAmount enabled True", sLog);
			Assert.Contains("uccRebateInfo_ebFixedPercenatge enabled False", sLog);
			Assert.Contains("uccRebateInfo_ebFixedMaxRebate enabled True", Run("ebFixedRebateAmount=250", "rbFixed=true", "OnChangeMaxRebate rbFixed"));
			Run("ebFixedMaxRebate=900", "OnClickSaveRebateGroup btnSave");
			Assert.Equal(0.0, Stored(2).RebatePercentage);
			Assert.Equal(250m, Stored(2).FixedRebateAmount);
			Assert.Equal(RebateGroupAnnualMax.Fixed, Stored(2).RebateAnnualMaximumOption);

			// Changing the maximum option after a node click, before pressing edit, enables no
			// box.
			sLog = Run("trRebateGroupTree=2", "OnClickNodeID trRebateGroupTree", "rbFormula=true", "OnChangeMaxRebate rbFormula");
			Assert.DoesNotContain("enabled True", sLog);
			Run("InfoEditButtonClicked btnEdit", "rbNone=true", "OnClickSaveRebateGroup btnSave");
			// Choosing no maximum stores the amount as 0, even though 900 was saved before.
			Assert.Equal(RebateGroupAnnualMax.None, Stored(2).RebateAnnualMaximumOption);
			Assert.Equal(0m, Stored(2).RebateAnnualMaximumAmount);
		}
	}//end ScreenTests
}//end namespace Welririx.Billing.Tests
