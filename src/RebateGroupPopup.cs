/*
 * A Page subclass from the Welririx framework whose Page_Load handler is empty, so it adds nothing
 * beyond the base page behaviour.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Diagnostics;

namespace Welririx.Billing
{
    public class RebateGroupPopup : Welririx.UI.Web.Controls.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
