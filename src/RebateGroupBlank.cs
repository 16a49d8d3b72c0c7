/*
 * A user control whose Page_Load handler is empty, so it adds no behaviour beyond the UserControl
 * base class.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Diagnostics;

namespace Welririx.Billing
{
	public class RebateGroupBlank : UserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
