using System;
using System.Collections;
using System.Data;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.Bussiness;

namespace CALLAZA.BANKA
{
	/// <summary>
	/// Biznis funkce a zkratky k dispozici v projektu
	/// </summary>
	public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
	{
        #region Additional PÚ
        /// <summary>
        /// Provede požadovanou metodu object seriesServie
        /// </summary>
        /// <param name="callaza_a_sMethod">Název metody</param>
        /// <param name="callaza_a_alParam">Hodnoty pro parametry</param>
        /// <param name="callaza_a_bThrow">Při chybě dojde k informování volajícího</param>
        /// <returns>Return, je-li určen</returns>
        public object CALLAZA_m_SeriesObjects(string callaza_a_sMethod, ArrayList callaza_a_alParam, bool callaza_a_bThrow)
        {
            // The params list is positional: [0] is the document type code, [1] the series number
            // and [2] the user, each read only by the methods that need it. An unknown method name
            // does nothing and returns null, and the Set* methods also return null.
            object callaza_l_oReturn = null;
            try
            {
                SAPbobsCOM.SeriesService callaza_l_oSeriesServices = (SAPbobsCOM.SeriesService)((SAPbobsCOM.ICompanyService)((SAPbobsCOM.ICompany)CALLAZA_p_SboCompany).GetCompanyService()).GetBusinessService(SAPbobsCOM.ServiceTypes.SeriesService);
                SAPbobsCOM.SeriesParams callaza_l_oSeriesParams;
                SAPbobsCOM.DocumentTypeParams callaza_l_oDocumentTypeParams;
                SAPbobsCOM.DocumentSeriesParams callaza_l_oDocumentSeriesParams;
                switch (callaza_a_sMethod)
                {
                    case "GetSeries":
                        callaza_l_oSeriesParams = (SAPbobsCOM.SeriesParams)callaza_l_oSeriesServices.GetDataInterface(SAPbobsCOM.SeriesServiceDataInterfaces.ssdiSeriesParams);
                        callaza_l_oSeriesParams.Series = CALLAZA_m_ParseInt(callaza_a_alParam[0].ToString());
                        callaza_l_oReturn = callaza_l_oSeriesServices.GetSeries(callaza_l_oSeriesParams);
                        break;
                    case "GetDefaultSeries":
                        callaza_l_oDocumentTypeParams = (SAPbobsCOM.DocumentTypeParams)callaza_l_oSeriesServices.GetDataInterface(SAPbobsCOM.SeriesServiceDataInterfaces.ssdiDocumentTypeParams);
                        callaza_l_oDocumentTypeParams.Document = callaza_a_alParam[0].ToString();
                        // Every call passes the fixed subtype "--"; no subtype from the caller is
                        // used.
                        callaza_l_oDocumentTypeParams.DocumentSubType = "--";
                        callaza_l_oReturn = callaza_l_oSeriesServices.GetDefaultSeries(callaza_l_oDocumentTypeParams);
                        break;
                    case "GetDocumentSeries":
                        SAPbobsCOM.SeriesCollection callaza_l_oSeriesCollection = (SAPbobsCOM.SeriesCollection)callaza_l_oSeriesServices.GetDataInterface(SAPbobsCOM.SeriesServiceDataInterfaces.ssdiSeriesColParams);
                        callaza_l_oDocumentTypeParams = (SAPbobsCOM.DocumentTypeParams)callaza_l_oSeriesServices.GetDataInterface(SAPbobsCOM.SeriesServiceDataInterfaces.ssdiDocumentTypeParams);
                        callaza_l_oDocumentTypeParams.Document = callaza_a_alParam[0].ToString();
                        callaza_l_oDocumentTypeParams.DocumentSubType = "--";
                        callaza_l_oReturn = callaza_l_oSeriesServices.GetDocumentSeries(callaza_l_oDocumentTypeParams);
                        break;
                    case "SetDefaultSeriesForCurrentUser":
                        callaza_l_oDocumentSeriesParams = (SAPbobsCOM.DocumentSeriesParams)callaza_l_oSeriesServices.GetDataInterface(SAPbobsCOM.SeriesServiceDataInterfaces.ssdiDocumentSeriesParams);
                        callaza_l_oDocumentSeriesParams.Document = callaza_a_alParam[0].ToString();
                        callaza_l_oDocumentSeriesParams.DocumentSubType = "--";
                        callaza_l_oDocumentSeriesParams.Series = CALLAZA_m_ParseInt(callaza_a_alParam[1].ToString());
                        callaza_l_oSeriesServices.SetDefaultSeriesForCurrentUser(callaza_l_oDocumentSeriesParams);
                        break;
                    case "SetDefaultSeriesForAllUsers":
                        callaza_l_oDocumentSeriesParams = (SAPbobsCOM.DocumentSeriesParams)callaza_l_oSeriesServices.GetDataInterface(SAPbobsCOM.SeriesServiceDataInterfaces.ssdiDocumentSeriesParams);
                        callaza_l_oDocumentSeriesParams.Document = callaza_a_alParam[0].ToString();
                        callaza_l_oDocumentSeriesParams.DocumentSubType = "--";
                        callaza_l_oDocumentSeriesParams.Series = CALLAZA_m_ParseInt(callaza_a_alParam[1].ToString());
                        callaza_l_oSeriesServices.SetDefaultSeriesForAllUsers(callaza_l_oDocumentSeriesParams);
                        break;
                    case "SetDefaultSeriesForUser":
                        SAPbobsCOM.DocumentSeriesUserParams callaza_l_oDocumentSeriesUserParams = (SAPbobsCOM.DocumentSeriesUserParams)callaza_l_oSeriesServices.GetDataInterface(SAPbobsCOM.SeriesServiceDataInterfaces.ssdiDocumentSeriesUserParams);
                        callaza_l_oDocumentSeriesUserParams.Document = callaza_a_alParam[0].ToString();
                        callaza_l_oDocumentSeriesUserParams.DocumentSubType = "--";
                        callaza_l_oDocumentSeriesUserParams.Series = CALLAZA_m_ParseInt(callaza_a_alParam[1].ToString());
                        callaza_l_oDocumentSeriesUserParams.User = CALLAZA_m_ParseInt(callaza_a_alParam[2].ToString());
                        callaza_l_oSeriesServices.SetDefaultSeriesForUser(callaza_l_oDocumentSeriesUserParams);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception callaza_a_excError)
            {
                // With callaza_a_bThrow false, any error is swallowed and the caller gets null,
                // the same as for an unknown method name.
                if (callaza_a_bThrow)
                    throw callaza_a_excError;
            }
            return callaza_l_oReturn;
        }

		/// <summary>
		/// Nastaví hodnoty pro potřebné popisky (vždy budou na callaza_a_alItems stejné jen s jinými písmeny jako CALLAZA_E nebo CALLAZA_EE
		/// </summary>
		/// <param name="callaza_a_sboForm">Form v SAP</param>
		/// <param name="callaza_a_alItems">Pole položek věnující se</param>
		public void CALLAZA_m_SetMandatoryItems(SAPbouiCOM.Form callaza_a_sboForm, ArrayList callaza_a_alItems)
		{
			try
			{
				CALLAZA_Form callaza_l_clsForm = this.CALLAZA_m_ConvertSboFormCallazaForm(callaza_a_sboForm);

                string callaza_l_sEditKey;
                string callaza_l_sItemUIDL;
                for (int callaza_l_i = 0; callaza_l_i < callaza_a_alItems.Count; callaza_l_i++)
                {
                    callaza_l_sEditKey = callaza_a_alItems[callaza_l_i].ToString();
                    // The label UID is "CALLAZA_L" plus the edit key without its first five
                    // characters, e.g. key "ABCDEName" gives label "CALLAZA_LName". A key shorter
                    // than five characters, a missing label item or an unregistered key all end in
                    // the rethrow.
                    callaza_l_sItemUIDL = "CALLAZA_L" + callaza_l_sEditKey.Substring(5);
                    SAPbouiCOM.StaticText callaza_l_clsLabel = (SAPbouiCOM.StaticText)callaza_a_sboForm.Items.Item(callaza_l_sItemUIDL).Specific;
                    // The label caption with ":" appended becomes the mandatory-field error text
                    // for that item.
                    callaza_l_clsForm.CALLAZA_p_Items[callaza_l_sEditKey].CALLAZA_p_MandatoryErrMsg = callaza_l_clsLabel.Caption + ":";

                }

			}
			catch (Exception callaza_a_excError)
			{
				throw callaza_a_excError;
			}
		}
		/// <summary>
		/// Vrací CALLAZA_Form instanci pro daný SBO-Form
		/// </summary>
		/// <param name="callaza_a_sboForm">SBO-Form</param>
		public CALLAZA.Base.Form.CALLAZA_Form CALLAZA_m_ConvertSboFormCallazaForm(SAPbouiCOM.Form callaza_a_sboForm)
		{
			CALLAZA_Form callaza_l_clsReturn = null;
			try
			{
				// The form is found by its SBO UniqueID, so it must have been registered in
				// CALLAZA_p_FormsCollection under that ID.
				callaza_l_clsReturn = (CALLAZA_Form)this.CALLAZA_p_AddOn.CALLAZA_p_FormsCollection[callaza_a_sboForm.UniqueID];
			}
			catch (Exception callaza_a_excError)
			{
				throw callaza_a_excError;
			}
			return callaza_l_clsReturn;
		}

		/// <summary>
		/// Volá set ke všem User Data Sourcům zadaného formu, které se nachází v callaza_a_dtValues, kde je název Columnu názvem UserDataSource a jeho hodnotou je hodnota datového pole
		/// </summary>
		/// <param name="callaza_a_sboForm">Form na kterém se mají změnit UserDataSource</param>
		/// <param name="callaza_a_dtValuesUDS">Datová tabulka s hodnotami, které mají být setovány jako hodnoty formou User Data Sourcu. Přičemž, název sloupce je název jednotlivého UDS, který se mění a v rámci prvního řádku je daná hodnota</param>
		public void CALLAZA_m_SetItemsUserDataSources(SAPbouiCOM.Form callaza_a_sboForm, DataTable callaza_a_dtValuesUDS)
		{
			try
			{
                if (callaza_a_dtValuesUDS != null)
                {
                    SAPbouiCOM.UserDataSources callaza_l_UserDataSurces = callaza_a_sboForm.DataSources.UserDataSources;
                    // A null table does nothing, but a table with columns and no rows throws at
                    // Rows[0]. Only the first row is used, and every column name must match an
                    // existing user data source on the form.
                    foreach (DataColumn callaza_l_dcColumn in callaza_a_dtValuesUDS.Columns)
                    {
                        (callaza_l_UserDataSurces.Item(callaza_l_dcColumn.ColumnName)).ValueEx = callaza_a_dtValuesUDS.Rows[0][callaza_l_dcColumn].ToString();
                    }
                }
        }
			catch (Exception callaza_a_excError)
			{
				throw callaza_a_excError;
			}
		}
		/// <summary>
		/// Vrací popis tabulky (text z Caption v UDT nebo Nazev v OTABLE)
		/// </summary>
		/// <param name="callaza_a_sTableName">Název tabulky bez @ popřípadě Ref</param>
		/// <returns>Popis tabulky, pokud neexistuje nebo není povedeno vrací název</returns>
		public string CALLAZA_m_GetTableDescr(string callaza_a_sTableName)
		{
			string callaza_l_sReturn = "";
			try
			{
				string callaza_l_sSelect = callaza_i_sSelectTableDescr.Replace("callaza_parameter", CALLAZA_m_GetStringAsSqlString(callaza_a_sTableName));
				callaza_l_sReturn = this.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect);
				// An empty result, or any error, falls back to the table name given.
				if (callaza_l_sReturn == "")
				{
					callaza_l_sReturn = callaza_a_sTableName;
				}
				else
				{
                    // Removes the add-on namespace marker from the description. Every "_" in
                    // CALLAZA_p_PrefixNamespace is first replaced by the add-on prefix plus "_",
                    // so namespace "AB_" with prefix "X" removes "ABX_".
                    callaza_l_sReturn = callaza_l_sReturn.Replace(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace.Replace("_", this.CALLAZA_p_AddOn.CALLAZA_p_AddOnPrefix  + "_"), "");
				}
			}
			catch
			{
				callaza_l_sReturn = callaza_a_sTableName;
			}
			return callaza_l_sReturn;
		}
		/// <summary>
		/// Vrací popis sloupce dané tabulky
		/// </summary>
		/// <param name="callaza_a_sTableName">Název Tabulky</param>
		/// <param name="a_sColumnName">Název Sloupce, může být i v podobě AliasID</param>
		/// <returns>Popis sloupce</returns>
		public string CALLAZA_m_GetColumnDescr(string callaza_a_sTableName, string a_sColumnName)
		{
			string callaza_l_sReturn = "";
			try
			{
                // User field aliases may arrive as "U_Name"; the "U_" is dropped before the
                // lookup.
                string callaza_l_sColumnName = (a_sColumnName.StartsWith("U_")) ? a_sColumnName.Substring(2) : a_sColumnName;
				string callaza_l_sSelect = callaza_i_sSelectColumnDescr.Replace("callaza_parameter1", CALLAZA_m_GetStringAsSqlString(callaza_a_sTableName));
				callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_m_GetStringAsSqlString(callaza_l_sColumnName));
				callaza_l_sReturn = this.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect);
				if (callaza_l_sReturn == "")
				{
					callaza_l_sReturn = a_sColumnName;
				}
				else
				{
                    callaza_l_sReturn = callaza_l_sReturn.Replace(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace.Replace("_", this.CALLAZA_p_AddOn.CALLAZA_p_AddOnPrefix  + "_"), "");
				}
			}
			catch
			{
				callaza_l_sReturn = a_sColumnName;
			}
			return callaza_l_sReturn;
		}
		/// <summary>
		/// Zjistí stav multidímového členění a dimenze a jejich popis
		/// </summary>
		/// <param name="a_sUseMltDims">Out: Je multidimenzní členění aktivní</param>
		/// <param name="a_sMDStyle">Out: Styl multidimenzního členění</param>
		/// <returns>Hashtable - DimCode - DimDesc</returns>
		public Hashtable CALLAZA_m_GetMultiDimInfo(out string a_sUseMltDims, out string a_sMDStyle)
		{
			Hashtable callaza_l_htMDs = new Hashtable();
			
			a_sUseMltDims = "";
			a_sMDStyle = "";
			DataTable callaza_l_dtTable = null;
			try
			{
				string callaza_l_sSelect = callaza_i_sSelectMultiDim;
				callaza_l_dtTable = CALLAZA_m_GetDataTable(callaza_l_sSelect);
				// Without rows, both out values stay "".
				if (callaza_l_dtTable != null && callaza_l_dtTable.Rows.Count > 0)
				{
					a_sUseMltDims = callaza_l_dtTable.Rows[0]["UseMltDims"].ToString();
					a_sMDStyle = callaza_l_dtTable.Rows[0]["MDStyle"].ToString();
				}
				callaza_l_sSelect = callaza_i_sSelectActiveDim;
				callaza_l_dtTable = CALLAZA_m_GetDataTable(callaza_l_sSelect);
				if (callaza_l_dtTable != null && callaza_l_dtTable.Rows.Count > 0)
				{
					foreach (DataRow callaza_l_drRow in callaza_l_dtTable.Rows)
					{
						// Hashtable.Add throws on a repeated DimCode, and that error is rethrown
						// to the caller.
						callaza_l_htMDs.Add(callaza_l_drRow["DimCode"], callaza_l_drRow["DimDesc"]);
					}
				}
			}
			catch (Exception callaza_a_excError)
			{
				throw callaza_a_excError;
			}
			finally
			{
				CALLAZA_m_ReleaseDataTable(callaza_l_dtTable);
			}
			return callaza_l_htMDs;
		}
			
			
		/// <summary>
		/// Vrací List s hodnotami zkoumaného sloupce matrixu
		/// </summary>
		/// <param name="callaza_a_sboForm">Form okna</param>
		/// <param name="callaza_a_sMatrix">Matrix</param>
		/// <param name="callaza_a_oColumnIndex">Column</param>
		/// <returns></returns>
		public ArrayList CALLAZA_m_GetMatrixCellsValues(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrix, object callaza_a_oColumnIndex)
		{
			ArrayList callaza_l_alReturn = new ArrayList();
			try
			{
				SAPbouiCOM.Matrix callaza_l_mtxBase = (SAPbouiCOM.Matrix)callaza_a_sboForm.Items.Item(callaza_a_sMatrix).Specific;
				// An empty matrix gives an empty list.
				if (callaza_l_mtxBase.RowCount > 0)
				{
                    string callaza_l_sBinding = "";
					#region Bind to table
					string callaza_l_sTable = callaza_l_mtxBase.Columns.Item(callaza_a_oColumnIndex).DataBind.TableName;
					if (callaza_l_sTable != "")
					{
                        SAPbouiCOM.Cells callaza_l_cellColumnCells = callaza_l_mtxBase.Columns.Item(callaza_a_oColumnIndex).Cells;
					}
					else
					{
                        callaza_l_sBinding = callaza_l_mtxBase.Columns.Item(callaza_a_oColumnIndex).DataBind.Alias;
					}
					#endregion
                    string callaza_l_sReturn;
                    // Matrix rows are numbered from 1.
                    for (int callaza_l_i = 1; callaza_l_i <= callaza_l_mtxBase.RowCount; callaza_l_i++)
                    {
                        //Podle toho jestli je matrix bindnuty k tabulce nebo ne, nacita hodnoty z sap formu nebo z usr datasourcu
                        if (callaza_l_sTable != "")
                        {
                            callaza_l_sReturn = CALLAZA_m_GetMatrixCellValueFromSAPForm(callaza_l_mtxBase, callaza_a_oColumnIndex, callaza_l_i);
                            callaza_l_alReturn.Add(callaza_l_sReturn);

                        }
                        else
                        {
                            // For a column without a table binding, GetLineData loads the row into
                            // the form's data sources and the value is then read through the
                            // column's bound alias. This leaves the last row's values in those
                            // data sources.
                            callaza_l_mtxBase.GetLineData(callaza_l_i);
                            callaza_l_sReturn = callaza_a_sboForm.DataSources.UserDataSources.Item(callaza_l_sBinding).Value;
                            callaza_l_alReturn.Add(callaza_l_sReturn);

                        }
                    }
				}
			}
			catch (Exception callaza_a_excError)
			{
				throw callaza_a_excError;
			}
			return callaza_l_alReturn;
		
		}
		/// <summary>
		/// Vrací předčíslí a číslo účtu bez kódu banky
		/// </summary>
		/// <param name="callaza_a_sUcet">Celé číslo účtu</param>
		/// <returns>Část před lomítkem, nebo celé číslo účtu pokud lomítko chybí</returns>
		public string CALLAZA_m_GetPrefixAndAccountFromComplex(string callaza_a_sUcet)
		{
			string callaza_l_sReturn = "";
			try
			{
				callaza_a_sUcet = callaza_a_sUcet.Trim();
				// Only the first "/" counts: "19-2000145399/0800" gives "19-2000145399". Without a
				// slash the whole trimmed text is returned, and null input shows a message box and
				// returns "".
				int callaza_l_iPos = callaza_a_sUcet.IndexOf("/");
				if (callaza_l_iPos < 0)
				{
					callaza_l_sReturn = callaza_a_sUcet;
				}
				else
				{
					callaza_l_sReturn = callaza_a_sUcet.Substring(0, callaza_l_iPos);
				}
                callaza_l_sReturn = callaza_l_sReturn.Trim();
			}
			catch (Exception callaza_a_excError)
			{
				CALLAZA_p_SboApplication.MessageBox(callaza_a_excError.Message, 1, "", "", "");
			}
			return callaza_l_sReturn;
		}
		/// <summary>
		/// Vrací kód banky z celého čísla účtu
		/// </summary>
		/// <param name="callaza_a_sStr">Celé číslo účtu</param>
		/// <returns>Kód banky nebo '' pokud není banka zadána</returns>
		public string CALLAZA_m_GetBankFromComplex(string callaza_a_sStr)
		{
			string callaza_l_sReturn = "";
			try
			{
				callaza_a_sStr = callaza_a_sStr.Trim();
				int callaza_l_iPos = callaza_a_sStr.IndexOf("/");
				if (callaza_l_iPos > -1)
				{
					// The part after the first "/" is returned, e.g. "2000145399/0800" gives
					// "0800"; with no slash the result is "".
					callaza_l_sReturn = callaza_a_sStr.Substring(callaza_l_iPos+1);
				}
			}
			catch (Exception callaza_a_excError)
			{
				CALLAZA_p_SboApplication.MessageBox(callaza_a_excError.Message, 1, "", "", "");
			}
			return callaza_l_sReturn;
		}

		/// <summary>
		/// Vrací  číslo účtu pro daný payment method
		/// </summary>
		/// <param name="callaza_a_sPayMethCod">PayMethCod</param>
		/// <param name="a_bSpecial">vyzaduje se specialni predcisli</param>
		/// <returns>číslo účtu nebo '' pokud není</returns>
		public string CALLAZA_m_GetAccountNumber(string callaza_a_sPayMethCod, bool a_bSpecial)
		{
			string callaza_l_sReturn = "";
			DataTable callaza_l_dtTable = null;
			try
			{
				string callaza_l_sSelect;
				if (a_bSpecial == true )
				{
					// a_bSpecial selects the callaza_i_sSelectAccountNumber239 query instead of
					// the plain one.
					callaza_l_sSelect = callaza_i_sSelectAccountNumber239.Replace("callaza_parameter", CALLAZA_m_GetStringAsSqlString(callaza_a_sPayMethCod));
				}
				else
				{
					callaza_l_sSelect = callaza_i_sSelectAccountNumber.Replace("callaza_parameter", CALLAZA_m_GetStringAsSqlString(callaza_a_sPayMethCod));
				}
				callaza_l_dtTable = CALLAZA_m_GetDataTable(callaza_l_sSelect);
				if (callaza_l_dtTable != null && callaza_l_dtTable.Rows.Count > 0)
				{
					// Only the first row counts. The account goes through m_OdstranVeduceNuly only
					// when the "mode" column is "2"; otherwise DflAccount is returned as read.
					if (callaza_l_dtTable.Rows[0]["mode"].ToString() =="2")
					{
						callaza_l_sReturn = m_OdstranVeduceNuly(callaza_l_dtTable.Rows[0]["DflAccount"].ToString());
					}
					else
					{
						callaza_l_sReturn = callaza_l_dtTable.Rows[0]["DflAccount"].ToString();
					}
				}
			}
 			catch (Exception callaza_a_excError)
			{
				// Errors are shown to the user and the method returns "".
				CALLAZA_p_SboApplication.MessageBox(callaza_a_excError.Message, 1, "", "", "");
			}
			finally
			{
				CALLAZA_m_ReleaseDataTable(callaza_l_dtTable);
			}
			return callaza_l_sReturn;
		}
		/// <summary>
		/// Ověří je-li platný variabilní symbol pro dané omezení
		/// </summary>
		/// <param name="callaza_a_sVar">Varsymbol</param>
		/// <param name="callaza_a_iLength">Max. délka varsymbolu</param>
		/// <param name="callaza_a_bSpecial">Použije se pouze číselný začátek varsymbolu</param>
		/// <param name="a_bDlhyVarSym">Dlouhý varsymbol (max. 35 znaků)</param>
		/// <returns></returns>
		public bool CALLAZA_m_IsVariableSymbolValid(ref string callaza_a_sVar, int callaza_a_iLength, bool callaza_a_bSpecial, bool a_bDlhyVarSym )
		{
			bool callaza_l_bValid = true;
			string callaza_l_sPool = "";
			try
			{
				callaza_a_sVar = callaza_a_sVar.Trim();
				// The long mode overrides callaza_a_iLength with 35 and otherwise runs the same
				// steps as the special mode.
				if (a_bDlhyVarSym )
				{
					callaza_a_iLength = 35;
					if (callaza_a_sVar == "")
					{
						callaza_l_bValid = false;
					}
					else
					{
						// In the long and special modes the value is cut to the length limit and
						// then to its leading run of digits. A non-digit first character or an
						// empty value makes it invalid.
						callaza_l_sPool = callaza_a_sVar;
						if (callaza_l_sPool.Length > callaza_a_iLength)
						{
							callaza_l_sPool = callaza_l_sPool.Substring(0, callaza_a_iLength);
						}
						for (int callaza_l_iChar = 0; callaza_l_iChar <= callaza_l_sPool.Length - 1; callaza_l_iChar++)
						{
							if (Char.IsNumber(callaza_l_sPool, callaza_l_iChar) == false)
							{
								if (callaza_l_iChar == 0)
								{
									callaza_l_bValid = false;
								}
								else
								{
									callaza_l_sPool = callaza_l_sPool.Substring(0, callaza_l_iChar);
								}
								break;
							}
						}
						if (callaza_l_bValid == true)
						{
							// The ref value becomes "" when the trimmed input was already all
							// digits within the limit, otherwise the shortened digit run. Example
							// with limit 10: "12345" leaves "", "123/ABC" leaves "123" and
							// "123456789012" leaves "1234567890".
							if (callaza_l_sPool == callaza_a_sVar)
							{
								callaza_a_sVar = "";
							}
							else
							{
								callaza_a_sVar = callaza_l_sPool;
							}
						}
					}
				}
				else if (callaza_a_bSpecial == true)
				{
					if (callaza_a_sVar == "")
					{
						callaza_l_bValid = false;
					}
					else
					{
						callaza_l_sPool = callaza_a_sVar;
						if (callaza_l_sPool.Length > callaza_a_iLength)
						{
							callaza_l_sPool = callaza_l_sPool.Substring(0, callaza_a_iLength);
						}
						for (int callaza_l_iChar = 0; callaza_l_iChar <= callaza_l_sPool.Length - 1; callaza_l_iChar++)
						{
							if (Char.IsNumber(callaza_l_sPool, callaza_l_iChar) == false)
							{
								if (callaza_l_iChar == 0)
								{
									callaza_l_bValid = false;
								}
								else
								{
									callaza_l_sPool = callaza_l_sPool.Substring(0, callaza_l_iChar);
								}
								break;
							}
						}
						if (callaza_l_bValid == true)
						{
							if (callaza_l_sPool == callaza_a_sVar)
							{
								callaza_a_sVar = "";
							}
							else
							{
								callaza_a_sVar = callaza_l_sPool;
							}
						}
					}
				}
				else
				{
					// This mode never shortens the value. It is invalid if it is empty, longer
					// than the limit or holds any non-digit, and the ref value only loses its
					// surrounding spaces.
					if (callaza_a_sVar == "")
					{
						callaza_l_bValid = false;
					}
					else if (callaza_a_sVar.Length > callaza_a_iLength)
					{
						callaza_l_bValid = false;
					}
					else
					{
						for (int callaza_l_iChar = 0; callaza_l_iChar <= callaza_a_sVar.Length - 1; callaza_l_iChar++)
						{
							if (Char.IsNumber(callaza_a_sVar, callaza_l_iChar) == false)
							{
								callaza_l_bValid = false;
								break;
							}
						}
					}
				}
			}
			catch (Exception callaza_a_excError)
			{
				// Null input throws at Trim and ends here as invalid, with a message box.
				callaza_l_bValid = false;
				CALLAZA_p_SboApplication.MessageBox(callaza_a_excError.Message, 1, "", "", "");
			}
			return callaza_l_bValid;
		}
		/// <summary>
		/// Ověří modulo 11
		/// </summary>
		/// <param name="callaza_a_sPrefixAndAccount"></param>
		/// <returns></returns>
		public bool CALLAZA_m_CheckModulo11(string callaza_a_sPrefixAndAccount)
		{
			// Checks a Czech account number. The prefix is left-padded to 6 digits and weighted
			// 10,5,8,4,2,1, and the account is padded to 10 digits and weighted
			// 6,3,7,9,10,5,8,4,2,1. Each weighted sum must divide by 11. Example: prefix 19
			// becomes 000019, giving 1*2 + 9*1 = 11. Account 2000145399 gives 12+10+20+40+12+18+9
			// = 121 = 11*11, so both parts pass. An empty prefix pads to zeros and always passes.
			bool callaza_l_bModulo = true;
			try
			{
				int callaza_l_iLength1 = 6;
				int callaza_l_iLength2 = 10;
				ArrayList callaza_l_aFirst = new ArrayList();
				ArrayList callaza_l_aSecond = new ArrayList();
				int callaza_l_iPartialResultFirst = 0;
				int callaza_l_iPartialResultSecond = 0;
				string callaza_l_sPrefix = CALLAZA_m_GetPrefixOnlyFromAccount(callaza_a_sPrefixAndAccount);
				callaza_l_sPrefix = callaza_l_sPrefix.PadLeft(callaza_l_iLength1, Convert.ToChar("0"));
				callaza_l_aFirst.Add(Convert.ToInt32("10"));
				callaza_l_aFirst.Add(Convert.ToInt32("5"));
				callaza_l_aFirst.Add(Convert.ToInt32("8"));
				callaza_l_aFirst.Add(Convert.ToInt32("4"));
				callaza_l_aFirst.Add(Convert.ToInt32("2"));
				callaza_l_aFirst.Add(Convert.ToInt32("1"));
				for(int callaza_l_i = 0; callaza_l_i < callaza_l_iLength1; callaza_l_i++)
				{
					callaza_l_iPartialResultFirst += CALLAZA_m_ParseInt(callaza_l_sPrefix.Substring(callaza_l_i,1)) * CALLAZA_m_ParseInt(callaza_l_aFirst[callaza_l_i].ToString());
				}
				if (callaza_l_iPartialResultFirst % 11 != 0)
				{
					// A failed sum returns false here without any message box; only exceptions
					// reach the catch that shows one.
					return false;
				}		

				string callaza_l_sAccount = CALLAZA_m_GetAccountOnlyFromAccount(callaza_a_sPrefixAndAccount);
				callaza_l_sAccount = callaza_l_sAccount.PadLeft(callaza_l_iLength2, Convert.ToChar("0"));
				callaza_l_aSecond.Add(Convert.ToInt32("6"));
				callaza_l_aSecond.Add(Convert.ToInt32("3"));
				callaza_l_aSecond.Add(Convert.ToInt32("7"));
				callaza_l_aSecond.Add(Convert.ToInt32("9"));
				callaza_l_aSecond.Add(Convert.ToInt32("10"));
				callaza_l_aSecond.Add(Convert.ToInt32("5"));
				callaza_l_aSecond.Add(Convert.ToInt32("8"));
				callaza_l_aSecond.Add(Convert.ToInt32("4"));
				callaza_l_aSecond.Add(Convert.ToInt32("2"));
				callaza_l_aSecond.Add(Convert.ToInt32("1"));
				for(int callaza_l_i = 0; callaza_l_i < callaza_l_iLength2; callaza_l_i++)
				{
					// A non-digit character in the account makes int.Parse throw, so the result is
					// false and the message is shown to the user.
					callaza_l_iPartialResultSecond += int.Parse(callaza_l_sAccount.Substring(callaza_l_i,1)) * int.Parse(callaza_l_aSecond[callaza_l_i].ToString());
				}
				if (callaza_l_iPartialResultSecond % 11 != 0)
				{
					return false;
				}		
			}
			catch (Exception callaza_a_excError)
			{
				callaza_l_bModulo = false;
				CALLAZA_p_SboApplication.MessageBox(callaza_a_excError.Message, 1, "", "", "");
			}
			return callaza_l_bModulo;
		}

		/// <summary>
		/// Vrací parametr v podobě validního sql stringu
		/// </summary>
		/// <param name="callaza_a_sStr"></param>
		/// <returns></returns>
		public string CALLAZA_m_GetStringAsSqlString(string callaza_a_sStr)
		{
			string callaza_l_sReturn = "";
			try
			{
				// Doubling single quotes lets the value sit inside a quoted SQL literal, e.g. a'b
				// becomes a''b. Null input returns "".
				callaza_l_sReturn = callaza_a_sStr.Replace("'", "''");
			}
			catch
			{}
			return callaza_l_sReturn;
		}
		/// <summary>
		/// Vrací modul "PLPR" a podmodul z PayMethCod
		/// </summary>
		/// <param name="callaza_a_sPayMethCod"></param>
		/// <returns></returns>
		public string CALLAZA_m_GetSubModulFromPayMethCod(string callaza_a_sPayMethCod)
		{
			string callaza_l_sReturn = "";
			try
			{
				string callaza_l_sSelect = callaza_i_sSelectGetSubmodulPLPR.Replace("callaza_parameter", CALLAZA_m_GetStringAsSqlString(callaza_a_sPayMethCod));
				string callaza_l_sSubmodul = CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect);
				if (callaza_l_sSubmodul != "" )
				{
					// The submodule is accepted only when "PLPR;" plus the submodule is a key of
					// CALLAZA_p_SubModuls.
					if (CALLAZA_p_AddOn.CALLAZA_p_SubModuls.ContainsKey("PLPR" + ";" + callaza_l_sSubmodul))
					{
						callaza_l_sReturn = callaza_l_sSubmodul;
					}
				}
			}
			catch (Exception callaza_a_excError)
			{
				CALLAZA_p_SboApplication.MessageBox(callaza_a_excError.Message, 1, "", "", "");
			}
			// This also runs after an exception, so the user then sees the exception message
			// followed by this error.
			if (callaza_l_sReturn == "")
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName,"CALLAZA_m_GetSubModulFromPayMethCod_01" );
				CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "OK", "", "");
			}

			return callaza_l_sReturn;
		}
		#endregion
	}
}
