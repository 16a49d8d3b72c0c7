<%@ Page Language="C#" Inherits="Welririx.Billing.RebateGroupPopup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html>
<body>
	<form runat="server">
		Code <wx:EditBox ID="ebRebateGroupCode" runat="server" />
		Description <wx:EditBox ID="ebDescription" runat="server" />
		<wx:Grid ID="gdRebateGroups" runat="server" Columns="gcRebateGroupKey,gcRebateGroupCode,gcDescription,gcEffectiveDate" />
	</form>
</body>
</html>
