<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<fieldset>
	Code <wx:EditBox ID="ebRebateGroupCode" runat="server" Component="RebateGroup" Property="Code" Required="true" />
	Effective date <wx:EditBox ID="ebEffectiveDate" runat="server" Component="RebateGroup" Property="EffectiveDate" Required="true" />
	Description <wx:EditBox ID="ebDescription" runat="server" Component="RebateGroup" Property="Description" />
	Comments <wx:EditBox ID="HTMLComments" runat="server" Component="RebateGroup" Property="Comments" />
</fieldset>
<fieldset>
	<wx:RadioButton ID="rbPercentageLineItem" runat="server" GroupName="RebateCalculation" /> Percentage of line item
	<wx:EditBox ID="ebFixedPercenatge" runat="server" Component="RebateGroup" Property="RebatePercentage" />
	<wx:RadioButton ID="rbFormulaPercentage" runat="server" GroupName="RebateCalculation" /> Percentage by formula
	<wx:EditBox ID="ebFormulaPercenatge" runat="server" />
	<wx:RadioButton ID="rbFixedRebateAmount" runat="server" GroupName="RebateCalculation" /> Flat rebate amount
	<wx:EditBox ID="ebFixedRebateAmount" runat="server" Component="RebateGroup" Property="FixedRebateAmount" />
	<wx:RadioButton ID="rdFixedRebateAmountFormula" runat="server" GroupName="RebateCalculation" /> Flat rebate amount by formula
	<wx:EditBox ID="ebFixedRebateAmountFormula" runat="server" />
</fieldset>
<fieldset>
	<wx:RadioButton ID="rbNone" runat="server" GroupName="AnnualMaximum" /> No annual maximum
	<wx:RadioButton ID="rbFixed" runat="server" GroupName="AnnualMaximum" /> Fixed annual maximum
	<wx:EditBox ID="ebFixedMaxRebate" runat="server" Component="RebateGroup" Property="RebateAnnualMaximumAmount" />
	<wx:RadioButton ID="rbFormula" runat="server" GroupName="AnnualMaximum" /> Annual maximum by formula
	<wx:EditBox ID="ebFormula" runat="server" />
</fieldset>
