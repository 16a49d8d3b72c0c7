// Stand-in for the formula popup of the EventMaintenance module, which is not part of this project:
// its view has a box for the formula's key and one for its text, and selecting returns both.
namespace Welririx.EventMaintenance
{
	using Welririx.Core;
	using Welririx.UI.Web;

	public class FormulaPopupApplet : ChildVisualApplet
	{
		protected override string PageUrl
		{
			get { return base.PagePath + "/FormulaPopup.aspx"; }
		}//end PageUrl

		public Result InitView(bool p_bModal, string p_sComponentMoniker, string p_sEventName, int p_iFormulaKey, string p_sTitle, int p_iWidth, int p_iHeight, int p_iOptions)
		{
			return base.OpenModalWindow(PageUrl, p_iWidth, p_iHeight, p_sTitle);
		}//end InitView

		/// <summary>
		/// Closes the popup with { key, text }.
		/// </summary>
		public override Result DefaultSelectRule()
		{
			return base.CloseModalView(new object[] { GetControlValue("ebFormulaKey"), GetControlValue("ebFormulaText") });
		}//end DefaultSelectRule
	}//end FormulaPopupApplet
}//end namespace Welririx.EventMaintenance
