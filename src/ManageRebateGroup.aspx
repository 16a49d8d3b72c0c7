<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html>
<body>
	<form runat="server">
		<wx:Tree ID="trRebateGroupTree" runat="server" />
		<wx:UserControlContainer ID="uccRebateInfo" runat="server" />
	</form>
</body>
</html>
