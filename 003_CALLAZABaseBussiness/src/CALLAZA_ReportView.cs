/*
 * Loads one report file for an add-on, fills its parameters from a Hashtable by key name, then
 * either exports it to PDF or sends it to the printer. The report document is closed whether or
 * not a step fails.
 */
using System;
using System.Collections;
using System.IO;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CALLAZA.Base
{
    /// <summary>
    /// Report of an add-on: loaded from the add-on's report folder (or the given location), parameters set from the
    /// Hashtable, then exported as PDF to the given file or printed.
    /// </summary>
    public class CALLAZA_ReportView
    {
        #region Fields

        private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsAddOn;

        #endregion

        #region Constructors

        public CALLAZA_ReportView(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
        }

        #endregion

        #region Methods

        public void CALLAZA_m_ShowReport(string callaza_a_sRptName, string callaza_a_sRptLocation, Hashtable callaza_a_htRptParams, string callaza_a_sExportFile)
        {
            ReportDocument l_rptDocument = new ReportDocument();
            try
            {
                // A null or empty location falls back to the add-on's report folder.
                string l_sDirectory = string.IsNullOrEmpty(callaza_a_sRptLocation) ? callaza_i_clsAddOn.CALLAZA_p_RptDirectoryPath : callaza_a_sRptLocation;
                // The name is given without extension: "Invoice" in folder D becomes D\Invoice
                // followed by the add-on's report extension.
                l_rptDocument.Load(Path.Combine(l_sDirectory, callaza_a_sRptName + callaza_i_clsAddOn.CALLAZA_p_RptExtension));
                if (callaza_a_htRptParams != null)
                    foreach (DictionaryEntry l_deParam in callaza_a_htRptParams)
                        l_rptDocument.SetParameterValue(l_deParam.Key.ToString(), l_deParam.Value);
                // A non-empty export file name chooses PDF export; otherwise one copy is printed,
                // uncollated, with both page bounds passed as 0.
                if (!string.IsNullOrEmpty(callaza_a_sExportFile))
                    l_rptDocument.ExportToDisk(ExportFormatType.PortableDocFormat, callaza_a_sExportFile);
                else
                    l_rptDocument.PrintToPrinter(1, false, 0, 0);
            }
            #region catch
            catch (Exception exc)
            {
                throw exc;
            }
            #endregion
            finally
            {
                // Runs after success and after the rethrow alike, so the document is released on
                // both paths.
                l_rptDocument.Close();
            }
        }

        #endregion
    }
}
