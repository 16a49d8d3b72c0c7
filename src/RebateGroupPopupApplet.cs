/*
 * Drives a modal rebate group lookup. A caller invokes InitView with a code, which opens
 * RebateGroupPopup.aspx in a modal window and keeps the code in applet state. When the popup
 * loads, InitialLoad copies that code into the code edit box and runs OnSearchRebateGroups. The
 * search reads the code and description filters, asks a RebateGroupCollection component to fill a
 * four-column DataTable, and loads the rows into the grid. Selecting a row, by the default select
 * rule or a double click, closes the modal view and passes the grid state to CloseModalView.
 */
using System;
using System.Data;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Diagnostics;

namespace Welririx.Billing
{
    public class RebateGroupPopupApplet : ChildVisualApplet
    {
        /// <summary>
        /// Error codes carried by the Results this applet raises: 0 when the collection component
        /// cannot be created, 1 when building the DataTable throws, and 2 when neither a grid nor a
        /// grid state is found.
        /// </summary>
        public struct ResultCodesApplet
        {
            public const long NULLComponent = 0L;
            public const long FAILEDOperation = 1L;
            public const long NOTFOUNDControl = 2L;
        }

        /// <summary>
        /// PageUrl joins this file name to the base PagePath, giving PagePath +
        /// "/RebateGroupPopup.aspx".
        /// </summary>
        private const string m_REBATEGROUPPOPUPPage = "RebateGroupPopup.aspx";

        /// <summary>
        /// NewComponent receives this moniker to create the IRebateGroupCollection that runs the
        /// search.
        /// </summary>
        private const string m_REBATEGROUPCOLLECTIONMoniker = "Welririx.Billing.RebateGroupCollection";
        /// <summary>
        /// Width and height handed to OpenModalWindow when InitView opens the popup.
        /// </summary>
        private const int m_WIDTH = 540;
        private const int m_HEIGHT = 500;
        /// <summary>
        /// State key under which InitView stores the requested code. InitialLoad reads it, and
        /// CleanUpStateSettings clears it.
        /// </summary>
        private const string m_SVREBATEGROUPCODE = "RebateGroupCode";

        /// <summary>
        /// Control IDs of the code and description search filters, read by OnSearchRebateGroups and
        /// blanked by OnClearRebateGroupControls.
        /// </summary>
        private const string m_REBATEGROUPCODEEditBox = "ebRebateGroupCode";
        private const string m_REBATEGROUPDESCRIPTIONEditBox = "ebDescription";

        private const string m_REBATEGROUPGrid = "gdRebateGroups";
        /// <summary>
        /// This is both the resource key for the localised title and the fallback title, because
        /// InitView starts the title variable with this value.
        /// </summary>
        private const string m_REBATEGROUPPOPUPPAGETITLE = "TITLEOfPage";

        protected override string PageUrl
        {
            get { return base.PagePath + "/" + m_REBATEGROUPPOPUPPage; }
        }


        /// <summary>
        /// The base cleanup runs first, then the stored code is removed so a later InitialLoad
        /// finds no code to prefill or search with.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue(m_SVREBATEGROUPCODE);   
        }

        /// <summary>
        /// Adds no defaults of its own and only folds the base Result into Success.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result l_Result = Result.Success;

            l_Result += base.SetDefaultValues();

            return l_Result;
        }
        public Result InitView(string p_sRebateGroupCode)
        {
            Result l_Result = Result.Success;

            // The title starts as the resource key, and LoadLocalString may replace it through
            // ref. Whatever value remains is used as the window title.
            string l_sPopupTitle = m_REBATEGROUPPOPUPPAGETITLE;
            l_Result += ServerApplication.Strings.LoadLocalString(ref l_sPopupTitle, this, m_REBATEGROUPPOPUPPAGETITLE);

            // Failures from loading the title or opening the window are added to l_Result but do
            // not stop later steps, so the code is saved to state in every case.
            l_Result += base.OpenModalWindow(PageUrl, m_WIDTH, m_HEIGHT, l_sPopupTitle);

            // InitialLoad later uses this value to prefill the code box and search. A null code
            // makes InitialLoad skip both.
            this.SaveStateValue(m_SVREBATEGROUPCODE, p_sRebateGroupCode);

            return l_Result;
        }

        protected override Result InitialLoad()
        {
            Result l_Result = Result.Success;

            l_Result += base.InitialLoad();
            // Runs only when the base load succeeded and InitView stored a code; otherwise no
            // prefill or search happens.
            if (l_Result.IsSuccess && this.GetStateValue(m_SVREBATEGROUPCODE) != null)
            {
                l_Result += base.SetControlValue(m_REBATEGROUPCODEEditBox, 
                    (string)this.GetStateValue(m_SVREBATEGROUPCODE));

                // The search runs only after the code is written into the edit box, so the filter
                // it reads matches the stored code.
                if (l_Result.IsSuccess)
                {
                    l_Result += OnSearchRebateGroups();
                }
            }
            return l_Result;
        }

        /// <summary>
        /// Closes the modal view with the grid's state as the only returned object, the same as
        /// OnDblClickSendSelectedRecord. If no GridState is found, the array holds null.
        /// </summary>
        public override Result DefaultSelectRule()
        {
            GridState l_objGridState = GetControlValueContaining(m_REBATEGROUPGrid) as GridState;
            return base.CloseModalView(new object[] { l_objGridState });
        }

        /// <summary>
        /// Resets both filter boxes to NullDefault.StringDefault and leaves the grid untouched.
        /// </summary>
        public Result OnClearRebateGroupControls()
        {
            Result l_Result = Result.Success;
            l_Result += base.SetControlValueContaining(m_REBATEGROUPCODEEditBox, NullDefault.StringDefault);
            l_Result += base.SetControlValueContaining(m_REBATEGROUPDESCRIPTIONEditBox, NullDefault.StringDefault);
            return l_Result;
        }

        public Result OnDblClickSendSelectedRecord()
        {
            GridState l_GridState = GetControlValueContaining(m_REBATEGROUPGrid) as GridState;
            return base.CloseModalView(new object[] { l_GridState });        
        }

        /// <summary>
        /// Sends the search conditions to the system then gets the RebateGroup Code and Description
        /// as result to fill up the grid to display back in the page after the search.
        /// The Control fields that are being sent are Rebategroup Code and RebateGroup Description.
        /// </summary>
        public Result OnSearchRebateGroups()
        {
            Result l_Result = Result.Success;
            string l_strRebateGroupCode = NullDefault.StringDefault;
            string l_strRebateGroupDescription = NullDefault.StringDefault;
            // A null control value keeps the NullDefault.StringDefault filter, so the search never
            // receives null.
            if (GetControlValueContaining(m_REBATEGROUPCODEEditBox) != null)
            {
                l_strRebateGroupCode = Converter.CastToString(GetControlValueContaining(m_REBATEGROUPCODEEditBox));
            }
            if (GetControlValueContaining(m_REBATEGROUPDESCRIPTIONEditBox) != null)
            {
                l_strRebateGroupDescription = Converter.CastToString(GetControlValueContaining(m_REBATEGROUPDESCRIPTIONEditBox));
            }

            // If creation fails or the component does not implement IRebateGroupCollection, the
            // cast gives null and the NULLComponent error below is added.
            IRebateGroupCollection l_objRebateGroupCollection = NewComponent(m_REBATEGROUPCOLLECTIONMoniker, CurrentUser) as IRebateGroupCollection;
            if (l_objRebateGroupCollection != null)
            {
                DataTable l_dtRebateGroups = null;
                // The table is defined before the fetch so GetLatestRebateGroups fills a table
                // with the grid's column names and types; if definition fails, the fetch is
                // skipped.
                l_Result += DefineDataTableForRebateGroup(ref l_dtRebateGroups);
                if (l_Result.IsSuccess)
                {
                    l_Result += l_objRebateGroupCollection.GetLatestRebateGroups(l_strRebateGroupCode,
                        l_strRebateGroupDescription, ref l_dtRebateGroups);

                    if (l_Result.IsSuccess)
                    {
                        // A Grid found directly is filled first; the grid state is looked up only
                        // when FindControl finds none.
                        Grid l_objGrid = FindControl(m_REBATEGROUPGrid) as Grid;
                        if (l_objGrid != null)
                        {
                            l_Result += l_objGrid.AddData(l_dtRebateGroups, false);
                        }
                        else
                        {
                            //note that the gdRebateGroups also manifests as gdRebateGroups_0 gdRebateGroups_1
                            //so we change to GetControlValueContaining from GetControlValue
                            GridState l_objGridState = GetControlValueContaining(m_REBATEGROUPGrid) as GridState;

                            if (l_objGridState != null)
                            {
                                l_Result += l_objGridState.AddData(l_dtRebateGroups, false);
                            }
                            else
                            {
                                // With neither a Grid nor a GridState found, the fetched rows are
                                // not shown and a NOTFOUNDControl error is added.
                                l_Result += new Result(this, 
                                    ResultCodesApplet.NOTFOUNDControl, 
                                    ResultSeverity.Error, 
                                    "Null GridState Control gdRebateGroups in OnClickSearchRebateGroup().");
                            }
                        }
                    }
                }
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, 
                    ResultSeverity.Error, 
                    "Unable to create object of RebateGroupCollection in OnClickSearchRebateGroup().");
            }
            return l_Result;
        }

        /// <summary>
        /// We intialize the datatable that contains the column names in the datagrid
        /// and the column types of the datacolumn.
        /// </summary>
        /// <param name="p_dtRebateGroup"></param>
        /// <returns></returns>
        private Result DefineDataTableForRebateGroup(ref DataTable p_dtRebateGroup)
        {
            Result l_Result = Result.Success;
            try
            {
                // A new table replaces whatever the caller passed by ref. Its columns are
                // gcRebateGroupKey as int, code and description as strings, and gcEffectiveDate as
                // DateTime.
                p_dtRebateGroup = new DataTable();
                p_dtRebateGroup.Columns.Add(new DataColumn("gcRebateGroupKey", typeof(int)));        
                p_dtRebateGroup.Columns.Add(new DataColumn("gcRebateGroupCode", typeof(string)));
                p_dtRebateGroup.Columns.Add(new DataColumn("gcDescription", typeof(string)));
                p_dtRebateGroup.Columns.Add(new DataColumn("gcEffectiveDate", typeof(DateTime)));
            }
            catch (Exception e)
            {
                // Any exception becomes a FAILEDOperation error instead of propagating, so
                // OnSearchRebateGroups sees it through IsSuccess and skips the fetch.
                l_Result += new Result(this, 
                    ResultCodesApplet.FAILEDOperation, 
                    ResultSeverity.Error, 
                    e.Message + " in DefineDataTableForRebateGroup().");
            }

            return l_Result;
        }
    }
}
