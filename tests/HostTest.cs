[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Billing.Tests
{
	using System;
	using System.Collections.Specialized;
	using System.Globalization;
	using System.IO;
	using System.Threading;
	using Welririx.Diagnostics;
	using Welririx.UI.Web;
	using Xunit;

	/// <summary>
	/// Opens the screen in the host as the start does, on a data file of its own, with all rights.
	/// </summary>
	public abstract class HostTest : IDisposable
	{
		protected readonly string m_sDataFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
		protected readonly StringWriter m_objLog = new StringWriter();
		protected AppletHost m_objHost;

		protected HostTest()
		{
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			ServerApplication.Settings = new NameValueCollection { { "RebateGroupDataFile", m_sDataFile }, { "Rights", "34502,34504,34505,34523" } };
			HostLog.Writer = m_objLog;
			m_objHost = new AppletHost();
			m_objHost.Open("Welririx.Billing.ManageRebateGroupApplet");
		}//end HostTest

		public void Dispose()
		{
			File.Delete(m_sDataFile);
		}//end Dispose

		/// <summary>
		/// Gives the host the lines, as the start does, and returns what it reported.
		/// </summary>
		protected string Run(params string[] p_sLines)
		{
			m_objLog.GetStringBuilder().Clear();
			foreach (string sLine in p_sLines)
			{
				m_objHost.Execute(sLine);
			}//end foreach
			Assert.DoesNotMatch("(?m)^(error|no |exception)", m_objLog.ToString());
			return m_objLog.ToString();
		}//end Run

		/// <summary>
		/// Creates a group through the screen and returns its key.
		/// </summary>
		protected int Create(string p_sCode, string p_sEffectiveDate, params string[] p_sLines)
		{
			Run("OnClickContextMenuAddRebateGroup", "ebRebateGroupCode=" + p_sCode, "ebEffectiveDate=" + p_sEffectiveDate);
			Run(p_sLines);
			Run("OnClickSaveRebateGroup btnSave");
			return Screen.RebateGroupKey;
		}//end Create

		/// <summary>
		/// The screen's rebate group component.
		/// </summary>
		protected IRebateGroup Screen
		{
			get { return (IRebateGroup)m_objHost.Active.CompList.GetByID("RebateGroup"); }
		}//end Screen

		/// <summary>
		/// The stored group of that key, or null.
		/// </summary>
		protected static RebateGroup Stored(int p_iKey)
		{
			RebateGroup objRebateGroup = new RebateGroup { RebateGroupKey = p_iKey };
			return objRebateGroup.LoadByKey().IsNoDataFound ? null : objRebateGroup;
		}//end Stored

		protected object Value(string p_sID)
		{
			return m_objHost.Active.GetControlValue(p_sID);
		}//end Value
	}//end HostTest
}//end namespace Welririx.Billing.Tests
