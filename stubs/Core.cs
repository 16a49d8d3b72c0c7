// Stand-in for the Welririx framework's core types (results, null defaults, conversions, components,
// the signed-in user, local strings and the host's report). The real framework is not part of this project.
namespace Welririx.Core
{
	using System;
	using System.Globalization;

	/// <summary>
	/// How bad a result is; a result that found nothing is still a success.
	/// </summary>
	public enum ResultSeverity
	{
		Success,
		NoDataFound,
		Error
	}

	/// <summary>
	/// Outcome of an operation; adding two results keeps the worst.
	/// </summary>
	public class Result
	{
		private readonly object m_objSource;
		private readonly long m_lCode;
		private readonly ResultSeverity m_eSeverity;
		private readonly string m_sMessage;

		public Result(object p_objSource, long p_lCode, ResultSeverity p_eSeverity, string p_sMessage)
		{
			m_objSource = p_objSource;
			m_lCode = p_lCode;
			m_eSeverity = p_eSeverity;
			m_sMessage = p_sMessage;
		}//end Result

		public static Result Success
		{
			get { return new Result(null, 0, ResultSeverity.Success, NullDefault.StringDefault); }
		}//end Success

		public bool IsSuccess
		{
			get { return m_eSeverity != ResultSeverity.Error; }
		}//end IsSuccess

		public bool IsNoDataFound
		{
			get { return m_eSeverity == ResultSeverity.NoDataFound; }
		}//end IsNoDataFound

		public static Result operator +(Result p_objLeft, Result p_objRight)
		{
			return (p_objRight != null && p_objRight.m_eSeverity > p_objLeft.m_eSeverity) ? p_objRight : p_objLeft;
		}//end operator +

		public override string ToString()
		{
			return string.Format("{0} {1} from {2}: {3}", m_eSeverity, m_lCode, m_objSource == null ? "?" : m_objSource.GetType().Name, m_sMessage);
		}//end ToString
	}//end Result

	/// <summary>
	/// The values that stand for "not set".
	/// </summary>
	public static class NullDefault
	{
		public const string StringDefault = "";
		public const int IntDefault = 0;
		public const double DoubleDefault = 0;
		public const decimal DecimalDefault = 0;
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
	}//end NullDefault

	/// <summary>
	/// Lenient conversions: null and text that is no number give the null default.
	/// </summary>
	public static class Converter
	{
		public static int CastToInt(object p_objValue)
		{
			int iValue;
			return int.TryParse(CastToString(p_objValue), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue) ? iValue : NullDefault.IntDefault;
		}//end CastToInt

		public static string CastToString(object p_objValue)
		{
			return Convert.ToString(p_objValue, CultureInfo.InvariantCulture) ?? NullDefault.StringDefault;
		}//end CastToString
	}//end Converter
}//end namespace Welririx.Core

namespace Welririx.Core.Data
{
	public enum OrderByDirection
	{
		Ascending,
		Descending
	}
}//end namespace Welririx.Core.Data

namespace Welririx.Core.Business
{
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// The components of an applet, by id.
	/// </summary>
	public class ComponentList
	{
		private readonly Dictionary<string, object> m_dicComponents = new Dictionary<string, object>();

		public void Add(object p_objComponent, string p_sID)
		{
			m_dicComponents[p_sID] = p_objComponent;
		}//end Add

		public object GetByID(string p_sID)
		{
			object objComponent;
			return m_dicComponents.TryGetValue(p_sID, out objComponent) ? objComponent : null;
		}//end GetByID
	}//end ComponentList

	/// <summary>
	/// Sign-in stand-in: the user holds the access ids given to it, and no others.
	/// </summary>
	public class User
	{
		private readonly HashSet<int> m_setRights;

		public User(string p_sRights)
		{
			m_setRights = new HashSet<int>((p_sRights ?? "").Split(',').Select(Converter.CastToInt));
		}//end User

		public bool HasAccess(int p_iAccessID)
		{
			return m_setRights.Contains(p_iAccessID);
		}//end HasAccess
	}//end User
}//end namespace Welririx.Core.Business

namespace Welririx.Core.ServerApplication
{
	using System;
	using System.Resources;

	/// <summary>
	/// Looks up an applet's local strings in the resources named after its class.
	/// </summary>
	public class LocalStrings
	{
		public Result LoadLocalString(ref string p_sString, object p_objApplet, string p_sStringID)
		{
			Type objType = p_objApplet.GetType();
			string sValue = null;
			try
			{
				sValue = new ResourceManager(objType.FullName, objType.Assembly).GetString(p_sStringID);
			}//end try
			catch (MissingManifestResourceException)
			{
			}//end catch
			if (sValue == null)
			{
				return new Result(this, 0, ResultSeverity.NoDataFound, "No local string " + p_sStringID + " for " + objType.Name + ".");
			}//end if
			p_sString = sValue;
			return Result.Success;
		}//end LoadLocalString

		public string LoadLocalString(string p_sStringID, object p_objApplet)
		{
			string sValue = p_sStringID;
			LoadLocalString(ref sValue, p_objApplet, p_sStringID);
			return sValue;
		}//end LoadLocalString

		public string LoadLocalString(string p_sStringID, object p_objApplet, string p_sArgument)
		{
			return string.Format(LoadLocalString(p_sStringID, p_objApplet), p_sArgument);
		}//end LoadLocalString
	}//end LocalStrings
}//end namespace Welririx.Core.ServerApplication

namespace Welririx.Diagnostics
{
	using System;
	using System.IO;

	/// <summary>
	/// Where the host reports what the applets do.
	/// </summary>
	public static class HostLog
	{
		public static TextWriter Writer = Console.Out;

		public static void Write(string p_sLine)
		{
			Writer.WriteLine(p_sLine);
		}//end Write
	}//end HostLog
}//end namespace Welririx.Diagnostics
