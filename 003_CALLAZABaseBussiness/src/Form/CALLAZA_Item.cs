/*
 * Wraps one form item so callers can read and write its value as a string, whatever kind of
 * control it is, and holds the loaded value and changed flag that the data supply sets.
 * CALLAZA_p_Value works directly with the control for each item type. CALLAZA_p_ValueConverted
 * adds normalisation: check boxes and option buttons become Y/N, dates become yyyyMMdd, and
 * numbers use '.' as the decimal separator. The conversion depends on the data type of a bound
 * user data source, which is looked up once and cached. A wrapper with no client item is just a
 * string holder. The static helpers are also used by CALLAZA_Matrix for its cells.
 */
using System;
using System.Globalization;
using SAP = SAPbouiCOM;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Item wrapper: client value, converted value (check box/option Y/N, date yyyyMMdd, number with '.'), changed flag, mandatory message.
    /// </summary>
    public class CALLAZA_Item
    {
        #region Fields

        private CALLAZA_Form callaza_i_clsForm;
        private SAP.Item callaza_i_sboItem;
        private string callaza_i_sUID;
        private string callaza_i_sValue = "";
        /// <summary>
        /// Set before the lookup runs, so the data type is read at most once, even when the lookup
        /// throws. The short-text default means no conversion is applied.
        /// </summary>
        private bool callaza_i_bTypeKnown;
        private SAP.BoDataType callaza_i_DataType = SAP.BoDataType.dt_SHORT_TEXT;
        /// <summary>
        /// TryParseExact returns the first format in this array that matches. A slash date whose
        /// first two parts are both 12 or less is therefore read month first, because MM/dd/yyyy
        /// comes before dd/MM/yyyy.
        /// </summary>
        private static readonly string[] callaza_i_asDateFormats = { "yyyyMMdd", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "dd.MM.yyyy", "d.M.yyyy", "dd.MM.yy", "yyyy.MM.dd", "MM/dd/yyyy", "M/d/yyyy", "M/d/yyyy h:mm:ss tt", "dd/MM/yyyy" };

        #endregion

        internal CALLAZA_Item(CALLAZA_Form callaza_a_clsForm, SAP.Item callaza_a_sboItem, string callaza_a_sUID)
        {
            callaza_i_clsForm = callaza_a_clsForm;
            callaza_i_sboItem = callaza_a_sboItem;
            callaza_i_sUID = callaza_a_sUID;
            CALLAZA_p_MandatoryErrMsg = "";
        }

        #region Properties

        public string CALLAZA_p_UID { get { return callaza_i_sUID; } }
        public SAP.Item CALLAZA_p_SboItem { get { return callaza_i_sboItem; } }
        public SAP.ComboBox CALLAZA_p_SboComboBox { get { return (SAP.ComboBox)callaza_i_sboItem.Specific; } }
        public SAP.StaticText CALLAZA_p_SboStaticText { get { return (SAP.StaticText)callaza_i_sboItem.Specific; } }
        public SAP.CheckBox CALLAZA_p_SboCheckBox { get { return (SAP.CheckBox)callaza_i_sboItem.Specific; } }
        public SAP.OptionBtn CALLAZA_p_SboOptionButton { get { return (SAP.OptionBtn)callaza_i_sboItem.Specific; } }
        public bool CALLAZA_p_ValueChanged { get; set; }
        public string CALLAZA_p_MandatoryErrMsg { get; set; }
        /// <summary>
        /// Converted value as last loaded from the form's row (null: never loaded).
        /// </summary>
        internal string CALLAZA_p_ValueLoaded { get; set; }

        /// <summary>
        /// Part of the UID after "CALLAZA_" and the kind letter (CALLAZA_EZDS → ZDS).
        /// </summary>
        internal string CALLAZA_p_Key
        {
            // "CALLAZA_" plus one kind letter is nine characters. A UID without the prefix, or
            // with nothing after the kind letter, gives "".
            get { return callaza_i_sUID.StartsWith("CALLAZA_") && callaza_i_sUID.Length > 9 ? callaza_i_sUID.Substring(9) : ""; }
        }

        /// <summary>
        /// The item holds a value a record column can take (edit, combo, check box, option button, or no client item).
        /// </summary>
        internal bool CALLAZA_p_HasValue
        {
            get
            {
                // A wrapper without a client item still counts as value-holding, so such plain
                // holders can be mapped to record columns.
                if (callaza_i_sboItem == null) return true;
                switch (callaza_i_sboItem.Type)
                {
                    case SAP.BoFormItemTypes.it_EDIT: case SAP.BoFormItemTypes.it_EXTEDIT: case SAP.BoFormItemTypes.it_COMBO_BOX:
                    case SAP.BoFormItemTypes.it_CHECK_BOX: case SAP.BoFormItemTypes.it_OPTION_BUTTON:
                        return true;
                }
                return false;
            }
        }

        private bool CALLAZA_p_IsCombo
        {
            // All three combo kinds are read and written the same way, through ComboBox.Value and
            // CALLAZA_m_SelectCombo.
            get { return callaza_i_sboItem.Type == SAP.BoFormItemTypes.it_COMBO_BOX || callaza_i_sboItem.Type == SAP.BoFormItemTypes.it_BUTTON_COMBO || callaza_i_sboItem.Type == SAP.BoFormItemTypes.it_PANE_COMBO_BOX; }
        }

        internal string CALLAZA_p_BindAlias
        {
            get
            {
                SAP.DataBind l_sboBind = CALLAZA_m_GetDataBind();
                // An unbound item, a missing bind, or a null alias all give "".
                return l_sboBind != null && l_sboBind.DataBound ? (l_sboBind.Alias ?? "") : "";
            }
        }

        public string CALLAZA_p_Value
        {
            get
            {
                if (callaza_i_sboItem == null) return callaza_i_sValue;
                object l_o = callaza_i_sboItem.Specific;
                switch (callaza_i_sboItem.Type)
                {
                    case SAP.BoFormItemTypes.it_CHECK_BOX:
                        SAP.CheckBox l_sboCheckBox = (SAP.CheckBox)l_o;
                        // Returns the check box's own ValOn or ValOff when they are set, falling
                        // back to Y or N. CALLAZA_p_ValueConverted, by contrast, always gives Y/N.
                        return l_sboCheckBox.Checked ? CALLAZA_m_Nvl(l_sboCheckBox.ValOn, "Y") : CALLAZA_m_Nvl(l_sboCheckBox.ValOff, "N");
                    case SAP.BoFormItemTypes.it_OPTION_BUTTON:
                        // Option buttons read as "1" or "0", whatever their ValOn.
                        return ((SAP.OptionBtn)l_o).Selected ? "1" : "0";
                    case SAP.BoFormItemTypes.it_FOLDER:
                        return ((SAP.Folder)l_o).Selected ? "Y" : "N";
                    case SAP.BoFormItemTypes.it_STATIC:
                        return ((SAP.StaticText)l_o).Caption ?? "";
                    case SAP.BoFormItemTypes.it_BUTTON:
                        return ((SAP.Button)l_o).Caption ?? "";
                }
                // Combos are tested after the switch because CALLAZA_p_IsCombo covers three item
                // types. Edit text is chosen by the runtime type of Specific, not by item type.
                if (CALLAZA_p_IsCombo) return ((SAP.ComboBox)l_o).Value ?? "";
                if (l_o is SAP.EditText) return ((SAP.EditText)l_o).Value ?? "";
                // Any other item kind falls back to the stored string, which the setter fills for
                // those kinds.
                return callaza_i_sValue;
            }
            set
            {
                // Null is written as "", so the stored string and the control values are never set
                // to null here.
                string l_sValue = value ?? "";
                if (callaza_i_sboItem == null) { callaza_i_sValue = l_sValue; return; }
                object l_o = callaza_i_sboItem.Specific;
                switch (callaza_i_sboItem.Type)
                {
                    case SAP.BoFormItemTypes.it_CHECK_BOX:
                        SAP.CheckBox l_sboCheckBox = (SAP.CheckBox)l_o;
                        // Checks the box for "Y" or for the box's ValOn; any other value,
                        // including "", unchecks it.
                        l_sboCheckBox.Checked = l_sValue == "Y" || l_sValue == l_sboCheckBox.ValOn;
                        return;
                    case SAP.BoFormItemTypes.it_OPTION_BUTTON:
                        SAP.OptionBtn l_sboOption = (SAP.OptionBtn)l_o;
                        // Option buttons are only ever selected here, never cleared. With an empty
                        // ValOn, "1" or "Y" selects the button. With ValOn "A", only "A" selects
                        // it and "1" does nothing.
                        if (string.IsNullOrEmpty(l_sboOption.ValOn) ? (l_sValue == "1" || l_sValue == "Y") : l_sValue == l_sboOption.ValOn) l_sboOption.Select();
                        return;
                    case SAP.BoFormItemTypes.it_FOLDER:
                        // A folder is selected only for "Y"; any other value leaves the folder
                        // selection as it is.
                        if (l_sValue == "Y") ((SAP.Folder)l_o).Select();
                        return;
                    case SAP.BoFormItemTypes.it_STATIC:
                        ((SAP.StaticText)l_o).Caption = l_sValue;
                        return;
                    case SAP.BoFormItemTypes.it_BUTTON:
                        ((SAP.Button)l_o).Caption = l_sValue;
                        return;
                }
                // Combos go through CALLAZA_m_SelectCombo, so a value missing from the list is
                // added before it is selected.
                if (CALLAZA_p_IsCombo) CALLAZA_m_SelectCombo((SAP.ComboBox)l_o, l_sValue);
                else if (l_o is SAP.EditText) ((SAP.EditText)l_o).Value = l_sValue;
                else callaza_i_sValue = l_sValue;
            }
        }

        public string CALLAZA_p_ValueConverted
        {
            get
            {
                // Check boxes and option buttons are read as Y/N straight from their state,
                // ignoring ValOn and ValOff.
                if (callaza_i_sboItem != null && callaza_i_sboItem.Type == SAP.BoFormItemTypes.it_CHECK_BOX)
                    return ((SAP.CheckBox)callaza_i_sboItem.Specific).Checked ? "Y" : "N";
                if (callaza_i_sboItem != null && callaza_i_sboItem.Type == SAP.BoFormItemTypes.it_OPTION_BUTTON)
                    return ((SAP.OptionBtn)callaza_i_sboItem.Specific).Selected ? "Y" : "N";
                // Every other kind is converted according to the cached data type.
                return CALLAZA_m_Convert(CALLAZA_p_Value);
            }
            set
            {
                // The incoming value is converted before it is written. A number item given
                // "1.234,5" stores "1234.5", and a date item given a dd.MM.yyyy string stores its
                // yyyyMMdd form.
                CALLAZA_p_Value = CALLAZA_m_Convert(value ?? "");
            }
        }

        #endregion

        #region Methods

        private string CALLAZA_m_Convert(string callaza_a_sValue)
        {
            // Only date and numeric data types are converted; all other types pass through
            // unchanged.
            switch (CALLAZA_m_GetDataType())
            {
                case SAP.BoDataType.dt_DATE:
                    return CALLAZA_m_ToDate(callaza_a_sValue);
                case SAP.BoDataType.dt_SUM:
                case SAP.BoDataType.dt_PRICE:
                case SAP.BoDataType.dt_QUANTITY:
                case SAP.BoDataType.dt_PERCENT:
                case SAP.BoDataType.dt_RATE:
                case SAP.BoDataType.dt_MEASURE:
                    return CALLAZA_m_ToNumber(callaza_a_sValue);
            }
            return callaza_a_sValue;
        }

        private SAP.BoDataType CALLAZA_m_GetDataType()
        {
            // With no client item the default short-text type is returned and nothing is cached.
            if (!callaza_i_bTypeKnown && callaza_i_sboItem != null)
            {
                callaza_i_bTypeKnown = true;
                try
                {
                    SAP.DataBind l_sboBind = CALLAZA_m_GetDataBind();
                    // The type is taken only from a bind with an empty table name, which means a
                    // user data source. Items bound to a database table keep the short-text
                    // default and are not converted.
                    if (l_sboBind != null && l_sboBind.DataBound && string.IsNullOrEmpty(l_sboBind.TableName))
                        callaza_i_DataType = callaza_i_clsForm.CALLAZA_p_SboForm.DataSources.UserDataSources.Item(l_sboBind.Alias).DataType;
                }
                catch { }
            }
            return callaza_i_DataType;
        }

        private SAP.DataBind CALLAZA_m_GetDataBind()
        {
            // Any failure while reading Specific or its bind yields null, and callers treat null
            // as unbound.
            if (callaza_i_sboItem == null) return null;
            try
            {
                object l_o = callaza_i_sboItem.Specific;
                if (l_o is SAP.EditText) return ((SAP.EditText)l_o).DataBind;
                if (l_o is SAP.ComboBox) return ((SAP.ComboBox)l_o).DataBind;
                if (l_o is SAP.CheckBox) return ((SAP.CheckBox)l_o).DataBind;
                if (l_o is SAP.OptionBtn) return ((SAP.OptionBtn)l_o).DataBind;
            }
            catch { }
            return null;
        }

        private static string CALLAZA_m_Nvl(string callaza_a_sValue, string callaza_a_sDefault)
        {
            return string.IsNullOrEmpty(callaza_a_sValue) ? callaza_a_sDefault : callaza_a_sValue;
        }

        /// <summary>
        /// A date in any usual form as yyyyMMdd.
        /// </summary>
        internal static string CALLAZA_m_ToDate(string callaza_a_sValue)
        {
            string l_s = (callaza_a_sValue ?? "").Trim();
            // Blank or whitespace input gives "" rather than a parsed date.
            if (l_s == "") return "";
            DateTime l_dt;
            // The listed exact formats are tried first, then a general invariant-culture parse.
            // Text that neither can read is returned trimmed but otherwise unchanged.
            if (DateTime.TryParseExact(l_s, callaza_i_asDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out l_dt)
                || DateTime.TryParse(l_s, CultureInfo.InvariantCulture, DateTimeStyles.None, out l_dt))
                return l_dt.ToString("yyyyMMdd");
            return l_s;
        }

        /// <summary>
        /// A number with '.' as decimal separator and no thousands separators.
        /// </summary>
        internal static string CALLAZA_m_ToNumber(string callaza_a_sValue)
        {
            // Ordinary and non-breaking spaces are removed first, so grouped digits like "1 234"
            // become "1234".
            string l_s = (callaza_a_sValue ?? "").Trim().Replace(" ", "").Replace("\u00A0", "");
            int l_iDot = l_s.LastIndexOf('.'), l_iComma = l_s.LastIndexOf(',');
            // When both separators appear, the one that comes last is taken as the decimal mark
            // and the other is dropped. For "1.234,56", the last dot is at index 1 and the last
            // comma at index 5, so dots are removed, giving "1234,56" and then "1234.56".
            // "1,234.56" drops its commas instead.
            if (l_iDot >= 0 && l_iComma >= 0) l_s = l_iDot > l_iComma ? l_s.Replace(",", "") : l_s.Replace(".", "");
            // A comma that remains becomes the decimal dot, so "1,5" gives "1.5" and "1,234" gives
            // "1.234".
            return l_s.Replace(',', '.');
        }

        /// <summary>
        /// Selects a combo value; a value missing from the valid values is added first.
        /// </summary>
        internal static void CALLAZA_m_SelectCombo(SAP.ComboBox callaza_a_sboCombo, string callaza_a_sValue)
        {
            bool l_bFound = false;
            // Linear scan over the valid values, stopping at the first exact match on Value.
            for (int l_i = 0; l_i < callaza_a_sboCombo.ValidValues.Count && !l_bFound; l_i++)
                l_bFound = callaza_a_sboCombo.ValidValues.Item(l_i).Value == callaza_a_sValue;
            // A missing value is added with itself as its description, so it can be selected by
            // value on the next line.
            if (!l_bFound) callaza_a_sboCombo.ValidValues.Add(callaza_a_sValue, callaza_a_sValue);
            callaza_a_sboCombo.Select(callaza_a_sValue, SAP.BoSearchKey.psk_ByValue);
        }

        #endregion
    }
}
