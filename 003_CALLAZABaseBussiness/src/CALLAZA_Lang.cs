/*
 * Looks up message texts per add-on and loads them lazily. A registered file path names a folder
 * whose XML files are read once into a cache keyed by section and key; the framework's own texts
 * come from a folder beside its assembly. Registration and lookup share one lock, and registering
 * clears that add-on's cache so the next lookup reads the folder again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace CALLAZA.Base
{
    /// <summary>
    /// Message texts by add-on, section (form or class name) and key. Each add-on registers its Lang/Messages.xml; every
    /// *.xml of that folder is read (&lt;Messages&gt;&lt;Section Name=".."&gt;&lt;Msg Key=".."&gt;text&lt;/Msg&gt;). A missing text returns the key.
    /// </summary>
    public static class CALLAZA_Lang
    {
        #region Fields

        /// <summary>
        /// Cache key of the framework's own texts; it begins with a NUL character, so it differs
        /// from any add-on code that has none.
        /// </summary>
        private const string callaza_i_sBaseCode = "\0CALLAZA.Base";
        private static readonly object callaza_i_oLock = new object();
        /// <summary>
        /// Maps an add-on code to its registered file; only the file's folder is used.
        /// </summary>
        private static readonly Dictionary<string, string> callaza_i_dicFiles = new Dictionary<string, string>();
        /// <summary>
        /// Maps an add-on code to its loaded texts, keyed "Section|Key"; an add-on with no folder
        /// caches an empty map.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> callaza_i_dicTexts = new Dictionary<string, Dictionary<string, string>>();

        #endregion

        #region Methods

        public static void CALLAZA_m_Register(string callaza_a_sAddOnCode, string callaza_a_sFile)
        {
            lock (callaza_i_oLock)
            {
                // A null code is stored as "", the same key the lookups use for null.
                callaza_i_dicFiles[callaza_a_sAddOnCode ?? ""] = callaza_a_sFile;
                // Dropping the cache lets a re-registration, or a registration after an earlier
                // empty lookup, take effect on the next call.
                callaza_i_dicTexts.Remove(callaza_a_sAddOnCode ?? "");
            }
        }

        /// <summary>
        /// The form lookup and the business lookup both use the form name as the section.
        /// </summary>
        public static string CALLAZA_m_GetErrMsgForm(string callaza_a_sAddOnCode, string callaza_a_sFormName, string callaza_a_sCode)
        {
            return CALLAZA_m_GetText(callaza_a_sAddOnCode ?? "", callaza_a_sFormName, callaza_a_sCode);
        }

        public static string CALLAZA_m_GetErrMsgBusiness(string callaza_a_sAddOnCode, string callaza_a_sFormName, string callaza_a_sCode)
        {
            return CALLAZA_m_GetText(callaza_a_sAddOnCode ?? "", callaza_a_sFormName, callaza_a_sCode);
        }

        /// <summary>
        /// Texts of the framework itself: res/CALLAZA.Base/Lang next to this assembly.
        /// </summary>
        public static string CALLAZA_m_GetErrMsgBaseBusiness(string callaza_a_sFormName, string callaza_a_sCode)
        {
            return CALLAZA_m_GetText(callaza_i_sBaseCode, callaza_a_sFormName, callaza_a_sCode);
        }

        private static string CALLAZA_m_GetText(string callaza_a_sAddOnCode, string callaza_a_sSection, string callaza_a_sCode)
        {
            string l_sText;
            lock (callaza_i_oLock)
            {
                Dictionary<string, string> l_dicTexts;
                // The first lookup for an add-on loads its folder. If a file fails to parse, the
                // exception leaves the method and nothing is cached, so the next call tries again.
                if (!callaza_i_dicTexts.TryGetValue(callaza_a_sAddOnCode, out l_dicTexts))
                {
                    l_dicTexts = CALLAZA_m_Load(callaza_a_sAddOnCode);
                    callaza_i_dicTexts[callaza_a_sAddOnCode] = l_dicTexts;
                }
                // Example: section "Form1" and code "E01" look up "Form1|E01"; when that entry is
                // absent, "E01" itself is returned.
                if (!l_dicTexts.TryGetValue(callaza_a_sSection + "|" + callaza_a_sCode, out l_sText))
                    l_sText = callaza_a_sCode;
            }
            return l_sText;
        }

        private static Dictionary<string, string> CALLAZA_m_Load(string callaza_a_sAddOnCode)
        {
            Dictionary<string, string> l_dicTexts = new Dictionary<string, string>();
            string l_sDirectory;
            if (callaza_a_sAddOnCode == callaza_i_sBaseCode)
                l_sDirectory = Path.Combine(Path.Combine(Path.Combine(Path.GetDirectoryName(typeof(CALLAZA_Lang).Assembly.Location), "res"), typeof(CALLAZA_Lang).Assembly.GetName().Name), "Lang");
            else if (callaza_i_dicFiles.ContainsKey(callaza_a_sAddOnCode))
                l_sDirectory = Path.GetDirectoryName(callaza_i_dicFiles[callaza_a_sAddOnCode]);
            else
                return l_dicTexts;
            if (!System.IO.Directory.Exists(l_sDirectory))
                return l_dicTexts;
            string[] l_asFiles = System.IO.Directory.GetFiles(l_sDirectory, "*.xml");
            // Ordinal order fixes which file wins: for a key in both a.xml and b.xml, b.xml's text
            // stays, since later entries overwrite earlier ones.
            Array.Sort(l_asFiles, StringComparer.Ordinal);
            foreach (string l_sFile in l_asFiles)
            {
                XmlDocument l_xmlDoc = new XmlDocument();
                l_xmlDoc.Load(l_sFile);
                foreach (XmlElement l_xmlMsg in l_xmlDoc.SelectNodes("/Messages/Section/Msg"))
                    l_dicTexts[((XmlElement)l_xmlMsg.ParentNode).GetAttribute("Name") + "|" + l_xmlMsg.GetAttribute("Key")] = l_xmlMsg.InnerText;
            }
            return l_dicTexts;
        }

        #endregion
    }
}
