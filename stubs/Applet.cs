// Stand-in for the Welririx applet framework and its host program, which are not part of this project:
// it opens applets by moniker, loads their views from the .aspx/.ascx files, raises their handlers with
// the posted values, binds controls to components and reports what the applets do.
namespace Welririx.UI.Web.Events
{
	using Welririx.Core;

	public delegate Result EventDelegate(params object[] p_objResults);

	/// <summary>
	/// The event being handled: SourceID is the decorated name of the control that raised it.
	/// </summary>
	public class ViewContext
	{
		public string SourceID { get; internal set; }
	}//end ViewContext
}//end namespace Welririx.UI.Web.Events

namespace Welririx.UI.Web
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Configuration;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.ServerApplication;
	using Welririx.Diagnostics;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	public enum PageValidationMode
	{
		DisableFirstValidationFailure
	}

	/// <summary>
	/// The running application: its local strings and its settings (the start's App.config unless a
	/// test gives others).
	/// </summary>
	public static class ServerApplication
	{
		public static readonly LocalStrings Strings = new LocalStrings();
		public static NameValueCollection Settings = ConfigurationManager.AppSettings;
	}//end ServerApplication

	/// <summary>
	/// An applet: a view page, its controls, components, state values and handlers.
	/// </summary>
	public abstract class ChildVisualApplet
	{
		internal AppletHost m_objHost;
		internal EventDelegate m_objCallback;
		private readonly Dictionary<string, object> m_dicState = new Dictionary<string, object>();
		private List<Control> m_lstControls = new List<Control>();

		public Page Page { get; private set; } = new Page();
		public ComponentList CompList { get; } = new ComponentList();
		public ViewContext VContext { get; internal set; } = new ViewContext();
		public PageValidationMode PageValidationMode { get; set; }
		public bool IsClean { get; set; }

		public User CurrentUser
		{
			get { return m_objHost.CurrentUser; }
		}//end CurrentUser

		/// <summary>
		/// The views lie beside the assemblies.
		/// </summary>
		protected string PagePath
		{
			get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
		}//end PagePath

		protected abstract string PageUrl { get; }

		protected internal virtual Result SetDefaultValues()
		{
			return Result.Success;
		}//end SetDefaultValues

		public virtual Result InitView()
		{
			return Result.Success;
		}//end InitView

		protected internal virtual Result InitialLoad()
		{
			return Result.Success;
		}//end InitialLoad

		protected internal virtual void CleanUpStateSettings()
		{
		}//end CleanUpStateSettings

		public virtual Result DefaultSelectRule()
		{
			return Result.Success;
		}//end DefaultSelectRule

		#region State

		public void SaveStateValue(string p_sKey, object p_objValue)
		{
			m_dicState[p_sKey] = p_objValue;
		}//end SaveStateValue

		public object GetStateValue(string p_sKey)
		{
			object objValue;
			return m_dicState.TryGetValue(p_sKey, out objValue) ? objValue : null;
		}//end GetStateValue

		public void ClearStateValue(string p_sKey)
		{
			m_dicState.Remove(p_sKey);
		}//end ClearStateValue

		#endregion State

		#region Views

		protected Result SetViewPage(string p_sUrl)
		{
			Page = (Page)LoadView(p_sUrl, m_lstControls = new List<Control>(), NullDefault.StringDefault);
			HostLog.Write("view " + Path.GetFileName(p_sUrl));
			return Result.Success;
		}//end SetViewPage

		protected Result OpenModalWindow(string p_sUrl, int p_iWidth, int p_iHeight, string p_sTitle)
		{
			Result result = SetViewPage(p_sUrl);
			HostLog.Write(string.Format("modal window {0}x{1} \"{2}\"", p_iWidth, p_iHeight, p_sTitle));
			return result;
		}//end OpenModalWindow

		protected Result SwapView(string p_sContainer, string p_sUrl)
		{
			UserControlContainer objContainer = FindControl(p_sContainer) as UserControlContainer;
			if (objContainer == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "No container " + p_sContainer + ".");
			}//end if
			objContainer.View = LoadView(p_sUrl, objContainer.Controls = new List<Control>(), objContainer.DecoratedName + "_");
			HostLog.Write("swap view " + p_sContainer + " " + Path.GetFileName(p_sUrl));
			return Result.Success;
		}//end SwapView

		protected Result SetViewTabTitle(string p_sTitle)
		{
			HostLog.Write("tab title \"" + p_sTitle + "\"");
			return Result.Success;
		}//end SetViewTabTitle

		protected Result OpenMessageBox(string p_sMessage)
		{
			HostLog.Write("message \"" + p_sMessage + "\"");
			return Result.Success;
		}//end OpenMessageBox

		protected Result LoadLocalString(ref string p_sString, string p_sStringID)
		{
			return ServerApplication.Strings.LoadLocalString(ref p_sString, this, p_sStringID);
		}//end LoadLocalString

		/// <summary>
		/// Creates the view's class named by Inherits, and a control for each control tag.
		/// </summary>
		private static object LoadView(string p_sUrl, List<Control> p_lstControls, string p_sPrefix)
		{
			string sText = File.ReadAllText(p_sUrl);
			foreach (Match objTag in Regex.Matches(sText, @"<\w+:(\w+)([^>]*)>"))
			{
				Type objType = typeof(Control).Assembly.GetType(typeof(Control).Namespace + "." + objTag.Groups[1].Value);
				if (objType != null && typeof(Control).IsAssignableFrom(objType))
				{
					Control objControl = (Control)Activator.CreateInstance(objType);
					foreach (Match objAttribute in Regex.Matches(objTag.Groups[2].Value, "(\\w+)=\"([^\"]*)\""))
					{
						PropertyInfo objProperty = objType.GetProperty(objAttribute.Groups[1].Value);
						if (objProperty != null && objProperty.CanWrite)
						{
							objProperty.SetValue(objControl, Convert.ChangeType(objAttribute.Groups[2].Value, objProperty.PropertyType));
						}//end if
					}//end foreach
					objControl.DecoratedName = p_sPrefix + objControl.ID;
					p_lstControls.Add(objControl);
				}//end if
			}//end foreach
			return Activator.CreateInstance(AppletHost.FindType(Regex.Match(sText, "Inherits=\"([^\"]+)\"").Groups[1].Value));
		}//end LoadView

		#endregion Views

		#region Controls

		/// <summary>
		/// The page's controls and those of the views swapped into it.
		/// </summary>
		internal IEnumerable<Control> AllControls()
		{
			return Walk(m_lstControls);
		}//end AllControls

		private static IEnumerable<Control> Walk(List<Control> p_lstControls)
		{
			return p_lstControls.SelectMany(objControl => new[] { objControl }.Concat(objControl is UserControlContainer ? Walk(((UserControlContainer)objControl).Controls) : Enumerable.Empty<Control>()));
		}//end Walk

		public Control FindControl(string p_sID)
		{
			return AllControls().FirstOrDefault(objControl => objControl.ID == p_sID || objControl.DecoratedName == p_sID);
		}//end FindControl

		/// <summary>
		/// The control whose decorated name is the id or holds it as a whole part.
		/// </summary>
		private Control FindControlContaining(string p_sID)
		{
			return AllControls().FirstOrDefault(objControl => objControl.DecoratedName == p_sID || objControl.DecoratedName.Split('_').Contains(p_sID));
		}//end FindControlContaining

		public string GetDecoratedName(string p_sID)
		{
			Control objControl = FindControl(p_sID);
			return objControl == null ? p_sID : objControl.DecoratedName;
		}//end GetDecoratedName

		public object GetControlValue(string p_sID)
		{
			Control objControl = FindControl(p_sID);
			return objControl == null ? null : objControl.Value;
		}//end GetControlValue

		public object GetControlValueContaining(string p_sID)
		{
			Control objControl = FindControlContaining(p_sID);
			return objControl == null ? null : objControl.Value;
		}//end GetControlValueContaining

		public Result SetControlValue(string p_sID, object p_objValue)
		{
			return SetValue(FindControl(p_sID), p_sID, p_objValue);
		}//end SetControlValue

		public Result SetControlValueContaining(string p_sID, object p_objValue)
		{
			return SetValue(FindControlContaining(p_sID), p_sID, p_objValue);
		}//end SetControlValueContaining

		private Result SetValue(Control p_objControl, string p_sID, object p_objValue)
		{
			if (p_objControl == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "No control " + p_sID + ".");
			}//end if
			p_objControl.Value = p_objValue;
			return Result.Success;
		}//end SetValue

		/// <summary>
		/// A posted value; a radio button checked unchecks the others of its group.
		/// </summary>
		internal void Post(Control p_objControl, string p_sValue)
		{
			p_objControl.Post(p_sValue);
			RadioButton objRadioButton = p_objControl as RadioButton;
			if (objRadioButton != null && objRadioButton.Checked)
			{
				foreach (RadioButton objOther in AllControls().OfType<RadioButton>().Where(objOther => objOther != objRadioButton && objOther.GroupName == objRadioButton.GroupName))
				{
					objOther.Checked = false;
				}//end foreach
			}//end if
		}//end Post

		/// <summary>
		/// False when a required control is empty or a box bound to a number or date holds none.
		/// </summary>
		protected bool ValidatePageControls()
		{
			foreach (Control objControl in AllControls())
			{
				object objComponent, objValue;
				PropertyInfo objProperty = BoundProperty(objControl, out objComponent);
				if ((objControl.Required && objControl.ToString().Length == 0) || (objProperty != null && !TryConvert(objControl.ToString(), objProperty.PropertyType, out objValue)))
				{
					HostLog.Write("not valid: " + objControl.DecoratedName);
					return false;
				}//end if
			}//end foreach
			return true;
		}//end ValidatePageControls

		/// <summary>
		/// The bound controls write their values into their components' properties (bWrite), or show them;
		/// a box holding text that its property can't take keeps it.
		/// </summary>
		internal void Bind(bool p_bWrite)
		{
			foreach (Control objControl in AllControls())
			{
				object objComponent, objValue;
				PropertyInfo objProperty = BoundProperty(objControl, out objComponent);
				if (objProperty != null && TryConvert(objControl.ToString(), objProperty.PropertyType, out objValue))
				{
					if (p_bWrite)
					{
						objProperty.SetValue(objComponent, objValue);
					}//end if
					else
					{
						objControl.Value = Control.Show(objProperty.GetValue(objComponent));
					}//end else
				}//end if
			}//end foreach
		}//end Bind

		private PropertyInfo BoundProperty(Control p_objControl, out object p_objComponent)
		{
			p_objComponent = p_objControl.Component == null ? null : CompList.GetByID(p_objControl.Component);
			return p_objComponent == null ? null : p_objComponent.GetType().GetProperty(p_objControl.Property);
		}//end BoundProperty

		/// <summary>
		/// An empty box gives the null default.
		/// </summary>
		private static bool TryConvert(string p_sText, Type p_objType, out object p_objValue)
		{
			p_objValue = p_objType == typeof(string) ? NullDefault.StringDefault : Activator.CreateInstance(p_objType);
			try
			{
				p_objValue = p_sText.Length == 0 ? p_objValue : Convert.ChangeType(p_sText, p_objType, CultureInfo.InvariantCulture);
				return true;
			}//end try
			catch (FormatException)
			{
				return false;
			}//end catch
			catch (OverflowException)
			{
				return false;
			}//end catch
		}//end TryConvert

		#endregion Controls

		#region Components and child applets

		public object NewComponent(string p_sMoniker, User p_objUser)
		{
			Type objType = AppletHost.FindType(p_sMoniker);
			return objType == null ? null : Activator.CreateInstance(objType);
		}//end NewComponent

		protected Result CallChildApplet(string p_sMoniker, EventDelegate p_objCallback, params object[] p_objArguments)
		{
			return m_objHost.OpenApplet(p_sMoniker, p_objCallback, p_objArguments);
		}//end CallChildApplet

		protected Result CloseModalView(object[] p_objResults)
		{
			return m_objHost.Close(this, p_objResults);
		}//end CloseModalView

		#endregion Components and child applets
	}//end ChildVisualApplet

	/// <summary>
	/// The host: the open applets (the last one is active), their events, and the report of each.
	/// </summary>
	public class AppletHost
	{
		private readonly List<ChildVisualApplet> m_lstApplets = new List<ChildVisualApplet>();

		public User CurrentUser { get; set; } = new User(ServerApplication.Settings["Rights"]);

		public ChildVisualApplet Active
		{
			get { return m_lstApplets.LastOrDefault(); }
		}//end Active

		public Result Open(string p_sMoniker)
		{
			return Run(() => OpenApplet(p_sMoniker, null, new object[0]));
		}//end Open

		/// <summary>
		/// A line of input: "id=value" posts a value to a control of the active applet, "Handler" or
		/// "Handler id" raises that handler from the control id.
		/// </summary>
		public void Execute(string p_sLine)
		{
			int iEquals = p_sLine.IndexOf('=');
			string[] sWords = p_sLine.Split(new[] { ' ' }, 2);
			if (iEquals > 0)
			{
				Post(p_sLine.Substring(0, iEquals), p_sLine.Substring(iEquals + 1));
			}//end if
			else
			{
				Raise(sWords[0], sWords.Length > 1 ? sWords[1] : null);
			}//end else
		}//end Execute

		/// <summary>
		/// A value posted to a control of the active applet.
		/// </summary>
		public void Post(string p_sID, string p_sValue)
		{
			Control objControl = Active.FindControl(p_sID);
			if (objControl == null)
			{
				HostLog.Write("no control " + p_sID);
			}//end if
			else
			{
				Active.Post(objControl, p_sValue);
			}//end else
		}//end Post

		/// <summary>
		/// Raises the active applet's public handler of that name, from the source control.
		/// </summary>
		public Result Raise(string p_sHandler, string p_sSourceID)
		{
			ChildVisualApplet objApplet = Active;
			MethodInfo objHandler = objApplet.GetType().GetMethod(p_sHandler, Type.EmptyTypes);
			if (objHandler == null || objHandler.ReturnType != typeof(Result))
			{
				HostLog.Write("no handler " + p_sHandler);
				return new Result(this, 0, ResultSeverity.Error, "No handler " + p_sHandler + ".");
			}//end if
			return Run(delegate
			{
				objApplet.Bind(true);
				objApplet.VContext = new ViewContext { SourceID = objApplet.GetDecoratedName(p_sSourceID ?? NullDefault.StringDefault) };
				return (Result)objHandler.Invoke(objApplet, null);
			});
		}//end Raise

		/// <summary>
		/// Runs an event, shows the bound values again and reports the values that changed and the errors.
		/// </summary>
		private Result Run(Func<Result> p_objEvent)
		{
			Dictionary<Tuple<ChildVisualApplet, Control>, string> dicBefore = Snapshot();
			Result result = p_objEvent();
			m_lstApplets.ForEach(objApplet => objApplet.Bind(false));
			foreach (KeyValuePair<Tuple<ChildVisualApplet, Control>, string> objValue in Snapshot())
			{
				string sBefore;
				if (dicBefore.TryGetValue(objValue.Key, out sBefore) ? sBefore != objValue.Value : objValue.Value.Length > 0)
				{
					HostLog.Write("value " + objValue.Key.Item2.DecoratedName + " = " + (objValue.Value.Length > 0 ? objValue.Value : "(empty)"));
				}//end if
			}//end foreach
			if (!result.IsSuccess)
			{
				HostLog.Write("error " + result);
			}//end if
			return result;
		}//end Run

		private Dictionary<Tuple<ChildVisualApplet, Control>, string> Snapshot()
		{
			return m_lstApplets.SelectMany(objApplet => objApplet.AllControls().Select(objControl => Tuple.Create(objApplet, objControl))).ToDictionary(objKey => objKey, objKey => objKey.Item2.ToString());
		}//end Snapshot

		/// <summary>
		/// Creates the applet by moniker, then SetDefaultValues, the InitView that fits the arguments
		/// and InitialLoad; the applet is active until it closes.
		/// </summary>
		internal Result OpenApplet(string p_sMoniker, EventDelegate p_objCallback, object[] p_objArguments)
		{
			ChildVisualApplet objApplet = (ChildVisualApplet)Activator.CreateInstance(FindType(p_sMoniker));
			objApplet.m_objHost = this;
			objApplet.m_objCallback = p_objCallback;
			m_lstApplets.Add(objApplet);
			Result result = objApplet.SetDefaultValues();
			MethodInfo objInitView = objApplet.GetType().GetMethods().First(objMethod => objMethod.Name == "InitView"
				&& objMethod.GetParameters().Length == p_objArguments.Length
				&& objMethod.GetParameters().Zip(p_objArguments, (objParameter, objArgument) => objArgument == null ? !objParameter.ParameterType.IsValueType : objParameter.ParameterType.IsInstanceOfType(objArgument)).All(bFits => bFits));
			result += (Result)objInitView.Invoke(objApplet, p_objArguments);
			result += objApplet.InitialLoad();
			return result;
		}//end OpenApplet

		/// <summary>
		/// Closes the applet and calls its parent back with the results.
		/// </summary>
		internal Result Close(ChildVisualApplet p_objApplet, object[] p_objResults)
		{
			p_objApplet.CleanUpStateSettings();
			m_lstApplets.Remove(p_objApplet);
			HostLog.Write("closed " + p_objApplet.GetType().Name);
			return p_objApplet.m_objCallback(p_objResults);
		}//end Close

		/// <summary>
		/// The type of that full name, from the assemblies loaded or named by a part of it.
		/// </summary>
		internal static Type FindType(string p_sName)
		{
			Func<Type> objLoadedType = () => AppDomain.CurrentDomain.GetAssemblies().Select(objAssembly => objAssembly.GetType(p_sName)).FirstOrDefault(objType => objType != null);
			for (string sAssembly = p_sName; objLoadedType() == null && sAssembly.Contains('.'); )
			{
				sAssembly = sAssembly.Substring(0, sAssembly.LastIndexOf('.'));
				try
				{
					Assembly.Load(sAssembly);
				}//end try
				catch (IOException)
				{
				}//end catch
			}//end for
			return objLoadedType();
		}//end FindType
	}//end AppletHost
}//end namespace Welririx.UI.Web
