<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<%-- Stand-in view of the formula popup of the EventMaintenance module, which is not part of this project. --%>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html>
<body>
	<form runat="server">
		Formula key <wx:EditBox ID="ebFormulaKey" runat="server" />
		Formula <wx:EditBox ID="ebFormulaText" runat="server" />
	</form>
</body>
</html>
