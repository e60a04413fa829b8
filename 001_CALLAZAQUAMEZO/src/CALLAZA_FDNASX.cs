/*
 * Drives one settings form that edits a single row of the user table named in
 * callaza_i_sUserTableName: on load it fetches the row with a query read from the form's SQL
 * source file, or creates a placeholder row when none exists. Item events flag edited items as
 * changed, and pressing OK in update mode writes only those items plus a derived flag column, then
 * reloads the row. Closing the form deletes a placeholder row that was never saved. The click and
 * item-pressed handlers share callaza_i_bOVUO to tell a real option-button switch from a re-click.
 * The resize handler shares callaza_i_htResize and callaza_i_bResize to keep the layout fixed.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.Form;

namespace CALLAZA.QUAMEZO
{
    public class CALLAZA_FDNASX : CALLAZA_Form
    {
        /// <summary>
        /// Add-on passed to the constructor; it supplies CALLAZA_p_Bussiness and the application
        /// used for message boxes.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// False until the first resize event has stored the layout in callaza_i_htResize; later
        /// resize events reapply that layout instead of storing it again.
        /// </summary>
        private bool callaza_i_bResize = false;
        /// <summary>
        /// Selection state of the clicked option button, captured before the click is processed, so
        /// the item-pressed handler can tell whether the selection actually changed.
        /// </summary>
        private bool callaza_i_bOVUO = false;
        private string callaza_i_sUserTableName = "CALLAZA_ABNAS";
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Layout values keyed by item id plus a suffix: _L for Left, _T for Top, _W for the width
        /// gap between the form's client width and CALLAZA_ESUPE.
        /// </summary>
        private System.Collections.Hashtable callaza_i_htResize = new System.Collections.Hashtable();
        /// <summary>
        /// Query for the settings row, read once in the constructor and passed to
        /// CALLAZA_m_GetDataSupply when the form loads.
        /// </summary>
        private string callaza_i_sSelectNastavenia = "";

        public CALLAZA_FDNASX(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base((Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Takes the query stored under index 1 in the form's SQL source file.
            this.callaza_i_sSelectNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
        }

        #region Properties

        /// <summary>
        /// Všeobecné data aplikácie.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }

        #endregion

        #region Event handling

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Items are configured and filled before the base load handler runs.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// The first resize stores the original positions; later resizes put the labels back at
        /// those positions. Each edit field is placed right of its label, and the two URL-style
        /// fields are stretched with the window. Example: client width 600 and CALLAZA_ESUPE width
        /// 400 store a gap of 200, so a later client width of 800 gives a width of 600 to both
        /// CALLAZA_ESUPE and CALLAZA_ESUPW.
        /// </summary>
        protected override void CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if(this.callaza_i_bResize)
                {
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LWLIC").Top = (int)this.callaza_i_htResize["CALLAZA_LWLIC_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LWLIC").Left = (int)this.callaza_i_htResize["CALLAZA_LWLIC_L"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_EWLIC").Left = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LWLIC").Left + this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LWLIC").Width;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSUPE").Top = (int)this.callaza_i_htResize["CALLAZA_LSUPE_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSUPE").Left = (int)this.callaza_i_htResize["CALLAZA_LWLIC_L"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ESUPE").Width = this.CALLAZA_p_SboForm.ClientWidth - (int)this.callaza_i_htResize["CALLAZA_ESUPE_W"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSUPW").Top = (int)this.callaza_i_htResize["CALLAZA_LSUPW_T"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSUPW").Left = (int)this.callaza_i_htResize["CALLAZA_LWLIC_L"];
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ESUPW").Width = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ESUPE").Width;
                }
                else
                {
                    // Hashtable.Add throws on a duplicate key; callaza_i_bResize keeps this branch
                    // to a single run.
                    this.callaza_i_htResize.Add("CALLAZA_LWLIC_L", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LWLIC").Left);
                    this.callaza_i_htResize.Add("CALLAZA_LWLIC_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LWLIC").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LSUPE_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSUPE").Top);
                    this.callaza_i_htResize.Add("CALLAZA_LSUPW_T", this.CALLAZA_p_SboForm.Items.Item("CALLAZA_LSUPW").Top);
                    this.callaza_i_htResize.Add("CALLAZA_ESUPE_W", this.CALLAZA_p_SboForm.ClientWidth- this.CALLAZA_p_SboForm.Items.Item("CALLAZA_ESUPE").Width);
                    this.callaza_i_bResize = true;
                }
            }
            catch
            { }

            base.CALLAZA_m_FORM_RESIZE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (pVal.ItemChanged)
                {
                    // Only items flagged here end up in CALLAZA_p_ItemsChanged, which is all that
                    // CALLAZA_m_RecordUpdate writes.
                    this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                }
            }
            catch
            { }
            
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                if (pVal.ItemChanged)
                {
                    this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                }
            }
            catch
            { }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "1": //OK
                        {
                            // Saving happens before the base handler processes OK, and only in
                            // update mode. In OK mode nothing is written.
                            if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                            {
                                CALLAZA_m_AktualizujNastavenie();
                            }
                        }
                        break;
                    case "CALLAZA_NSUPW":
                        try
                        {
                            // Opens the value of CALLAZA_ESUPW with the first browser executable.
                            // If that fails to start, the next block tries a second one, and only
                            // the second failure is reported to the user.
                            System.Diagnostics.Process.Start("msedge.exe", this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ESUPW").ToString());
                        }
                        catch
                        {
                            try
                            {
                                System.Diagnostics.Process.Start("iexplore.exe", this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ESUPW").ToString());
                            }
                            catch (Exception ex)
                            {
                                this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message);
                            }
                        }
                        break;
                }
            }
            catch
            { }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // Items whose id starts with CALLAZA_H are flagged as changed on every press, even
                // when ItemChanged is false.
                if (pVal.ItemUID.StartsWith("CALLAZA_H") || pVal.ItemChanged)
                {
                    this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                }
                else if(pVal.ItemUID == "CALLAZA_OVUOV" || pVal.ItemUID == "CALLAZA_OVUOD")
                {
                    // Switches the form to update mode only when the button was not selected
                    // before the click (callaza_i_bOVUO, set in the click handler) and is selected
                    // now. Re-clicking the button that is already selected therefore leaves the
                    // mode alone.
                    if(!this.callaza_i_bOVUO && ((SAPbouiCOM.OptionBtn)this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_SboOptionButton).Selected)
                    {
                        this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // A row created by CALLAZA_m_RecordEstablish during load and never saved is
                // deleted on close, so an empty placeholder row does not stay in the table.
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
                {
                    this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                }
            }
            catch
            { }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Runs before the click is applied, so Selected still holds the button's previous
            // state for the later item-pressed handler.
            if (pVal.ItemUID == "CALLAZA_OVUOV" || pVal.ItemUID == "CALLAZA_OVUOD")
            {
                this.callaza_i_bOVUO = false;
                this.callaza_i_bOVUO = ((SAPbouiCOM.OptionBtn)this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_SboOptionButton).Selected;
            }
            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Toolbar buttons are switched off, the optional section is shown or hidden, the row is
        /// loaded or created, and then the form is selected and put into OK mode.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            SAPbobsCOM.UserTablesMD oUserTablesMenuMD = null;
            // COM metadata object, used only to check whether the module tables exist; the finally
            // block releases it.
            oUserTablesMenuMD = (SAPbobsCOM.UserTablesMD)this.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserTables);
            try
            {
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                string sKod = "";
                Base.AddOn.CALLAZA_AddOn pAddOn;
                bool bPermitted = false;
                if(this.CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_Segments.Count > 0)
                {
                    // For each segment, only the add-on of the first entry is checked. The section
                    // counts as permitted if any add-on with code LV or KB has its module table
                    // and grants the "OBU" module; the result is OR-ed across segments.
                    foreach(var kvp in this.CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_Segments)
                    {
                        pAddOn = kvp.Value[0].CALLAZA_p_Class;
                        sKod = pAddOn.CALLAZA_p_AddOnCode;
                        if ((sKod == "LV" && oUserTablesMenuMD.GetByKey("CALLAZA_VMODUL") || (sKod == "KB" && oUserTablesMenuMD.GetByKey("WELRILIO_BMODUL"))))
                        {
                            bPermitted = bPermitted || pAddOn.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("OBU", false, false);
                        }
                    }
                }

                // The section, made up of both checkboxes, the labels, the rectangle and both
                // option buttons, is hidden when CALLAZA_p_CLCReq is "CZ" or no segment granted
                // permission.
                if (this.CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "CZ" || bPermitted == false)
                {
                    this.CALLAZA_p_Items["CALLAZA_HDOUD"].CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_p_Items["CALLAZA_HAKTD"].CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_p_Items["CALLAZA_LOBU"].CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_p_Items["CALLAZA_LVUO"].CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_p_SboForm.Items.Item("CALLAZA_R1").Visible = false;
                    this.CALLAZA_p_Items["CALLAZA_OVUOD"].CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_p_Items["CALLAZA_OVUOV"].CALLAZA_p_SboItem.Visible = false;
                }
                
                this.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectNastavenia);
                // With no settings row yet, a new record is created and its key is stored in the
                // primary-key item. That key is what CALLAZA_m_RecordUpdate and the close-time
                // delete use. If creation fails, only a message is shown and the key stays unset.
                if (this.CALLAZA_p_FormDataSupply.CALLAZA_p_RecordCount == 0)
                {
                    string sPrimaryKeyValue = "";
                    CALLAZA.Base.Record.CALLAZA_RecordResult clsResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName,out sPrimaryKeyValue);

                    if(!clsResult.CALLAZA_p_IsError)
                    {
                        this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sPrimaryKeyValue;
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription);
                    }
                }
                else
                {
                    // Fills the form items from the first row of the result.
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);
                }

                if(!this.CALLAZA_p_SboForm.Selected)
                {
                    this.CALLAZA_p_SboForm.Select();
                }

                // Sets OK mode after the values are filled, so filling the fields does not leave
                // the form in update mode.
                base.CALLAZA_m_ModeOk();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Releases the COM object even when loading throws.
                if (oUserTablesMenuMD != null && System.Runtime.InteropServices.Marshal.IsComObject(oUserTablesMenuMD))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oUserTablesMenuMD);
                    oUserTablesMenuMD = null;
                }
            }
        }

        /// <summary>
        /// Saves only when every mandatory item has a value and CALLAZA_m_ValidateNastavenie
        /// passes. Otherwise the first failure's message is shown and nothing is written.
        /// </summary>
        private void CALLAZA_m_AktualizujNastavenie()
        {
            string sError = "";
            if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sError))
            {
                if (this.CALLAZA_m_ValidateNastavenie())
                {
                    try
                    {
                        string sOVUOD = this.CALLAZA_p_Items["CALLAZA_OVUOD"].CALLAZA_p_Value;

                        // Clears additive values left over from an earlier save before adding this
                        // one.
                        this.CALLAZA_p_AdditiveValues.Clear();
                        // The option button value "1" is stored as "Y" in U_CALLAZA_DFLBU, and any
                        // other value as "N"; this column is written alongside the changed items.
                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("S_CALLAZA_VUOD", this.callaza_i_sUserTableName, "U_CALLAZA_DFLBU", sOVUOD == "1" ? "Y" : "N");

                        CALLAZA.Base.Record.CALLAZA_RecordResult clsResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                        if (clsResult.CALLAZA_p_IsError)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResult.CALLAZA_p_ErrorDescription);
                        }
                        // The data is reloaded and the items refilled even when the update
                        // reported an error, so the form shows what is actually stored.
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);
                    }
                    catch (Exception ex)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message);
                    }
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sError);
            }
        }

        /// <summary>
        /// Returns whether the settings may be saved, and shows callaza_i_sErrMsg when they may
        /// not.
        /// </summary>
        private bool CALLAZA_m_ValidateNastavenie()
        {
            bool bValid = false;
            try
            {
                bValid = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            if (!bValid)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
            }
            
            return bValid;
        }
        #endregion
    }
}
