/*
 * Copies data between SAP Business One UI matrices and DataTables, and wraps several single-value
 * database lookups. The two matrix methods share one matching step. A matrix column takes part
 * only if it is data-bound and its bind alias is also a DataTable column. Its values then pass
 * through the form's UserDataSource of that same alias, one matrix row at a time, with GetLineData
 * and SetLineData. Column, alias and data source sit in three parallel lists, so one index finds
 * all three. Most lookups double single quotes in their inputs and return empty values or a
 * message when nothing is found.
 */
using CALLAZA.Base;
using SAPbouiCOM;
using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;
using ArrayList = System.Collections.ArrayList;
using DataTable = System.Data.DataTable;

namespace CALLAZA.BANKA
{
    public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        /// <summary>
        /// Replaces the matrix contents with the rows of callaza_a_dtData. Matched columns are
        /// filled from the DataTable column of the same alias; with a_bNumerate, a matched column
        /// titled "#" gets the running row number instead.
        /// </summary>
        public void CALLAZA_m_FillMatrixFromDataTable(SAPbouiCOM.Form callaza_a_sboForm, ref Matrix callaza_a_sboMatrix, ref DataTable callaza_a_dtData, bool a_bNumerate)
        {
            SAPbouiCOM.Columns columns = null;
            SAPbouiCOM.UserDataSources userDataSources = null;
            SAPbouiCOM.UserDataSource userDataSource = null;
            ArrayList alColumns = new ArrayList();
            ArrayList alDataSources = new ArrayList();
            ArrayList alAliases = new ArrayList();
            try
            {
                this.CALLAZA_p_AddOn.CALLAZA_m_SetCultureInfoUS();
                // The matrix is cleared even when the data is null or has no rows, so such a call
                // leaves an empty matrix.
                callaza_a_sboMatrix.Clear();
                if ((callaza_a_dtData != null) && (callaza_a_dtData.Rows.Count > 0))
                {
                    // All rows are added at once before any value is written, so each later
                    // GetLineData finds an existing row.
                    callaza_a_sboMatrix.AddRow(callaza_a_dtData.Rows.Count, -1);
                    userDataSources = callaza_a_sboForm.DataSources.UserDataSources;
                    columns = callaza_a_sboMatrix.Columns;
                    string sAlias = "";
                    foreach (SAPbouiCOM.Column column in columns)
                    {
                        // Unbound columns, and aliases the DataTable lacks, are skipped and never
                        // written.
                        if (column.DataBind.DataBound)
                        {
                            sAlias = column.DataBind.Alias;
                            if ((callaza_a_dtData.Columns.Contains(sAlias)))
                            {
                                // The user data source is looked up by the same alias as the
                                // column, so the form needs one with that name.
                                userDataSource = userDataSources.Item(sAlias);
                                alColumns.Add(column);
                                alAliases.Add(sAlias);
                                alDataSources.Add(userDataSource);
                            }
                        }
                    }
                    int index = -1;
                    checked
                    {
                        foreach (DataRow drData in callaza_a_dtData.Rows)
                        {
                            ++index;
                            // Matrix rows count from 1 and DataTable rows from 0, hence index + 1:
                            // the first DataRow goes to matrix row 1. GetLineData loads the row
                            // into the bound sources, the loop overwrites them, and SetLineData
                            // writes them back.
                            callaza_a_sboMatrix.GetLineData(index + 1);
                            foreach (SAPbouiCOM.Column column in alColumns)
                            {
                                // IndexOf gives the position in the parallel lists, which finds
                                // the matching alias and data source.
                                int iColumn = alColumns.IndexOf(column);
                                userDataSource = (UserDataSource)alDataSources[iColumn];
                                // Example: with a_bNumerate true, the third DataRow writes "3"
                                // into the "#" column, whatever the DataTable holds there.
                                if (a_bNumerate && column.Title == "#")
                                {
                                    userDataSource.ValueEx = (index + 1).ToString();
                                }
                                else if (drData[alAliases[iColumn].ToString()].ToString() != "")
                                {
                                    userDataSource.ValueEx = drData[alAliases[iColumn].ToString()].ToString();
                                }
                                else
                                {
                                    // DBNull.Value.ToString() is an empty string, so empty and
                                    // null cells are both written as "".
                                    userDataSource.ValueEx = DBNull.Value.ToString();
                                }
                            }
                            callaza_a_sboMatrix.SetLineData(index + 1);
                        }
                    }
                }
                // Single selection is set on every successful call, including one that left the
                // matrix empty.
                callaza_a_sboMatrix.SelectionMode = BoMatrixSelect.ms_Single;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Releases the COM wrappers of the column collection, the last used data source
                // and the data source collection, whether the copy succeeded or threw.
                if (columns != null && Marshal.IsComObject(columns))
                {
                    Marshal.ReleaseComObject(columns);
                    columns = null;
                }
                if (userDataSource != null && Marshal.IsComObject(userDataSource))
                {
                    Marshal.ReleaseComObject(userDataSource);
                    userDataSource = null;
                }
                if (userDataSources != null && Marshal.IsComObject(userDataSources))
                {
                    Marshal.ReleaseComObject(userDataSources);
                    userDataSources = null;
                }
                alColumns = null;
                alDataSources = null;
                alAliases = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Rebuilds the rows of callaza_a_dtData from the matrix. Its columns are kept, and they
        /// decide what is copied.
        /// </summary>
        public void CALLAZA_m_FillDataTableFromMatrix(SAPbouiCOM.Form callaza_a_sboForm, ref Matrix callaza_a_sboMatrix, ref DataTable callaza_a_dtData, bool a_bNumerate)
        {
            SAPbouiCOM.Columns columns = null;
            SAPbouiCOM.UserDataSources userDataSources = null;
            SAPbouiCOM.UserDataSource userDataSource = null;
            ArrayList alColumns = new ArrayList();
            ArrayList alDataSources = new ArrayList();
            ArrayList alAliases = new ArrayList();
            try
            {
                checked
                {
                    this.CALLAZA_p_AddOn.CALLAZA_m_SetCultureInfoUS();
                    callaza_a_dtData.Clear();
                    int rowCount = callaza_a_sboMatrix.RowCount;
                    // A matrix with no rows leaves the DataTable empty; this guard also lets the
                    // do-while below assume at least one row.
                    if (rowCount > 0)
                    {
                        userDataSources = callaza_a_sboForm.DataSources.UserDataSources;
                        columns = callaza_a_sboMatrix.Columns;
                        string sAlias = "";
                        foreach (SAPbouiCOM.Column column in columns)
                        {
                            if (column.DataBind.DataBound)
                            {
                                sAlias = column.DataBind.Alias;
                                if ((callaza_a_dtData.Columns.Contains(sAlias)))
                                {
                                    userDataSource = userDataSources.Item(sAlias);
                                    alColumns.Add(column);
                                    alAliases.Add(sAlias);
                                    alDataSources.Add(userDataSource);
                                }
                            }
                        }
                        int index = 1;
                        do
                        {
                            // Matrix rows 1 through RowCount are each loaded into the bound user
                            // data sources and read back, so a matrix with 3 rows adds 3 DataRows.
                            callaza_a_sboMatrix.GetLineData(index);
                            DataRow row = callaza_a_dtData.NewRow();
                            foreach (SAPbouiCOM.Column column in alColumns)
                            {
                                int iColumn = alColumns.IndexOf(column);
                                userDataSource = (UserDataSource)alDataSources[iColumn];
                                // With a_bNumerate the "#" column is not copied, so its DataTable
                                // column keeps the new row's default, as do columns that matched
                                // no bound matrix column.
                                if (!a_bNumerate || !(column.Title == "#"))
                                {
                                    // Empty text becomes DBNull; other text is assigned as a
                                    // string, and text the column type cannot take makes the
                                    // assignment throw.
                                    if (userDataSource.ValueEx != "")
                                    {
                                        row[alAliases[iColumn].ToString()] = userDataSource.ValueEx;
                                    }
                                    else
                                    {
                                        row[alAliases[iColumn].ToString()] = DBNull.Value;
                                    }
                                }
                            }
                            callaza_a_dtData.Rows.Add(row);
                            ++index;
                        }
                        while (index <= rowCount);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (columns != null && Marshal.IsComObject(columns))
                {
                    Marshal.ReleaseComObject(columns);
                    columns = null;
                }
                if (userDataSource != null && Marshal.IsComObject(userDataSource))
                {
                    Marshal.ReleaseComObject(userDataSource);
                    userDataSource = null;
                }
                if (userDataSources != null && Marshal.IsComObject(userDataSources))
                {
                    Marshal.ReleaseComObject(userDataSources);
                    userDataSources = null;
                }
                alColumns = null;
                alDataSources = null;
                alAliases = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Looks up the ISO code for a currency key with the stored query, whose callaza_parameter1
        /// placeholder gets the key with each ' doubled and null taken as empty. It returns "" with
        /// a localized message when no value is found, and "" with the exception text when anything
        /// throws, so callers check a_sErrMsg rather than catch.
        /// </summary>
        public string CALLAZA_m_GetISOCurrCod(string a_sKey, out string a_sErrMsg)
        {
            string sISOCurrCod = "";
            a_sErrMsg = "";
            try
            {
                string sSql = this.callaza_i_sSelecISOCurrCod.Replace("callaza_parameter1", (a_sKey ?? "").Replace("'", "''"));
                string sValue = this.CALLAZA_m_GetFirstValueFromRecord(sSql);
                if (sValue == "")
                    a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_GetISOCurrCod_01");
                else
                    sISOCurrCod = sValue;
            }
            catch (Exception ex)
            {
                a_sErrMsg = ex.Message;
            }
            return sISOCurrCod;
        }

        /// <summary>
        /// Keeps the first row of the settings table in _drNastavenia. Any failure, including an
        /// empty table, is swallowed and leaves the previous row in place.
        /// </summary>
        public void m_GetAddOnSettings()
        {
            try
            {
                this._drNastavenia = this.CALLAZA_m_GetNastavenia().Rows[0];
            }
            catch
            {
            }

        }

        /// <summary>
        /// Counts CUFD rows for one table whose AliasID is in a_sColumns. The table name has its
        /// quotes doubled, but a_sColumns goes into the IN list as given, so the caller passes a
        /// ready list such as 'A','B'; a result of 2 then means both exist.
        /// </summary>
        public int m_ExistsUserColumns(string a_sTable, string a_sColumns)
        {
            int iCount = 0;
            try
            {
                string sSql = "SELECT COUNT(*) FROM \"CUFD\" WHERE \"TableID\"='callaza_parameter(table)' AND \"AliasID\" IN (callaza_parameter(column))";
                string sSelect = sSql.Replace("callaza_parameter(table)", (a_sTable ?? "").Replace("'", "''")).Replace("callaza_parameter(column)", a_sColumns);
                iCount = base.CALLAZA_m_ParseInt(base.CALLAZA_m_GetFirstValueFromRecord(sSelect));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return iCount;
        }

        /// <summary>
        /// Returns the first four columns of the first row that query callaza_i_sSelectCiti_01
        /// gives for the row's id, each cut to 35 characters and trimmed. Without an "id" column
        /// the list is empty; with no matching row it holds four empty strings. Example: a
        /// 40-character value keeps its first 35 characters, and "  AB  " becomes "AB".
        /// </summary>
        private ArrayList m_GetZlozenka(DataRow a_drPlatby)
        {
            ArrayList alLines = new ArrayList();
            DataTable dataTable = null;
            try
            {
                if (a_drPlatby.Table.Columns.Contains("id"))
                {
                    string sSelect = this.callaza_i_sSelectCiti_01.Replace("callaza_parameter(id)", a_drPlatby["id"].ToString().Replace("'", "''"));
                    dataTable = this.CALLAZA_m_GetDataTable(sSelect, true);
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        checked
                        {
                            for (int index = 0; index <= 3; ++index)
                                alLines.Add(dataTable.Rows[0][index].ToString().PadRight(35, ' ').Substring(0, 35).Trim());
                        }
                    }
                    else
                    {
                        checked
                        {
                            for (int index = 0; index <= 3; ++index)
                                alLines.Add("");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The query's DataTable is handed to CALLAZA_m_ReleaseDataTable on every path,
                // also when it is still null.
                this.CALLAZA_m_ReleaseDataTable(dataTable);
            }
            return alLines;
        }

        /// <summary>
        /// Returns the zip code and city from the first row of the company address query, under
        /// keys "zipcode" and "city". Both start as "", so no row, or an error (shown in a message
        /// box, not thrown), leaves them empty. Copied values are the raw cell objects, so a null
        /// cell gives DBNull rather than "".
        /// </summary>
        private Hashtable CALLAZA_m_CompanyAddresseADM1()
        {
            Hashtable htAddress = new Hashtable();
            htAddress.Add("zipcode", "");
            htAddress.Add("city", "");
            try
            {
                DataTable dataTable = this.CALLAZA_m_GetDataTable(this.callaza_i_sSelectCompanyAddresse);
                if (dataTable.Rows.Count > 0)
                {
                    htAddress["zipcode"] = dataTable.Rows[0]["zipcode"];
                    htAddress["city"] = dataTable.Rows[0]["city"];
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            return htAddress;
        }
    }
}
