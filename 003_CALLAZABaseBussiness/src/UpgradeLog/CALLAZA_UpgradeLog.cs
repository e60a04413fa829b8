/*
 * Static helpers that write the upgrade log's section header, plain lines, error lines and
 * dot-aligned status lines to a StreamWriter owned by the caller. Each method returns at once when
 * the writer is null, so passing null switches logging off. None of them flushes or closes the
 * writer, and only the header reads the add-on argument.
 */
using System;
using System.Collections;
using System.IO;

namespace CALLAZA.Base.UpgradeLog
{
    /// <summary>
    /// Lines of the upgrade log (no log when the writer is null).
    /// </summary>
    public static class CALLAZA_UpgradeLog
    {
        #region Methods

        /// <summary>
        /// Section header: title, add-on (ANAM of the work item, else the add-on's name), code, version and time.
        /// </summary>
        public static void CALLAZA_m_StartLog(StreamWriter callaza_a_swLog, CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, Hashtable callaza_a_htTemp, string callaza_a_sTitle)
        {
            if (callaza_a_swLog == null) return;
            // ANAM from the work item wins; without a hashtable or that key, the add-on's name is
            // used. callaza_a_clsAddOn must be non-null either way, because code and version are
            // read from it.
            string l_sName = callaza_a_htTemp != null && callaza_a_htTemp["ANAM"] != null ? callaza_a_htTemp["ANAM"].ToString() : callaza_a_clsAddOn.CALLAZA_p_AddOnName;
            callaza_a_swLog.WriteLine("");
            callaza_a_swLog.WriteLine("".PadRight(60, '='));
            // Uses local time in the fixed yyyy-MM-dd HH:mm:ss format.
            callaza_a_swLog.WriteLine(callaza_a_sTitle + " :: " + l_sName + " (" + callaza_a_clsAddOn.CALLAZA_p_AddOnCode + " " + callaza_a_clsAddOn.CALLAZA_p_AddOnVersion + ") " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            callaza_a_swLog.WriteLine("".PadRight(60, '='));
        }

        public static void CALLAZA_m_WriteLog(StreamWriter callaza_a_swLog, CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sMessage)
        {
            if (callaza_a_swLog == null) return;
            callaza_a_swLog.WriteLine(callaza_a_sMessage);
        }

        public static void CALLAZA_m_ErrorWriteLog(StreamWriter callaza_a_swLog, CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sMessage)
        {
            if (callaza_a_swLog == null) return;
            // Each line of a multi-line message gets its own "    ERROR: " line. CRLF and LF both
            // split lines, and a null message gives one empty ERROR line.
            foreach (string l_sLine in (callaza_a_sMessage ?? "").Replace("\r\n", "\n").Split('\n'))
                callaza_a_swLog.WriteLine("    ERROR: " + l_sLine);
        }

        /// <summary>
        /// "name + distance + status" written as the name padded with dots to the width, then the status.
        /// </summary>
        public static void CALLAZA_m_AlignMessage(StreamWriter callaza_a_swLog, CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, int callaza_a_iWidth, string callaza_a_sMessage, string callaza_a_sDistance)
        {
            if (callaza_a_swLog == null) return;
            string l_sName = callaza_a_sMessage ?? "";
            string l_sStatus = "";
            // Splits at the first occurrence of the separator. Without it, the whole message is
            // the name and the status is empty.
            int l_iIndex = string.IsNullOrEmpty(callaza_a_sDistance) ? -1 : l_sName.IndexOf(callaza_a_sDistance, StringComparison.Ordinal);
            if (l_iIndex >= 0)
            {
                l_sStatus = l_sName.Substring(l_iIndex + callaza_a_sDistance.Length);
                l_sName = l_sName.Substring(0, l_iIndex);
            }
            // Writes the name plus a space, padded with dots to the width, then a space and the
            // status. Width 10 with "AB" and "OK" gives "AB ....... OK", while a name that already
            // reaches the width gets no dots.
            callaza_a_swLog.WriteLine((l_sName + " ").PadRight(Math.Max(callaza_a_iWidth, l_sName.Length + 1), '.') + " " + l_sStatus);
        }

        #endregion
    }
}
