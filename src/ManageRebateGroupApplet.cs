namespace Welririx.Billing
{
	using System;
	using System.Web;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Core.ServerApplication;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	/// <summary>
	/// Applet to Manage a Rebate Group.
	/// </summary>
	public class ManageRebateGroupApplet : ChildVisualApplet
	{
		#region Enumeration

		/// <summary>
		/// Enumration to indicated Mode Adding\Editing\No record found. Used when Saving data.
		/// </summary>
		public enum RebateGroupMode
		{
			/// <summary>
			/// CREATE is set by the add menu. MODIFY is set by the modify menu and the edit button.
			/// NONE is set after the initial load, a node click and a save. The option handlers
			/// enable fields only outside NONE.
			/// </summary>
			CREATE,
			MODIFY,
			NONE
		}

		#endregion

		#region Page Url

		/// <summary>
		/// Property to get teh Page URL.
		/// </summary>
		/// <value>The page URL.</value>
		protected override string PageUrl
		{
			get
			{
				return (base.PagePath + "/" + m_PAGENAME);
			}//end get
		}//end PageUrl

		#endregion

		#region View opration

		/// <summary>
		/// Clean Up State Settings.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			// The mode is cleared before the base cleanup runs.
			this.ClearStateValue(m_SVREBATEGROUPMODE);
			base.CleanUpStateSettings();
		}//end void CleanUpStateSettings

		#endregion

		#region Defualt Values & Init Overrides

		/// <summary>
		/// Set the default values.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// *	Create Rebate Group component.
		/// </remarks>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			// The validation mode is set before the base defaults run.
			base.PageValidationMode = PageValidationMode.DisableFirstValidationFailure;
			result += base.SetDefaultValues();

			if (result.IsSuccess)
			{
				//Add the rebat group componnet.
				IRebateGroup objRebateGroup = base.NewComponent(m_REBATEGROUPMoniker, base.CurrentUser) as IRebateGroup;
				if (objRebateGroup != null)
				{
					// The component is registered under m_REBATEGROUP, and every handler fetches
					// it by this ID. If creation returns null, nothing is added and the handlers
					// report a null component error.
					base.CompList.Add(objRebateGroup, m_REBATEGROUP);
				}//end if		
			}//end if

			return result;
		}//end Result SetDefaultValues

		/// <summary>
		/// Init the View.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// *	Sets the view page.
		/// </remarks>
		public override Result InitView()
		{
			Result result = Result.Success;

			result += base.SetViewPage(this.PageUrl);

			return result;
		}//end Result InitView

		#endregion Init\Defualt Values

		#region InitialLoad

		/// <summary>
		/// This displays the main Manage Rebate Group screen in the Main area.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Sets the Tab TItle
		/// *	Add node to the tree
		/// *	Fill the tree with Rebate Groups.
		/// </remarks>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result += base.InitialLoad();
			if (result.IsSuccess)
			{
				//Set the Tab Title
				string sTabTitle = m_TABTITLE;
				// m_TABTITLE is passed both as the starting text and as the string ID, so the ID
				// shows when no local string exists.
				result += ServerApplication.Strings.LoadLocalString(ref sTabTitle, this, m_TABTITLE);
				if (result.IsSuccess)
				{
					result += base.SetViewTabTitle(sTabTitle);
				}//end if
			}//end if

			//Add root node
			if (result.IsSuccess)
			{
				result += AddRootNode();
			}//end if

			//Render tree
			if (result.IsSuccess)
			{
				// After the tree is rendered the mode starts as NONE, so the option handlers only
				// disable fields until create or modify is chosen.
				result += RenderRebateGroupTree();

				//Set the state.
				this.SaveStateValue(m_SVREBATEGROUPMODE, RebateGroupMode.NONE);
			}//end if

			return result;
		}//end Result InitialLoad

		#endregion InitialLoad

		#region Public callback methods
		/// <summary>
		/// Invoke web service to remove the Rebate Group.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Get the selected Rebate Group from the tree view.
		/// *	Load the Rebate group based on the key from tree node ID
		/// *	Remove the record
		/// *	Refresh the tree
		/// *	Disable the save\edit\cancel button
		/// *	Render the Rebate Group Blank Page
		/// </remarks>
		public Result OnClickContextMenuRemoveRebateGroup()
		{
			Result result = Result.Success;

			IRebateGroup objRebateGroup = this.CompList.GetByID(m_REBATEGROUP) as IRebateGroup;
			if (objRebateGroup != null)
			{
				string sSelectedNodeID = NullDefault.StringDefault;
				result += GetSelectedNode(out sSelectedNodeID);

				if (result.IsSuccess)
				{
					//Remove the rebate group.
					if (!sSelectedNodeID.Equals(m_ROOTNODEID))
					{
						// The node ID is the group key. The record is loaded first so that the
						// removal works on the full stored group.
						objRebateGroup.RebateGroupKey = Converter.CastToInt(sSelectedNodeID);
						result += objRebateGroup.LoadByKey();
						//Invoke Web Service
						if (result.IsSuccess)
						{
							result += objRebateGroup.RemoveRebateGroup();
						}//end if
					}//end if

					//Render the tree
					if (result.IsSuccess)
					{
						// This is also reached when the root was selected. In that case no record
						// is removed, but the tree is still refreshed and the blank page shown.
						result += Page.AddCommand(new CmdResetNode(m_TREEREBATEGROUPTreeId, m_ROOTNODEID));
					}//end if

					if (result.IsSuccess)
					{
						result += RenderRebateGroupTree();
					}//end if

					if (result.IsSuccess)
					{

						// Save, edit and cancel are all disabled.
						result += ChangeButtonState(true, true);

					}//end if

					if (result.IsSuccess)
					{
						result += SwapPageInContainer(m_REBATEGROUPBLANKPage);

					}
				}
			}//end if

			return result;
		}//end Result OnClickContextMenuRemoveRebateGroup

		/// <summary>
		/// This function is used to cancel the information for Node.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Clears the fields.
		/// *	Render the Rebate Group blank page.
		/// *	Disable the save button
		/// </remarks>
		public Result OnClickCancelNodeInformation()
		{
			Result result = Result.Success;

			IRebateGroup objRebateGroup = this.CompList.GetByID(m_REBATEGROUP) as IRebateGroup;
			if (objRebateGroup != null)
			{
				result += objRebateGroup.Clear();
				if (result.IsSuccess)
				{
					result += SwapPageInContainer(m_REBATEGROUPBLANKPage);
				}//end if

				if (result.IsSuccess)
				{
					result += ChangeButtonState(true, true);
				}//end if
			}//end if
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null object Rebate Group in CompList in OnClickCancelNodeInformation().");	
			}//end else

			return result;
		}//end Result OnClickCancelNodeInformation

		/// <summary>
		/// This function is used to display the Rebate group percentage calc Popup.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Open the Rebate Percentage Formula Popup.
		/// </remarks>
		public Result OnClickRebatePercentageFormulaPopup()
		{
			Result result = Result.Success;

			// The event name tells the popup which formula is being picked. The three popup
			// handlers differ only in this name, and all of them close through
			// OnRebateGroupFormulaPopupClose.
			result += CallChildApplet(m_FORMULAPOPUPAPPLETMoniker, new EventDelegate(OnRebateGroupFormulaPopupClose), true, m_REBATEGROUPMoniker, m_EVTNAME, -1, ServerApplication.Strings.LoadLocalString(m_FORMULAPOPUP, this), 0, 0, 0);

			return result;
		}//end Result OnClickRebatePercentageFormulaPopup

		/// <summary>
		/// This function is used to display the Rebate group flat rebate attribute Popup.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Open the Rebate Flat rebate amount Formula Popup.
		/// </remarks>
		public Result OnClickFlatRebateAmountFormulaPopup()
		{
			Result result = Result.Success;

			result += CallChildApplet(m_FORMULAPOPUPAPPLETMoniker, new EventDelegate(OnRebateGroupFormulaPopupClose), true, m_REBATEGROUPMoniker, m_FLATREBATEEVTNAME, -1, ServerApplication.Strings.LoadLocalString(m_FORMULAPOPUP, this), 0, 0, 0);

			return result;
		}//end Result OnClickFlatRebateAmountFormulaPopup

		/// <summary>
		/// This function is used to display the max rebate group calc Popup.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Open the Max Rebate Formula Popup.
		/// </remarks>
		public Result OnClickMaxRebateFormulaPopup()
		{
			Result result = Result.Success;

			result += CallChildApplet(m_FORMULAPOPUPAPPLETMoniker, new EventDelegate(OnRebateGroupFormulaPopupClose), true, m_REBATEGROUPMoniker, m_MAXREBATEEVTNAME, -1, ServerApplication.Strings.LoadLocalString(m_FORMULAPOPUP, this), 0, 0, 0);

			return result;
		}//end Result OnClickMaxRebateFormulaPopup

		/// <summary>
		/// Handles the closing of the formula popup.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Get the page params from the formula popup window.
		/// *	Based on the Source id update the appropriate fileds.
		/// </remarks>
		public Result OnRebateGroupFormulaPopupClose(params Object[] p_objFormulaPopupResults)
		{
			Result result = Result.Success;

			// Only a result of exactly two items is handled: the formula key, then the formula
			// text. Anything else is ignored and success is returned.
			if (p_objFormulaPopupResults != null && p_objFormulaPopupResults.Length == 2)
			{
				int iFormulaKey = Converter.CastToInt(p_objFormulaPopupResults[0]);
				string sFormulaText = Converter.CastToString(p_objFormulaPopupResults[1]);
				IRebateGroup objRebateGroup = this.CompList.GetByID(m_REBATEGROUP) as IRebateGroup;
				if (objRebateGroup != null)
				{
					// The control that opened the popup decides which formula receives the key.
					// Only the key is stored on the component; the text is only shown in the box.
					// A source that matches none of the three boxes changes nothing.
					if (VContext.SourceID.Equals(GetDecoratedName(m_FORMULAPERCENTAGEEditBox)))
					{
						objRebateGroup.RebatePercentageFormula.HandlerKey = iFormulaKey;
						result += SetControlValue(VContext.SourceID, sFormulaText);
					}//end if
					else if (VContext.SourceID.Equals(GetDecoratedName(m_MAXREBATEFORMULAEditBox)))
					{
						objRebateGroup.RebateAnnualMaximumFormula.HandlerKey = iFormulaKey;
						result += SetControlValue(VContext.SourceID, sFormulaText);
					}//end if
					else if (VContext.SourceID.Equals(GetDecoratedName(m_FORMULAFIXEDREBATEAMOUNTEditBox)))
					{
						objRebateGroup.FixedRebateAmountFormula.HandlerKey = iFormulaKey;
						result += SetControlValue(VContext.SourceID, sFormulaText);
					}//end if
				}//end if
				else
				{
					result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null object RebateGroup in CompList in OnRebateGroupFormulaPopupClose().");
				}//end else
			}//end if

			return result;
		}//end Result OnRebateGroupFormulaPopupClose

		/// <summary>
		/// Invoke web service to get the Rebate Group information based on the Key from tree node Id
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Get the selected Rebate Group from the tree view.
		/// * 	Load the Rebate Group information in detail manager based on the NodeID.
		/// *	Set the state to None.
		/// *	Set the Controls based on the stored Data.
		/// *	Enable\Disable the save\edit\cancel button
		/// *	Enable\Disable the fields of page (for /NONE/CREATE/MODIFY);
		/// </remarks>
		public Result OnClickNodeID()
		{
			Result result = Result.Success;

			IRebateGroup objRebateGroup = this.CompList.GetByID(m_REBATEGROUP) as IRebateGroup;
			if (objRebateGroup != null)
			{
				string sSelectedNodeID = NullDefault.StringDefault;
				result += GetSelectedNode(out sSelectedNodeID);
				if (result.IsSuccess)
				{
					// The mode is set to NONE before anything is loaded, so a later failure still
					// leaves the applet out of create or modify mode.
					this.SaveStateValue(m_SVREBATEGROUPMODE, RebateGroupMode.NONE);
					//Get the record
					if (!sSelectedNodeID.Equals(m_ROOTNODEID))
					{
						objRebateGroup.RebateGroupKey = Converter.CastToInt(sSelectedNodeID);
						result += objRebateGroup.LoadByKey();

						//Swap the control
						if (result.IsSuccess)
						{
							result += SwapPageInContainer(m_REBATEGROUPINFORMATIONPAGE);
						}//end if

						if (result.IsSuccess)
						{
							result += SetControlsInSavedState(objRebateGroup);
						}//end if

						if (result.IsSuccess)
						{
							// Users who pass this access check get the edit button. All others get
							// save, edit and cancel disabled.
							if (CurrentUser.HasAccess(34523))
							{
								result += ChangeButtonState(true, false);
							}//end if
							else
							{
								result += ChangeButtonState(true, true);
							}//end else

							//Disable the fields.
							result += EnableOrDisableControls(false);
						}//end if
					}//end if
					else
					{
						// For the root node there is no record, so all three buttons are disabled
						// and the blank page is shown.
						result += ChangeButtonState(true, true);
						if (result.IsSuccess)
						{
							result += SwapPageInContainer(m_REBATEGROUPBLANKPage);
						}//end if
					}//end else
				}//end if
			}//end if
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null object RebateGroup in CompList in OnClickNodeID().");	
			}//end else

			return result;
		}//end Result OnClickNodeID

		/// <summary>
		/// Set the controls on the rebate group information based on the edit buttun clicked.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Enable All the Fields.
		/// *	Disable the Key Filed.
		/// *	DIsable\Enable the appropriate fields.
		/// </remarks>
		public Result InfoEditButtonClicked()
		{
			Result result = Result.Success;

			// This runs while the stored mode is still whatever it was before; MODIFY is saved
			// only afterwards. The component-based disables below then narrow the editable
			// calculation fields.
			result += EnableOrDisableControls(true);

			if (result.IsSuccess)
			{
				result += ChangeButtonState(false, true);

				//Disable the rebate code.
				result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_REBATECODEEditBox), "enabled", false));

				this.SaveStateValue(m_SVREBATEGROUPMODE, RebateGroupMode.MODIFY);
			}//end if

			//Depending on the precentage set the value of the file.
			if (result.IsSuccess)
			{
				IRebateGroup objRebateGroup = this.CompList.GetByID(m_REBATEGROUP) as IRebateGroup;
				if (objRebateGroup != null)
				{
					//Handle the rebate calc fields.
					if (objRebateGroup.RebatePercentageFormula.HandlerKey > 1)
					{
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDPERCENTAGEEditBox), "enabled", false));
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDREBATEAMOUNTEditBox), "enabled", false));
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAFIXEDREBATEAMOUNTEditBox), "enabled", false));
					}//end if
					else if (objRebateGroup.FixedRebateAmount > NullDefault.DecimalDefault)
					{
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAPERCENTAGEEditBox), "enabled", false));
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDPERCENTAGEEditBox), "enabled", false));
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAFIXEDREBATEAMOUNTEditBox), "enabled", false));
					}//end if
					else if (objRebateGroup.FixedRebateAmountFormula.HandlerKey > 1)
					{
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAPERCENTAGEEditBox), "enabled", false));
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDPERCENTAGEEditBox), "enabled", false));
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDREBATEAMOUNTEditBox), "enabled", false));
					}//end if
					else
					{
						// This covers both a fixed percentage and a record with no calculation
						// set. In either case only the fixed percentage box stays enabled.
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAPERCENTAGEEditBox), "enabled", false));	
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDREBATEAMOUNTEditBox), "enabled", false));
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAFIXEDREBATEAMOUNTEditBox), "enabled", false));
					}//end else

					//Handle the max rebate calc fields.
					if (objRebateGroup.RebateAnnualMaximumOption.Equals(RebateGroupAnnualMax.Fixed))
					{
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_MAXREBATEFORMULAEditBox), "enabled", false));
					}//end if
					else if (objRebateGroup.RebateAnnualMaximumOption.Equals(RebateGroupAnnualMax.Formula))
					{
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDMAXREBATEEditBox), "enabled", false));
					}//end else
					else if (objRebateGroup.RebateAnnualMaximumOption.Equals(RebateGroupAnnualMax.None))
					{
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDMAXREBATEEditBox), "enabled", false));
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_MAXREBATEFORMULAEditBox), "enabled", false));
					}//end if
				}//end if
				else
				{
					result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null object RebateGroup in CompList in InfoEditButtonClicked().");	
				}//end else
			}//end if

			return result;
		}//end Result InfoEditButtonClicked

		/// <summary>
		/// Displays the popup window to select the Rebate Group Code.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Display the RebateGroup Code popup.
		/// </remarks>
		public Result OnClickPopupRebateGroup()
		{
			Result result = Result.Success;

			IRebateGroup objRebateGroup = this.CompList.GetByID(m_REBATEGROUP) as IRebateGroup;
			if (objRebateGroup != null)
			{
				result += CallChildApplet(m_REBATEGROUPPOPUPAPPLETMoniker, new EventDelegate(OnCloseSetRebateGroupCode), objRebateGroup.Code);
			}//end if
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null object RebateGroup in CompList in OnClickPopupRebateGroup().");	
			}//end else

			return result;
		}//end Result OnClickPopupRebateGroup

		/// <summary>
		/// Used to get the grstate
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Get the state from GridState.
		/// *	Set the field.
		/// </remarks>
		public Result OnCloseSetRebateGroupCode(params Object[] p_objRebateGroupCodeGridState)
		{
			Result result = Result.Success;

			// An empty result or no selected row leaves the code unchanged. Only the first
			// selected row is read.
			if (p_objRebateGroupCodeGridState.Length > 0)
			{
				GridState popupGridState = p_objRebateGroupCodeGridState[0] as GridState;
				if (popupGridState != null && popupGridState.SelectedRows.Count > 0)
				{
					IRebateGroup objRebateGroup = this.CompList.GetByID(m_REBATEGROUP) as IRebateGroup;
					if (objRebateGroup != null)
					{
						GridState.GridRow newRow = popupGridState.SelectedRows[0];
						// The cell name must match the column of the popup grid.
						objRebateGroup.Code = Converter.CastToString(newRow.Cells["gcRebateGroupCode"].Value);
					}//end if
					else
					{
						result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null object RebateGroup in CompList in OnCloseSetRebateGroupCode().");	
					}//end else
				}//end if
			}//end if

			return result;
		}//end Result OnCloseSetRebateGroupCode

		/// <summary>
		/// Used to set the DIsable\enable fields based on the option selection.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Based on the selected rebate calculation option enable\disable the fields.
		/// *	Clear the values of the options not selected.
		/// </remarks>
		public Result OnChangeRebateCalculationOption()
		{
			Result result = Result.Success;

			IRebateGroup objRebateGroup = this.CompList.GetByID(m_REBATEGROUP) as IRebateGroup;
			if (objRebateGroup != null)
			{
				// Values are read from the posted radio buttons, not from the component. A value
				// that is not a bool gives null, which counts as not selected.
				bool? IsFixedPercentageLineItem = GetControlValueContaining(m_FIXEDPCTLINEITEMRadioButton) as bool?;
				bool? IsFormulaPercentageLineItem = GetControlValueContaining(m_FORMULAPCTLINEITEMRadioButton) as bool?;
				bool? IsFixedRebateAmount = GetControlValueContaining(m_FIXEDREBATEAMOUNTRadioButton) as bool?;
				bool? IsFormulaFixedRebateAmount = GetControlValueContaining(m_FORMULAFIXEDREBATEAMOUNTRadioButton) as bool?;
				// Without a stored mode nothing happens, not even the clearing of values below.
				if (GetStateValue(m_SVREBATEGROUPMODE) != null)
				{
					RebateGroupMode mode = (RebateGroupMode)GetStateValue(m_SVREBATEGROUPMODE);

					if (IsFixedPercentageLineItem.HasValue && IsFixedPercentageLineItem.Value.Equals(true))
					{
						// Choosing an option clears the values of the other three on the
						// component, so only one calculation method is kept on save.
						result += objRebateGroup.RebatePercentageFormula.Clear();
						objRebateGroup.FixedRebateAmount = NullDefault.DecimalDefault;
						result += objRebateGroup.FixedRebateAmountFormula.Clear();
						if (result.IsSuccess)
						{
							//Only set it for create\modified. False for new.
							if (!mode.Equals(RebateGroupMode.NONE))
							{
								result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDPERCENTAGEEditBox), "enabled", true));
							}//end if
							// The boxes of the other three options are disabled in every mode.
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAPERCENTAGEEditBox), "enabled", false));
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDREBATEAMOUNTEditBox), "enabled", false));
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAFIXEDREBATEAMOUNTEditBox), "enabled", false));
						}//end if
					}//end if
					else if (IsFormulaPercentageLineItem.HasValue && IsFormulaPercentageLineItem.Value.Equals(true))
					{
						objRebateGroup.RebatePercentage = NullDefault.DoubleDefault;
						objRebateGroup.FixedRebateAmount = NullDefault.DecimalDefault;
						result += objRebateGroup.FixedRebateAmountFormula.Clear();
						if (result.IsSuccess)
						{
							//Only set it for create\modified. False for new.
							if (!mode.Equals(RebateGroupMode.NONE))
							{
								result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAPERCENTAGEEditBox), "enabled", true));
							}//end if
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDPERCENTAGEEditBox), "enabled", false));
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDREBATEAMOUNTEditBox), "enabled", false));
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAFIXEDREBATEAMOUNTEditBox), "enabled", false));
						}//end if
					}//end if
					else if (IsFixedRebateAmount.HasValue && IsFixedRebateAmount.Value.Equals(true))
					{
						objRebateGroup.RebatePercentage = NullDefault.DoubleDefault;
						result += objRebateGroup.RebatePercentageFormula.Clear();
						result += objRebateGroup.FixedRebateAmountFormula.Clear();
						if (result.IsSuccess)
						{
							//Only set it for create\modified. False for new.
							if (!mode.Equals(RebateGroupMode.NONE))
							{
								result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDREBATEAMOUNTEditBox), "enabled", true));
							}//end if
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAPERCENTAGEEditBox), "enabled", false));
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDPERCENTAGEEditBox), "enabled", false));
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAFIXEDREBATEAMOUNTEditBox), "enabled", false));
						}//end if
					}//end if
					else if (IsFormulaFixedRebateAmount.HasValue && IsFormulaFixedRebateAmount.Value.Equals(true))
					{
						objRebateGroup.RebatePercentage = NullDefault.DoubleDefault;
						result += objRebateGroup.RebatePercentageFormula.Clear();
						objRebateGroup.FixedRebateAmount = NullDefault.DecimalDefault;
						if (result.IsSuccess)
						{
							//Only set it for create\modified. False for new.
							if (!mode.Equals(RebateGroupMode.NONE))
							{
								result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAFIXEDREBATEAMOUNTEditBox), "enabled", true));
							}//end if
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAPERCENTAGEEditBox), "enabled", false));
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDPERCENTAGEEditBox), "enabled", false));
							result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDREBATEAMOUNTEditBox), "enabled", false));
						}//end if
					}//end if
				}//end if
			}//end if
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null object RebateGroup in CompList in OnClickContextMenuAddRebateGroup().");	
			}//end else

			return result;
		}//end Result OnChangeRebateCalculationOption

		/// <summary>
		/// Used to set the DIsable\enable fields based on the option selection.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Based on the selected max rebate option enable\disable the fields.
		/// </remarks>
		public Result OnChangeMaxRebate()
		{
			Result result = Result.Success;

			bool? IsNone = GetControlValueContaining(m_MAXREBATENONERadioButton) as bool?;
			bool? IsFixed = GetControlValueContaining(m_MAXREBATEFIXEDRadioButton) as bool?;
			bool? IsFormula = GetControlValueContaining(m_MAXREBATEFORMULARadioButton) as bool?;

			//Regardless of the Mode disable.
			if (IsNone.HasValue && IsNone.Value.Equals(true))
			{
				result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDMAXREBATEEditBox), "enabled", false));
				result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_MAXREBATEFORMULAEditBox), "enabled", false));
			}//end if

			// Without a stored mode only the None case above applies. Fixed and Formula are
			// separate ifs, not an else chain.
			if (GetStateValue(m_SVREBATEGROUPMODE) != null)
			{
				//Get the mode.
				RebateGroupMode mode = (RebateGroupMode)GetStateValue(m_SVREBATEGROUPMODE);

				//Set the Option
				if (IsFixed.HasValue && IsFixed.Value.Equals(true))
				{
					//Only set it for create\modified. False for new.
					if (!mode.Equals(RebateGroupMode.NONE))
					{
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDMAXREBATEEditBox), "enabled", true));
					}//end if
					result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_MAXREBATEFORMULAEditBox), "enabled", false));
				}//end if
				if (IsFormula.HasValue && IsFormula.Value.Equals(true))
				{
					result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDMAXREBATEEditBox), "enabled", false));
					//Only set it for create\modified. False for new.
					if (!mode.Equals(RebateGroupMode.NONE))
					{
						result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_MAXREBATEFORMULAEditBox), "enabled", true));
					}//end if
				}//end if
			}//end if

			return result;
		}//end Result OnChangeMaxRebate

		/// <summary>
		/// Add rebate group popup to render the entry page.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Clear the component fields.
		/// *	Blank the detail manager.
		/// *	Enable the save ,edit , cancel buttons.
		/// *	Set the state
		/// </remarks>
		public Result OnClickContextMenuAddRebateGroup()
		{
			Result result = Result.Success;

			IRebateGroup objRebateGroup = this.CompList.GetByID(m_REBATEGROUP) as IRebateGroup;
			if (objRebateGroup != null)
			{
				// The component is cleared so the entry page starts from empty values on the
				// shared component.
				result += objRebateGroup.Clear();
				if (result.IsSuccess)
				{
					result += SwapPageInContainer(m_REBATEGROUPINFORMATIONPAGE);

				}//end if

				if (result.IsSuccess)
				{
					result += ChangeButtonState(false, true);
					// Mode CREATE is what later lets the option handlers enable the field of the
					// selected option.
					this.SaveStateValue(m_SVREBATEGROUPMODE, RebateGroupMode.CREATE);

				}//end if

				if (result.IsSuccess)
				{
					result += Page.AddCommand(new CmdSetFocus(GetDecoratedName(m_REBATECODEEditBox)));

				}
			}//end if
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null object RebateGroup in CompList in OnClickContextMenuAddRebateGroup().");	
			}//end else

			return result;
		}//end Result OnClickContextMenuAddRebateGroup

		/// <summary>
		/// Invoke web service to Save the Rebate Group.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Check if the Rebate group alredy exist.
		/// * 	Invoke Web Service
		///	*	Updae the tree
		///	*	Disable the fileds.
		/// </remarks>
		public Result OnClickSaveRebateGroup()
		{
			Result result = Result.Success;

			IRebateGroup objRebateGroup = this.CompList.GetByID(m_REBATEGROUP) as IRebateGroup;
			if (objRebateGroup != null)
			{
				//Check for the duplicacy.
				bool bIsDuplicateCodeWithEffective = false;
				// The duplicate check comes before validation and saving. A duplicate shows a
				// message and nothing is saved.
				result += CheckForDuplicateCodeAndEffectiveDate(objRebateGroup.RebateGroupKey, objRebateGroup.Code, objRebateGroup.EffectiveDate, out bIsDuplicateCodeWithEffective);
				if (result.IsSuccess)
				{
					if (bIsDuplicateCodeWithEffective)
					{
						result += DisplayMessage(m_ALREADYEXISTREBATECODEANDEFFECTIVEDATE);
					}//end if
					else
					{
						// The max rebate option is copied from the radio buttons before
						// validation, so the saved record matches the selection.
						result += SetRebateAnnualMaximumOptions(objRebateGroup);
						//Validate
						if (ValidatePageControls())
						{
							result += objRebateGroup.ManageRebateGroup();
							if (result.IsSuccess)
							{
								// The root is reset before the tree is rendered again.
								// RenderRebateGroupTree then adds every loaded group under the
								// root.
								result += Page.AddCommand(new CmdResetNode(m_TREEREBATEGROUPTreeId, m_ROOTNODEID));

								if (result.IsSuccess)
								{
									result += RenderRebateGroupTree();
								}//end if

								if (result.IsSuccess)
								{
									// The mode goes back to NONE before EnableOrDisableControls.
									// This keeps the option handlers it calls from enabling the
									// field of the selected option again.
									this.SaveStateValue(m_SVREBATEGROUPMODE, RebateGroupMode.NONE);
									result += ChangeButtonState(true, false);
									result += EnableOrDisableControls(false);
								}//end if
							}//end if							
						}//end if
					}//end else
				}//end if
			}//end if
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null object RebateGroup in CompList in OnClickSaveRebateGroup().");	
			}//end else

			// IsClean is set only when the result of the whole handler is success.
			if (result.IsSuccess)
			{
				this.IsClean = true;
			}//end if

			return result;
		}//end Result OnClickSaveRebateGroup

		/// <summary>
		/// Set the control in Edit Mode.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Load the record based on the tree node id.
		/// *	Set the controls in edit mode.
		/// *	Set the Rebate Code Disabled
		/// </remarks>
		public Result OnClickContextMenuModifyRebateGroup()
		{
			Result result = Result.Success;

			IRebateGroup objRebateGroup = this.CompList.GetByID(m_REBATEGROUP) as IRebateGroup;
			if (objRebateGroup != null)
			{
				string sSelectedNodeID = NullDefault.StringDefault;
				result += GetSelectedNode(out sSelectedNodeID);
				if (result.IsSuccess)
				{
					if (!sSelectedNodeID.Equals(m_ROOTNODEID))
					{
						// The component is cleared before loading, so no value from the previously
						// shown record survives on the shared component.
						result += objRebateGroup.Clear();

						if (result.IsSuccess)
						{
							objRebateGroup.RebateGroupKey = Converter.CastToInt(sSelectedNodeID);
							result += objRebateGroup.LoadByKey();
							if (result.IsSuccess)
							{
								result += SwapPageInContainer(m_REBATEGROUPINFORMATIONPAGE);
							}//end if

							if (result.IsSuccess)
							{
								result += Page.AddCommand(new CmdSetFocus(GetDecoratedName(m_EFFECTIVEDATEEditBox)));
							}//end if

							if (result.IsSuccess)
							{
								// The mode is saved as MODIFY before EnableOrDisableControls, so
								// the option handlers it calls can enable the field of the
								// selected option.
								this.SaveStateValue(m_SVREBATEGROUPMODE, RebateGroupMode.MODIFY);
								result += SetControlsInSavedState(objRebateGroup);
								result += EnableOrDisableControls(true);
							}//end if

							//Disbale the code fields.
							if (result.IsSuccess)
							{
								result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_REBATECODEEditBox), "enabled", false));
							}//end if
						}//end if
					}//end if
				}//end if

				if (result.IsSuccess)
				{
					// This runs even when the root was selected, leaving save and cancel enabled
					// and edit disabled.
					result += ChangeButtonState(false, true);
				}//end if
			}//end if
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null object RebateGroup in CompList in OnClickContextMenuModifyRebateGroup().");	
			}//end else

			return result;
		}//end Result OnClickContextMenuModifyRebateGroup

		#endregion Public Methods

		#region Private helper methods

		/// <summary>
		/// Adds the root node.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// *	Add the root node.
		/// </remarks>
		private Result AddRootNode()
		{
			Result result = Result.Success;

			TreeNodeWeb Node = new TreeNodeWeb(m_ROOTNODEID,"Rebate Group");
			Node.IconUrl = "none";
			Node.MightHaveChildren = true;
			result += Page.AddCommand(new CmdAddRootTreeNode(m_TREEREBATEGROUPTreeId, Node));

			return result;
		}//end Result AddRootNode

		/// <summary>
		/// Enable\Disable the controls 
		/// </summary>
		/// <param name="p_bIsEnable">Set the Enable property to true or false for controls.</param>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// *	Based on the flag Disable\Enable the controls.
		/// </remarks>
		private Result EnableOrDisableControls(bool p_bIsEnable)
		{
			Result result = Result.Success;

			// Every field is switched first. The two option handlers below then run and turn off
			// the fields that do not match the checked radio buttons, so they must stay after this
			// block. They also clear the values of the non-selected calculation options on the
			// component, so even a call with false changes component data.
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_REBATECODEEditBox), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_EFFECTIVEDATEEditBox), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_DESCRIPTIONEditBox), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_COMMENTS), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDPERCENTAGEEditBox), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAPERCENTAGEEditBox), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDMAXREBATEEditBox), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_MAXREBATEFORMULAEditBox), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDPCTLINEITEMRadioButton), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAPCTLINEITEMRadioButton), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_MAXREBATENONERadioButton), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_MAXREBATEFIXEDRadioButton), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_MAXREBATEFORMULARadioButton), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDREBATEAMOUNTRadioButton), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FIXEDREBATEAMOUNTEditBox), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAFIXEDREBATEAMOUNTRadioButton), "enabled", p_bIsEnable));
			result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(m_FORMULAFIXEDREBATEAMOUNTEditBox), "enabled", p_bIsEnable));

			//Handle the rebate calcualtion option.
			result += OnChangeRebateCalculationOption();

			//Hanlde the Max Rebate Calc Option.
			result += OnChangeMaxRebate();

			return result;
		}//end Result EnableOrDisableControls

		/// <summary>
		/// Set control in saved state.
		/// </summary>
		/// <param name="p_objRebateGroup">Object of type Rebate Group.</param>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// *	Based on the Settiing of the bebate group details.
		/// *	Check the matching radio buttons.
		/// </remarks>
		private Result SetControlsInSavedState(IRebateGroup p_objRebateGroup)
		{
			Result result = Result.Success;

			//Set the rebate precentage option.
			RadioButton objFixedPercentageLineItemRadioButton = (RadioButton)FindControl(m_FIXEDPCTLINEITEMRadioButton);
			RadioButton objFormulaPercentageLineItemRadioButton = (RadioButton)FindControl(m_FORMULAPCTLINEITEMRadioButton);
			RadioButton objFixedRebateAmountRadioButton = (RadioButton)FindControl(m_FIXEDREBATEAMOUNTRadioButton);
			RadioButton objFormulaFixedRebateAmountRadioButton = (RadioButton)FindControl(m_FORMULAFIXEDREBATEAMOUNTRadioButton);
			// All four buttons must be found. Otherwise an error result is added and the max
			// rebate part below is skipped.
			if (objFixedPercentageLineItemRadioButton != null && objFormulaPercentageLineItemRadioButton != null && objFixedRebateAmountRadioButton != null && objFormulaFixedRebateAmountRadioButton != null)
			{
				// The checks run in this order, so a record with both a fixed percentage and a
				// formula shows as fixed percentage. If none of the four values is set, no radio
				// button is changed.
				if (p_objRebateGroup.RebatePercentage > NullDefault.DoubleDefault)
				{
					objFixedPercentageLineItemRadioButton.Checked = true;
					objFormulaPercentageLineItemRadioButton.Checked = false;
					objFixedRebateAmountRadioButton.Checked = false;
					objFormulaFixedRebateAmountRadioButton.Checked = false;
				}//end if
				else if (p_objRebateGroup.RebatePercentageFormula.HandlerKey > 1)
				{
					objFixedPercentageLineItemRadioButton.Checked = false;
					objFormulaPercentageLineItemRadioButton.Checked = true;
					objFixedRebateAmountRadioButton.Checked = false;
					objFormulaFixedRebateAmountRadioButton.Checked = false;
				}//end if
				else if (p_objRebateGroup.FixedRebateAmount > NullDefault.DecimalDefault)
				{
					objFixedPercentageLineItemRadioButton.Checked = false;
					objFormulaPercentageLineItemRadioButton.Checked = false;
					objFixedRebateAmountRadioButton.Checked = true;
					objFormulaFixedRebateAmountRadioButton.Checked = false;
				}//end if
				else if (p_objRebateGroup.FixedRebateAmountFormula.HandlerKey > 1)
				{
					objFixedPercentageLineItemRadioButton.Checked = false;
					objFormulaPercentageLineItemRadioButton.Checked = false;
					objFixedRebateAmountRadioButton.Checked = false;
					objFormulaFixedRebateAmountRadioButton.Checked = true;
				}//end if
			}//end if
			else
			{
				result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Radio Button control not found in SetControlsInSavedState().");
			}//end else
		
			//Set the Max Rebate Option
			if (result.IsSuccess)
			{
				RadioButton objMaxRebateNoneRadioButton = (RadioButton)FindControl(m_MAXREBATENONERadioButton);
				RadioButton objMaxRebateFixedRadioButton = (RadioButton)FindControl(m_MAXREBATEFIXEDRadioButton);
				RadioButton objMaxRebateFormulaRadioButton = (RadioButton)FindControl(m_MAXREBATEFORMULARadioButton);
				if (objMaxRebateNoneRadioButton != null  && objMaxRebateFixedRadioButton != null && objMaxRebateFormulaRadioButton != null)
				{
					if (p_objRebateGroup.RebateAnnualMaximumOption.Equals(RebateGroupAnnualMax.Fixed))
					{
						objMaxRebateNoneRadioButton.Checked = false;
						objMaxRebateFixedRadioButton.Checked = true;
						objMaxRebateFormulaRadioButton.Checked = false;
					}//end if
					else if (p_objRebateGroup.RebateAnnualMaximumOption.Equals(RebateGroupAnnualMax.Formula))
					{
						objMaxRebateNoneRadioButton.Checked = false;
						objMaxRebateFixedRadioButton.Checked = false;
						objMaxRebateFormulaRadioButton.Checked = true;
					}//end if
					else
					{
						// Any option other than Fixed or Formula checks None.
						objMaxRebateNoneRadioButton.Checked = true;
						objMaxRebateFixedRadioButton.Checked = false;
						objMaxRebateFormulaRadioButton.Checked = false;
					}//end else
				}//end if
				else
				{
					result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Radio Button control not found in SetControlsInSavedState().");
				}//end else
			}//end if
						
			return result;
		}//end Result SetControlsInSavedState

		/// <summary>
		/// Get all the rebate group and create tree.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// *	Invoke web service to get all the Rebate Groups.
		///	*	Create tree nodes for all Rebate groups found.
		///	*	Create tree node with Code (effective Date)
		///	*	Create context menu for tree nodes.
		/// </remarks>
		private Result RenderRebateGroupTree()
		{
			Result result = Result.Success;

			IRebateGroupCollection objRebateGroupCollection = base.NewComponent(m_REBATEGROUPCOLLECTIONMoniker, CurrentUser) as IRebateGroupCollection;
			// If the collection component cannot be created, no nodes are added and no error is
			// returned.
			if (objRebateGroupCollection != null)
			{
				// The list is sorted by code, then by newest effective date first. All versions of
				// a code sit together, with the latest on top.
				result += objRebateGroupCollection.SetOrderBy("Code", OrderByDirection.Ascending, "EffectiveDate", OrderByDirection.Descending);
				if (result.IsSuccess)
				{
					result += objRebateGroupCollection.Load();
				}//end if

				if (result.IsSuccess)
				{
					if (objRebateGroupCollection.Count > 0)
					{
						foreach (IRebateGroup objRebateGroup in objRebateGroupCollection)
						{
							// The caption is the code followed by the short date in brackets. The
							// date format follows the current culture.
							string sTreeNodeCaption = string.Format("{0} ({1})", objRebateGroup.Code, objRebateGroup.EffectiveDate.ToShortDateString());
							// The node ID is the rebate group key as a string. The click, modify
							// and remove handlers convert it back with CastToInt.
							TreeNodeWeb Node = new TreeNodeWeb(Converter.CastToString(objRebateGroup.RebateGroupKey), sTreeNodeCaption);
							if (Node != null)
							{
								result += Page.AddCommand(new CmdAddTreeNode(m_TREEREBATEGROUPTreeId, m_ROOTNODEID, Node));
								Node.MightHaveChildren = false;
								Node.IconUrl = "page";

								if (result.IsSuccess)
								{
									result += AddRebateCodeContextMenu(Node.NodeId, sTreeNodeCaption);
								}//end if
							}//end if
							else
							{
								result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to create tree node in RenderRebateGroupTree().");
								break;
							}//end else
						}//end foreach
					}//end if
					else
					{
						// An empty list tells the tree that the root has no children.
						result += Page.AddCommand(new CmdNoMoreTreeNodes(m_TREEREBATEGROUPTreeId, m_ROOTNODEID));
					}//end else
				}//end if
			}//end if

			if (result.IsSuccess)
			{
				// The root menu is attached on every render, also when no groups were loaded.
				result += AddRebateCodeContextMenu(m_ROOTNODEID, NullDefault.StringDefault);
			}//end if

			return result;
		}//end Result RenderRebateGroupTree

		/// <summary>
		/// Adds the context menu for the Rebate Group tree.
		/// </summary>
		/// <param name="p_sNodeID">Node ID</param>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// *	Create a context menu commands.
		///	*	Add the context mens to the tree.
		/// </remarks>
		private Result AddRebateCodeContextMenu(string p_sNodeID, string sNodeName)
		{
			Result result = Result.Success;
			MenuCommandCollection menuCollection = new MenuCommandCollection();

			//Root node
			if (p_sNodeID.Equals(m_ROOTNODEID) && (CurrentUser.HasAccess(34502)))
			{
				// The second argument is the callback name. It must match a public method of this
				// applet, so renaming the context menu handlers breaks the menu.
				MenuCommand newMenuCommand1 = new MenuCommand(GetContextMenu(m_CREATEREBATEGROUP, NullDefault.StringDefault), "OnClickContextMenuAddRebateGroup");
				if (newMenuCommand1 != null)
				{
					menuCollection.Add(newMenuCommand1);
				}//end if
			}//end if

			if (!p_sNodeID.Equals(m_ROOTNODEID))
			{
				if (CurrentUser.HasAccess(34504))
				{
					MenuCommand newMenuCommand2 = new MenuCommand(GetContextMenu(m_MODIFYREBATEGROUP, sNodeName), "OnClickContextMenuModifyRebateGroup");
					if (newMenuCommand2 != null)
					{
						menuCollection.Add(newMenuCommand2);
					}//end if
				}//end if
				if (CurrentUser.HasAccess(34505))
				{
					MenuCommand newMenuCommand3 = new MenuCommand(GetContextMenu(m_REMOVEREBATEGROUP, sNodeName), "OnClickContextMenuRemoveRebateGroup");
					if (newMenuCommand3 != null)
					{
						menuCollection.Add(newMenuCommand3);
					}//end if
				}//end if
			}//end if

			// This is sent even when no entry passed its access check, so a node can get an empty
			// menu.
			result += Page.AddCommand(new CmdAddTreeContextMenuCommands(m_TREEREBATEGROUPTreeId, p_sNodeID, true, menuCollection));

			return result;
		}//end Result AddRebateCodeContextMenu

		/// <summary>
		/// Get the selected node.
		/// </summary>
		/// <param name="p_sSelectedNodeID">Node ID</param>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// *	Get the Node ID from the tree control.
		/// </remarks>
		private Result GetSelectedNode(out string p_sSelectedNodeID)
		{
			Result result = Result.Success;

			// Set first so callers get the default string when the tree has no selection state.
			// The result is always success, and callers compare the ID with the root ID.
			p_sSelectedNodeID = NullDefault.StringDefault;

			if (GetControlValue(m_TREEREBATEGROUPTreeId) != null)
			{
				TreeSelectionState treeState = (TreeSelectionState)GetControlValue(m_TREEREBATEGROUPTreeId);
				if (treeState != null)
				{
					p_sSelectedNodeID = treeState.ActionNodeId;
				}//end if
			}//end if

			return result;
		}//end Result GetSelectedNode

		/// <summary>
		/// Swaps the page in Rebate Group detail manager.
		/// </summary>
		/// <param name="p_sPageName">Page Name.</param>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// *	Swap the page.
		/// </remarks>
		private Result SwapPageInContainer(string p_sPageName)
		{
			Result result = Result.Success;
			// Page names are relative to PagePath, in the node detail container.
			result += this.SwapView(m_NODEDETAILContainer, base.PagePath + "/" + p_sPageName);

			return result;
		}//end Result SwapPageInContainer

		/// <summary>
		/// Used to change the Save\Edit\Cancel Button state to enabled\disabled
		/// </summary>
		/// <param name="p_bSaveState">Boolean value (True/False)</param>
		/// <param name="p_bEditState">Boolean value (True/False)</param>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// *	Disable / Enable the Save\Edit\Cancel buttons based on the Boolean flag.
		/// </remarks>
		private Result ChangeButtonState(bool p_bSaveState, bool p_bEditState)
		{
			Result result = Result.Success;

			// The arguments are "disabled" flags, so true turns a button off and false turns it
			// on. Cancel always takes the save flag, so save and cancel are always switched
			// together. For example, (true, false) disables save and cancel and enables edit, and
			// (false, true) does the reverse.
			result += Page.AddCommand(new CmdSetInternalButtonDisabled(m_SAVEButton, p_bSaveState));
			result += Page.AddCommand(new CmdSetInternalButtonDisabled(m_EDITButton, p_bEditState));
			result += Page.AddCommand(new CmdSetInternalButtonDisabled(m_CANCELButton, p_bSaveState));

			return result;
		}//end Result ChangeButtonState

		/// <summary>
		/// Check for the Duplicate Code and Effective Date.
		/// </summary>
		/// <param name="p_iRebateGroupKey">Rebate Group Key</param>
		/// <param name="p_sRebateGroupCode">Rebate Group Code</param>
		/// <param name="p_dtEffectiveDate">Effective Date</param>
		/// <param name="p_bIsDuplicateCodeWithEffective">out Paramter.</param>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// *	Invoke web service.
		/// *	Return True if Data found.
		/// </remarks>
		private Result CheckForDuplicateCodeAndEffectiveDate(int p_iRebateGroupKey, string p_sRebateGroupCode, DateTime p_dtEffectiveDate, out bool p_bIsDuplicateCodeWithEffective)
		{
			Result result = Result.Success;

			// Set first so the out value is defined on every path, including when the component
			// cannot be created.
			p_bIsDuplicateCodeWithEffective = false;

			IRebateGroup objRebateGroup = base.NewComponent(m_REBATEGROUPMoniker, CurrentUser) as IRebateGroup;
			if (objRebateGroup != null)
			{
				result += objRebateGroup.CheckForExistingRebateGroup(p_sRebateGroupCode, p_dtEffectiveDate);
				// A no-data result leaves the flag false, so a code and date pair that is not
				// stored passes the check.
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					// A key above 1 is treated as an existing record being edited. A match then
					// counts as a duplicate only when it is a different record. Editing key 7 and
					// finding key 7 is not a duplicate; finding key 9 is.
					if (p_iRebateGroupKey > 1)
					{
						if (objRebateGroup.RebateGroupKey > 1 && !p_iRebateGroupKey.Equals(objRebateGroup.RebateGroupKey))
						{
							p_bIsDuplicateCodeWithEffective = true;
						}//end if
					}//end if
					else
					{
						// A key of 1 or less is treated as a new record, so any stored match on
						// the same code and effective date is a duplicate.
						p_bIsDuplicateCodeWithEffective = true;
					}//end else
				}//end if
			}//end if
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null object RebateGroup in OnClickSaveRebateGroup().");	
			}//end else

			return result;
		}//end Result CheckForDuplicateCodeAndEffectiveDate

		/// <summary>
		/// Set the correct Max Rebate Calc options values.
		/// </summary>
		/// <param name="p_objRebateGroup">Object of type Rebate Group.</param>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Based on the Max Rebate calc options
		/// *	Set the fields. 
		/// </remarks>
		private Result SetRebateAnnualMaximumOptions(IRebateGroup p_objRebateGroup)
		{
			Result result = Result.Success;

			bool? IsNone = GetControlValueContaining(m_MAXREBATENONERadioButton) as bool?;
			bool? IsFixed = GetControlValueContaining(m_MAXREBATEFIXEDRadioButton) as bool?;
			bool? IsFormula = GetControlValueContaining(m_MAXREBATEFORMULARadioButton) as bool?;

			// These are three separate ifs. If more than one radio reads true, the last one wins.
			// If none does, the stored option stays as it was.
			if (IsNone.HasValue && IsNone.Value.Equals(true))
			{
				p_objRebateGroup.RebateAnnualMaximumOption = RebateGroupAnnualMax.None;
				p_objRebateGroup.RebateAnnualMaximumAmount = NullDefault.DecimalDefault;
				result += p_objRebateGroup.RebateAnnualMaximumFormula.Clear();
			}//end if

			if (IsFixed.HasValue && IsFixed.Value.Equals(true))
			{
				// Fixed keeps the entered amount and clears the formula.
				p_objRebateGroup.RebateAnnualMaximumOption = RebateGroupAnnualMax.Fixed;
				result += p_objRebateGroup.RebateAnnualMaximumFormula.Clear();
			}//end if

			if (IsFormula.HasValue && IsFormula.Value.Equals(true))
			{
				// Formula keeps its formula key and sets the amount to the default.
				p_objRebateGroup.RebateAnnualMaximumOption = RebateGroupAnnualMax.Formula;
				p_objRebateGroup.RebateAnnualMaximumAmount = NullDefault.DecimalDefault;
			}//end if

			return result;
		}//end Result SetRebateAnnualMaximumOptions

		/// <summary>
		/// Used to get the Context MEnu with node name passed.
		/// </summary>
		/// <param name="p_sMsgID">Message ID.</param>
		/// <param name="p_sMsg">Message.</param>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// * 	Return the context string.
		/// </remarks>
		private string GetContextMenu(string p_sMsgID, string p_sMsg)
		{
			// The node caption is passed with the string ID. It is empty for the create entry.
			return ServerApplication.Strings.LoadLocalString(p_sMsgID, this, p_sMsg);
		}//end string GetContextMenu

		/// <summary>
		/// Display message in alert window.
		/// </summary>
		/// <param name="p_sMsgId">Message ID.</param>
		/// <returns></returns>
		/// <remarks>
		/// Expected Results:
		/// *	Based on the Message, Get teh strings.
		/// *	Invoke Alert box
		/// </remarks>
		private Result DisplayMessage(String p_sMsgId)
		{
			Result result = Result.Success;
			string sMessage = p_sMsgId;

			if (ServerApplication.Strings != null)
			{
				// The message ID is the starting text, so it is what appears if no local string is
				// loaded.
				result += base.LoadLocalString(ref sMessage, p_sMsgId);
			}//end if

			if (result.IsSuccess)
			{
				// This assigns rather than adds, so the message box result replaces the earlier
				// one.
				result = OpenMessageBox(sMessage);
			}//end if

			return result;
		}//end Result DisplayMessage
		#endregion Private Methods

		#region Variables & Constants

		//Ids
		private const string m_SAVEButton = "btnSave";
		private const string m_EDITButton = "btnEdit";
		private const string m_CANCELButton = "btnCancel";
		private const string m_REBATECODEEditBox = "ebRebateGroupCode";
		private const string m_EFFECTIVEDATEEditBox = "ebEffectiveDate";
		private const string m_DESCRIPTIONEditBox = "ebDescription";
		private const string m_FIXEDPERCENTAGEEditBox = "ebFixedPercenatge";
		private const string m_FORMULAPERCENTAGEEditBox = "ebFormulaPercenatge";
		private const string m_FIXEDREBATEAMOUNTEditBox = "ebFixedRebateAmount";
		private const string m_FORMULAFIXEDREBATEAMOUNTEditBox = "ebFixedRebateAmountFormula";

		private const string m_FIXEDMAXREBATEEditBox = "ebFixedMaxRebate";
		private const string m_MAXREBATEFORMULAEditBox = "ebFormula";

		private const string m_FIXEDPCTLINEITEMRadioButton = "rbPercentageLineItem";
		private const string m_FORMULAPCTLINEITEMRadioButton = "rbFormulaPercentage";
		private const string m_FIXEDREBATEAMOUNTRadioButton = "rbFixedRebateAmount";
		private const string m_FORMULAFIXEDREBATEAMOUNTRadioButton = "rdFixedRebateAmountFormula";

		private const string m_NODEDETAILContainer = "uccRebateInfo";

		private const string m_MAXREBATENONERadioButton = "rbNone";
		private const string m_MAXREBATEFIXEDRadioButton = "rbFixed";
		private const string m_MAXREBATEFORMULARadioButton = "rbFormula";

		private const string m_COMMENTS = "HTMLComments";

		//Monikers.
		private const string m_REBATEGROUPMoniker = "Welririx.Billing.RebateGroup";
		private const string m_REBATEGROUPCOLLECTIONMoniker =  "Welririx.Billing.RebateGroupCollection";
		private const string m_REBATEGROUPPOPUPAPPLETMoniker = "Welririx.Billing.RebateGroupPopupApplet";

		//Event Nmae
		private const string m_EVTNAME = "RebateGroupPercentageFormula";
		private const string m_MAXREBATEEVTNAME = "RebateGroupAnnualMaximumFormula";
		private const string m_FLATREBATEEVTNAME = "RebateGroupFlatRebateAmountFormula";

		//TreeNode ID
		private const string m_TREEREBATEGROUPTreeId = "trRebateGroupTree";
		private const string m_ROOTNODEID = "rNode";

		//Pages one and two to be used in the page container.
		private const string m_PAGENAME = "ManageRebateGroup.aspx";		
		private const string m_REBATEGROUPINFORMATIONPAGE = "ManageRebateGroupDetail.ascx";
		private const string m_REBATEGROUPBLANKPage = "RebateGroupBlank.ascx";

		//Formula Popup.
		private const string m_FORMULAPOPUPAPPLETMoniker = "Welririx.EventMaintenance.FormulaPopupApplet";

		//Globalization.
		//Alert\Context Menu\Tab Title
		private const string m_REBATEGROUP = "RebateGroup";
		private const string m_SVREBATEGROUPMODE = "";
		private const string m_ALREADYEXISTREBATECODEANDEFFECTIVEDATE = "DUPLICATECodewithEffectiveDate";
		private const string m_TABTITLE = "TITLEOfPage";
		private const string m_REMOVEREBATEGROUP = "REMOVERebateGroup";
		private const string m_MODIFYREBATEGROUP = "MODIFYRebateGroup";
		private const string m_CREATEREBATEGROUP = "CREATERebateGroup";
		private const string m_FORMULAPOPUP = "FORMULAPopup";

		/// <summary>
		/// Struct to hold result codes
		/// </summary>
		public struct ResultCodesApplet
		{
			/// <summary>
			/// Codes attached to error results from this applet. NULLComponent means the shared
			/// component is missing, NOTFOUNDControl means a radio button was not found, and
			/// FAILEDOperation means a tree node could not be built.
			/// </summary>
			public const long NULLComponent = 0;
			public const long NOTreeState = 1;
			public const long FAILEDLoad = 2;
			public const long NOTFOUNDData = 3;
			public const long FAILEDOperation = 4;
			public const long NOTFOUNDControl = 5;

		}//end ResultCodesApplet

		#endregion Variables & Constants

	}//end ManageRebateGroupApplet
}//end namespace Welririx.Billing
