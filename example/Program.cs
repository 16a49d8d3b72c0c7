namespace Welririx.Billing.Example
{
	using System;
	using Welririx.UI.Web;

	/// <summary>
	/// The start: opens the rebate group screen in the host, then gives it standard input a line each.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			AppletHost objHost = new AppletHost();
			objHost.Open("Welririx.Billing.ManageRebateGroupApplet");

			string sLine;
			while ((sLine = Console.ReadLine()) != null)
			{
				sLine = sLine.Trim();
				if (sLine.Length == 0)
				{
					continue;
				}//end if

				Console.WriteLine("> " + sLine);
				try
				{
					objHost.Execute(sLine);
				}//end try
				catch (Exception e)
				{
					Console.WriteLine("exception " + e.GetBaseException().Message);
				}//end catch
			}//end while
		}//end Main
	}//end Program
}//end namespace Welririx.Billing.Example
