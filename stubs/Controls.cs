// Stand-in for the Welririx framework's web controls and page commands. The real framework is not part
// of this project: a control here holds its value, its binding and its decorated name, and a command
// is reported by the host.
namespace Welririx.UI.Web.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using System.Linq;
	using Welririx.Core;
	using Welririx.Diagnostics;

	/// <summary>
	/// A page of an applet; the commands added to it are reported.
	/// </summary>
	public class Page : System.Web.UI.Page
	{
		public Result AddCommand(Command p_objCommand)
		{
			HostLog.Write("command " + p_objCommand);
			return Result.Success;
		}//end AddCommand
	}//end Page

	/// <summary>
	/// A control of a view, created from its tag; Component, Property and Required come from the tag.
	/// </summary>
	public class Control
	{
		public string ID { get; set; }
		public string Component { get; set; }
		public string Property { get; set; }
		public bool Required { get; set; }
		public string DecoratedName { get; internal set; }
		public virtual object Value { get; set; }

		internal virtual void Post(string p_sValue)
		{
			Value = p_sValue;
		}//end Post

		/// <summary>
		/// The text the control shows: a value at its null default shows as empty.
		/// </summary>
		public static string Show(object p_objValue)
		{
			if (p_objValue == null || (p_objValue.GetType().IsValueType && p_objValue.Equals(Activator.CreateInstance(p_objValue.GetType()))))
			{
				return NullDefault.StringDefault;
			}//end if
			if (p_objValue is DateTime)
			{
				return ((DateTime)p_objValue).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
			}//end if
			return Converter.CastToString(p_objValue);
		}//end Show

		public override string ToString()
		{
			return Show(Value);
		}//end ToString
	}//end Control

	public class EditBox : Control
	{
	}//end EditBox

	/// <summary>
	/// Its value is a bool?; checking it unchecks the others of its group.
	/// </summary>
	public class RadioButton : Control
	{
		public bool Checked { get; set; }
		public string GroupName { get; set; }

		public override object Value
		{
			get { return (bool?)Checked; }
			set { Checked = Convert.ToBoolean(value); }
		}//end Value

		internal override void Post(string p_sValue)
		{
			Checked = bool.Parse(p_sValue);
		}//end Post
	}//end RadioButton

	/// <summary>
	/// Holds a view swapped into it.
	/// </summary>
	public class UserControlContainer : Control
	{
		internal object View;
		internal List<Control> Controls = new List<Control>();
	}//end UserControlContainer

	public class TreeSelectionState
	{
		public string ActionNodeId { get; set; }

		public override string ToString()
		{
			return ActionNodeId;
		}//end ToString
	}//end TreeSelectionState

	/// <summary>
	/// A tree; its value is a TreeSelectionState, posted as a node id.
	/// </summary>
	public class Tree : Control
	{
		internal override void Post(string p_sValue)
		{
			Value = new TreeSelectionState { ActionNodeId = p_sValue };
		}//end Post
	}//end Tree

	/// <summary>
	/// The rows of a grid and the ones selected.
	/// </summary>
	public class GridState
	{
		public class GridCell
		{
			public object Value { get; set; }
		}//end GridCell

		public class GridRow
		{
			public Dictionary<string, GridCell> Cells = new Dictionary<string, GridCell>();
		}//end GridRow

		public List<GridRow> Rows = new List<GridRow>();
		public List<GridRow> SelectedRows = new List<GridRow>();

		public Result AddData(DataTable p_dtData, bool p_bAppend)
		{
			return AddData(p_dtData, p_bAppend, p_dtData.Columns.Cast<DataColumn>().Select(objColumn => objColumn.ColumnName));
		}//end AddData

		/// <summary>
		/// Fills a row a record, a cell a column, by the column's name.
		/// </summary>
		internal Result AddData(DataTable p_dtData, bool p_bAppend, IEnumerable<string> p_lstColumns)
		{
			if (!p_bAppend)
			{
				Rows.Clear();
				SelectedRows.Clear();
			}//end if
			foreach (DataRow objRecord in p_dtData.Rows)
			{
				GridRow objRow = new GridRow();
				foreach (string sColumn in p_lstColumns)
				{
					objRow.Cells[sColumn] = new GridCell { Value = objRecord[sColumn] };
				}//end foreach
				Rows.Add(objRow);
			}//end foreach
			return Result.Success;
		}//end AddData

		public override string ToString()
		{
			return string.Concat(Rows.Select((objRow, iIndex) => "\n    " + (SelectedRows.Contains(objRow) ? "*" : " ") + iIndex + ": " + string.Join(" | ", objRow.Cells.Values.Select(objCell => Control.Show(objCell.Value)))));
		}//end ToString
	}//end GridState

	/// <summary>
	/// A grid; its value is a GridState, posted as the index of the row selected.
	/// </summary>
	public class Grid : Control
	{
		public string Columns { get; set; }

		public Grid()
		{
			Value = new GridState();
		}//end Grid

		public Result AddData(DataTable p_dtData, bool p_bAppend)
		{
			return ((GridState)Value).AddData(p_dtData, p_bAppend, Columns.Split(','));
		}//end AddData

		internal override void Post(string p_sValue)
		{
			GridState objState = (GridState)Value;
			objState.SelectedRows = new List<GridState.GridRow> { objState.Rows[int.Parse(p_sValue)] };
		}//end Post
	}//end Grid

	public class TreeNodeWeb
	{
		public TreeNodeWeb(string p_sNodeId, string p_sCaption)
		{
			NodeId = p_sNodeId;
			Caption = p_sCaption;
		}//end TreeNodeWeb

		public string NodeId { get; private set; }
		public string Caption { get; private set; }
		public bool MightHaveChildren { get; set; }
		public string IconUrl { get; set; }

		public override string ToString()
		{
			return NodeId + " \"" + Caption + "\"";
		}//end ToString
	}//end TreeNodeWeb

	/// <summary>
	/// A context menu entry: its caption and the handler it raises.
	/// </summary>
	public class MenuCommand
	{
		private readonly string m_sCaption;
		private readonly string m_sHandler;

		public MenuCommand(string p_sCaption, string p_sHandler)
		{
			m_sCaption = p_sCaption;
			m_sHandler = p_sHandler;
		}//end MenuCommand

		public override string ToString()
		{
			return "\"" + m_sCaption + "\" -> " + m_sHandler;
		}//end ToString
	}//end MenuCommand

	public class MenuCommandCollection : List<MenuCommand>
	{
		public override string ToString()
		{
			return "[" + string.Join(", ", this) + "]";
		}//end ToString
	}//end MenuCommandCollection

	/// <summary>
	/// A command to the browser; reported as its name and arguments.
	/// </summary>
	public abstract class Command
	{
		private readonly object[] m_objArguments;

		protected Command(params object[] p_objArguments)
		{
			m_objArguments = p_objArguments;
		}//end Command

		public override string ToString()
		{
			return GetType().Name + " " + string.Join(" ", m_objArguments);
		}//end ToString
	}//end Command

	public class CmdAddRootTreeNode : Command
	{
		public CmdAddRootTreeNode(string p_sTreeId, TreeNodeWeb p_objNode) : base(p_sTreeId, p_objNode) { }
	}

	public class CmdAddTreeNode : Command
	{
		public CmdAddTreeNode(string p_sTreeId, string p_sParentNodeId, TreeNodeWeb p_objNode) : base(p_sTreeId, p_sParentNodeId, p_objNode) { }
	}

	public class CmdNoMoreTreeNodes : Command
	{
		public CmdNoMoreTreeNodes(string p_sTreeId, string p_sNodeId) : base(p_sTreeId, p_sNodeId) { }
	}

	public class CmdResetNode : Command
	{
		public CmdResetNode(string p_sTreeId, string p_sNodeId) : base(p_sTreeId, p_sNodeId) { }
	}

	public class CmdAddTreeContextMenuCommands : Command
	{
		public CmdAddTreeContextMenuCommands(string p_sTreeId, string p_sNodeId, bool p_bReplace, MenuCommandCollection p_objMenu) : base(p_sTreeId, p_sNodeId, p_objMenu) { }
	}

	public class CmdSetControlAttribute : Command
	{
		public CmdSetControlAttribute(string p_sControl, string p_sAttribute, object p_objValue) : base(p_sControl, p_sAttribute, p_objValue) { }
	}

	public class CmdSetFocus : Command
	{
		public CmdSetFocus(string p_sControl) : base(p_sControl) { }
	}

	public class CmdSetInternalButtonDisabled : Command
	{
		public CmdSetInternalButtonDisabled(string p_sButton, bool p_bDisabled) : base(p_sButton, p_bDisabled) { }
	}
}//end namespace Welririx.UI.Web.Controls
