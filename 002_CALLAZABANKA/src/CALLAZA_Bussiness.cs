/*
 * Business layer of the banking add-on, built on the SAP Business One DI and UI APIs. The
 * constructor loads SQL statements by index from an XML file named after the form, reads the
 * add-on settings, and then takes an output file size from one of those statements. Properties
 * expose the localized standard texts, a settings row, a log list, a parameter table and counters
 * for the FHIV run, and a progress form. The methods read company admin data through the
 * CompanyService, split the company address into three lines, run a per-payment-type correction
 * statement, open a document form through menus, and look up a currency type for a series.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using SAPbouiCOM;
using CALLAZA.Base;

namespace CALLAZA.BANKA
{
    public partial class CALLAZA_Bussiness:CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        /// <summary>
        /// Concrete banking add-on instance, passed to the base constructor as well. It is kept
        /// here with its own type so that banking-specific members such as CALLAZA_p_SboApplication
        /// and CALLAZA_p_Bussiness can be reached without casting.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Used both as the base name of the XML file with the SQL statements and as the section
        /// key for the language resources, so renaming it breaks both lookups at once.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_Bussiness";
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Add-on version with every dot removed by the constructor, for example "10.0.5" becomes
        /// "1005".
        /// </summary>
        private string _sAddonVersionNum = "";

        /// <summary>
        /// These seven texts stay empty until CALLAZA_m_ReadStandardMessages fills them, so
        /// anything reading the matching properties before that call gets "".
        /// </summary>
        private string callaza_i_sMessageBOF = "";
        private string callaza_i_sMessageEOF = "";
        private string callaza_i_sMessageYes = "";
        private string callaza_i_sMessageNo = "";
        private string callaza_i_sMessageOK = "";
        private string callaza_i_sMessageCancel = "";
        private string callaza_i_sMessageContinue = "";

        /// <summary>
        /// The setter on CALLAZA_p_FDLOG replaces the whole list, so code still holding the
        /// previous reference keeps writing into the old list.
        /// </summary>
        private System.Collections.ArrayList callaza_i_alFDLOG = new System.Collections.ArrayList();
        /// <summary>
        /// Exposed read-only through p_Nastavenia. Callers cannot swap the row, but they can still
        /// change its column values because DataRow is a reference type.
        /// </summary>
        private System.Data.DataRow _drNastavenia;
        private System.Threading.Thread callaza_i_tFHIVThread;
        /// <summary>
        /// Starts as true and is exposed only through the read-only p_DlhyVarSym, so the shown code
        /// never changes it from outside.
        /// </summary>
        private bool _bDlhyVarSym = true;
        private System.Collections.Hashtable callaza_i_htFHIVParams = new System.Collections.Hashtable(); //drzi parametre pre FHIV
        private string _sAKTD = "Y";      //default: vsetko sa da editovat

        private int callaza_i_iFHIVCount;  //pocet platieb
        private int callaza_i_iFHIVCounter;  //citac alebo poradove cislo platby
        private bool callaza_i_bFHIVCanceled;   //ak by operator dal storno pocas exportovania platieb, tak by sa nemalo pokracovat
        /// <summary>
        /// Set only through the write-only CALLAZA_p_FDBGND property. No getter exists, so only
        /// members of this class can read it.
        /// </summary>
        private CALLAZA_FDBGND progressForm;

        /// <summary>
        /// Each of the string fields from here down holds SQL text that the constructor fills once
        /// from the XML file. Each field is tied to its statement by the index passed in the
        /// constructor, not by its position in this list.
        /// </summary>
        private string callaza_i_sSelectUpdateBAmP = "";
        private string callaza_i_sSelectCurrType = "";
        private string callaza_i_sSelectMyBankInfo = "";
        private string callaza_i_sSelectAccountNumber = "";
        private string callaza_i_sSelectGetSubmodulPLPR = "";
        private string callaza_i_sSelectAccountNumber239 = "";
        private string callaza_i_sSelectOutputDir = "";
        private string callaza_i_sSelectBankAccountCurr = "";
        private string callaza_i_sSelectDeleteBABO1 = "";
        private string callaza_i_sSelectInitPPL = "";
        private string callaza_i_sSelectMyBankInfo239 = "";
        private string callaza_i_sSelectUpdateDoc = "";
        private string callaza_i_sSelectUpdateBABO1 = "";
        private string callaza_i_sSelectBPBankInfo = "";
        private string callaza_i_sSelectBPInfo = "";
        private string callaza_i_sSelectUpdateJDT1 = "";
        private string callaza_i_sSelectUpdatePayment = "";
        private string callaza_i_sSelecISOCurrCod = "";
        private string callaza_i_sSelectUpdateDoc6 = "";
        private string callaza_i_sSelectUpdatePPL = "";
        private string _sSelectDatumIBAN = "";
        private string _sSelectValidIBAN = "";
        private string callaza_i_sSelectPLPR_01 = "";
        private string callaza_i_sSelectSepa_01 = "";
        private string callaza_i_sSelectSepa_02 = "";
        private string callaza_i_sSelectPLPR_01X = "";
        private string callaza_i_sSelectKM_03 = "";
        private string callaza_i_sSelectCiti_01 = "";
        private string callaza_i_sSelectMC3_2_03 = "";
        private string callaza_i_sSelectMC3_2_04 = "";
        private string callaza_i_sSelectMC3_2_05 = "";
        private string callaza_i_sSelectMC3_2_06 = "";
        private string callaza_i_sSelectABO_03 = "";
        private string callaza_i_sSelectABO2 = "";
        private string callaza_i_sSelectOption = "";
        private string callaza_i_sSelectColumnDescr = "";
        private string callaza_i_sSelectMultiDim = "";
        private string callaza_i_sSelectActiveDim = "";
        private string callaza_i_sSelectTableDescr = "";
        private string callaza_i_sSelectDuplOSCN = "";
        private string callaza_i_sSelectExistOCRN = "";
        private string callaza_i_sSelectUpdateBLK = "";
        private string callaza_i_sSelectBLK = "";
        private string callaza_i_sSelectDodavatelia = "";
        private string callaza_i_sUpdateOVBU = "";
        private string callaza_i_sDeleteIBAN = "";
        private string callaza_i_sDeleteOUD = "";
        private string callaza_i_sInsertIBAN = "";
        private string callaza_i_sInsertOUD = "";
        private string callaza_i_sSelectOCRB = "";
        private string callaza_i_sUpdateOCRB = "";
        private string callaza_i_sSelectDodavateliaBUNeoverene = "";
        private string callaza_i_sSelectXXFSOUD = "";
        /// <summary>
        /// Stays 0 when the statement in callaza_i_sSelectCUFDKELAROutFile returns an empty first
        /// value. Otherwise the constructor sets it to that value parsed as an integer.
        /// </summary>
        private int callaza_i_iCUFDKELAROutFileSize = 0;
        private string callaza_i_sSelectCUFDKELAROutFile = "";
        private string callaza_i_sSelectCompanyAddresse = "";




        /// <summary>
        /// Order matters here. The base constructor runs first, then the add-on field is set, the
        /// version is stripped, every statement is loaded, the settings are read, and only then is
        /// the file size parsed. Any exception from these steps escapes the constructor, so no
        /// instance is created.
        /// </summary>
        public CALLAZA_Bussiness(CALLAZA.BANKA.CALLAZA_AddOn callaza_a_clsAddOn)
            : base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn)
        {
            // This must come before the statement loading, because CALLAZA_p_AddOn, used to build
            // every XML path below, simply returns this field and would be null otherwise.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Throws NullReferenceException if the add-on reports a null version. Replace removes
            // every dot, not only the first.
            _sAddonVersionNum = callaza_i_clsAddOn.CALLAZA_p_AddOnVersion.Replace(".", "");
            // Every statement comes from the one XML file named after callaza_i_sFormName, picked
            // by its index. The indexes are not contiguous (17 to 19 are skipped, and 41, 104 and
            // 153 sit out of order), so each number must match the entry in that file; changing a
            // number silently loads a different statement.
            this.callaza_i_sSelectUpdateBAmP = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
            // The path is plain concatenation of directory, form name and extension with no
            // Path.Combine, so the directory value must already end with a separator for the file
            // to be found.
            this.callaza_i_sSelectCurrType = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 2);
            this.callaza_i_sSelectMyBankInfo = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 3);
            this.callaza_i_sSelectAccountNumber = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 4);
            this.callaza_i_sSelectGetSubmodulPLPR = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 5);
            this.callaza_i_sSelectAccountNumber239 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 6);
            this.callaza_i_sSelectOutputDir = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 7);
            this.callaza_i_sSelectBankAccountCurr = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 8);
            this.callaza_i_sSelectDeleteBABO1 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 9);
            this.callaza_i_sSelectInitPPL = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 10);
            this.callaza_i_sSelectMyBankInfo239 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 11);
            this.callaza_i_sSelectUpdateDoc = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 12);
            this.callaza_i_sSelectUpdateBABO1 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 13);
            this.callaza_i_sSelectBPBankInfo = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 14);
            this.callaza_i_sSelectBPInfo = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 15);
            this.callaza_i_sSelectUpdateJDT1 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 16);
            this.callaza_i_sSelectUpdatePayment = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 20);
            this.callaza_i_sSelecISOCurrCod = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 21);
            this.callaza_i_sSelectUpdateDoc6 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 22);
            this.callaza_i_sSelectUpdatePPL = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 23);
            this._sSelectDatumIBAN = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 24);
            this._sSelectValidIBAN = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 25);
            this.callaza_i_sSelectPLPR_01 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 100);
            this.callaza_i_sSelectSepa_01 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 101);
            this.callaza_i_sSelectSepa_02 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 102);
            this.callaza_i_sSelectPLPR_01X = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 103);
            this.callaza_i_sSelectKM_03 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 113);
            this.callaza_i_sSelectCiti_01 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 121);
            this.callaza_i_sSelectMC3_2_03 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 143);
            this.callaza_i_sSelectMC3_2_04 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 144);
            this.callaza_i_sSelectMC3_2_05 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 145);
            this.callaza_i_sSelectMC3_2_06 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 146);
            this.callaza_i_sSelectABO_03 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 153);
            this.callaza_i_sSelectABO2 = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 104);
            this.callaza_i_sSelectOption = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 41);
            this.callaza_i_sSelectColumnDescr = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 42);
            this.callaza_i_sSelectMultiDim = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 43);
            this.callaza_i_sSelectActiveDim = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 44);
            this.callaza_i_sSelectTableDescr = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 51);
            this.callaza_i_sSelectDuplOSCN = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 61);
            this.callaza_i_sSelectExistOCRN = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 71);
            this.callaza_i_sSelectUpdateBLK = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 81);
            this.callaza_i_sSelectBLK = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 82);
            this.callaza_i_sSelectDodavatelia = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 90);
            this.callaza_i_sUpdateOVBU = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 91);
            this.callaza_i_sDeleteIBAN = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 92);
            this.callaza_i_sDeleteOUD = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 93);
            this.callaza_i_sInsertIBAN = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 94);
            this.callaza_i_sInsertOUD = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 95);
            this.callaza_i_sSelectOCRB = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 96);
            this.callaza_i_sUpdateOCRB = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 97);
            this.callaza_i_sSelectDodavateliaBUNeoverene = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 98);
            this.callaza_i_sSelectXXFSOUD = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 99);
            // Index 105 supplies the statement whose first value becomes
            // callaza_i_iCUFDKELAROutFileSize at the end of this constructor.
            this.callaza_i_sSelectCUFDKELAROutFile = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 105);
            this.callaza_i_sSelectCompanyAddresse = base.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 106);

            // Runs only after every statement field above has been assigned, so anything it reads
            // from those fields is already loaded.
            this.m_GetAddOnSettings();


            // Int32.Parse accepts surrounding whitespace and an optional sign, for example " 2048
            // " gives 2048. Non-numeric text throws FormatException, and a null result passes the
            // != "" test and then throws ArgumentNullException, in both cases aborting the
            // constructor.
            string sCUFDKELAROutFileSize = base.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectCUFDKELAROutFile);
            if (sCUFDKELAROutFileSize != "")
                callaza_i_iCUFDKELAROutFileSize = System.Int32.Parse(sCUFDKELAROutFileSize);
        }


        /// <summary>
        /// Returns the concrete banking add-on stored in the constructor. Unqualified uses of
        /// CALLAZA_p_AddOn inside this class resolve to this property.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Read-only access to the settings row; see the field note about changing its columns.
        /// </summary>
        public System.Data.DataRow p_Nastavenia
        {
            get { return _drNastavenia; }
        }

        public string CALLAZA_p_MessageBOF
        {
            get { return callaza_i_sMessageBOF; }
        }

        public string CALLAZA_p_MessageEOF
        {
            get { return callaza_i_sMessageEOF; }
        }

        public string CALLAZA_p_MessageYes
        {
            get { return callaza_i_sMessageYes; }
        }

        public string CALLAZA_p_MessageNo
        {
            get { return callaza_i_sMessageNo; }
        }

        public string CALLAZA_p_MessageOK
        {
            get { return callaza_i_sMessageOK; }
        }

        public string CALLAZA_p_MessageCancel
        {
            get { return callaza_i_sMessageCancel; }
        }

        public string CALLAZA_p_MessageContinue
        {
            get { return callaza_i_sMessageContinue; }
        }

        /// <summary>
        /// Both getter and setter are public, so any caller can replace the log list for everyone
        /// sharing this business object.
        /// </summary>
        public System.Collections.ArrayList CALLAZA_p_FDLOG
        {
            set { callaza_i_alFDLOG = value; }
            get { return callaza_i_alFDLOG; }
        }
        /// <summary>
        /// Only a getter is exposed, but the Hashtable itself is returned, so callers add and
        /// remove FHIV parameters directly in this shared instance.
        /// </summary>
        public System.Collections.Hashtable CALLAZA_p_FHIVParams
        {
            get { return callaza_i_htFHIVParams; }
        }

        /// <summary>
        /// Write-only property: callers hand in the progress form, and only members of this class
        /// can read it back.
        /// </summary>
        public CALLAZA_FDBGND CALLAZA_p_FDBGND
        {
            set { progressForm = value; }
        }

        /// <summary>
        /// Read-only view of _bDlhyVarSym, which is true unless code in this class changes it.
        /// </summary>
        public bool p_DlhyVarSym
        {
            get { return _bDlhyVarSym; }
        }


        #region CALLAZA_m_GetAdminInfo
        /// <summary>
        /// The base implementation is tried first, and the CompanyService is queried only when the
        /// base returns false. The result is true when the base handled the code or when the code
        /// is one of the three handled here. For any other code, including "Country", the value
        /// becomes "" and the result is false.
        /// </summary>
        public override bool CALLAZA_m_GetAdminInfo(string callaza_a_sCode, ref string callaza_a_sValue)
        {
            bool bAsName = true;
            if (!base.CALLAZA_m_GetAdminInfo(callaza_a_sCode, ref callaza_a_sValue))
            {

                try
                {
                    // The CompanyService and AdminInfo objects are fetched anew on every call that
                    // gets past the base lookup, and no value is cached between calls.
                    SAPbobsCOM.CompanyService oCompanyService = (SAPbobsCOM.CompanyService)base.CALLAZA_p_SboCompany.GetCompanyService();
                    SAPbobsCOM.AdminInfo oAdmin = (SAPbobsCOM.AdminInfo)oCompanyService.GetAdminInfo();
                    switch (callaza_a_sCode)
                    {
                        case "Address":
                            callaza_a_sValue = oAdmin.Address;
                            break;
                        case "AccountSegmentsSeparator":
                            callaza_a_sValue = oAdmin.AccountSegmentsSeparator;
                            break;
                        // The enum value is turned into a Boolean string, for example tYES gives
                        // "True" and any other value gives "False", so callers compare against
                        // Boolean.TrueString rather than "Y".
                        case "DisplayCurrencyontheRight":
                            {
                                SAPbobsCOM.BoYesNoEnum val = oAdmin.DisplayCurrencyontheRight;
                                if (((val) == (SAPbobsCOM.BoYesNoEnum.tYES)))
                                    callaza_a_sValue = System.Boolean.TrueString;
                                else
                                    callaza_a_sValue = System.Boolean.FalseString;
                                break;
                            }
                        default:
                            // An unknown code is not an error: the value is cleared and false is
                            // returned, so callers must check the return value to tell "no such
                            // code" from an empty value.
                            callaza_a_sValue = "";
                            bAsName = false;
                            break;
                    }
                }
                catch (System.Exception exc)
                {
                    // The ref value is cleared before rethrowing, so a caller that catches the
                    // exception never sees a half-set value.
                    callaza_a_sValue = "";
                    bAsName = false;
                    throw exc;
                }
                
            }
            return bAsName;
        }
        #endregion

        #region CALLAZA_m_ReadStandardMessages
        /// <summary>
        /// Fills the standard button and navigation texts from the language resources, using keys
        /// _01 to _07 under this form name.
        /// </summary>
        public override void CALLAZA_m_ReadStandardMessages()
        {
            callaza_i_sMessageBOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_01");
            callaza_i_sMessageEOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_02");
            callaza_i_sMessageYes = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_03");
            callaza_i_sMessageNo = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_04");
            callaza_i_sMessageOK = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_05");
            callaza_i_sMessageCancel = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_06");
            callaza_i_sMessageContinue = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_07");
        }
        #endregion

        #region CALLAZA_m_ManualSeriesName
        /// <summary>
        /// Returns the localized text stored under key _01 for this form name, looked up fresh on
        /// each call with nothing cached.
        /// </summary>
        public string CALLAZA_m_ManualSeriesName()
        {
            return CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ManualSeriesName_01");
        }
        #endregion

        #region CALLAZA_m_GetCompanyAddresses
        /// <summary>
        /// The admin address is split on "\r" into at most three lines. When a_bCountry is true,
        /// one line equal to the country name is dropped, and blank lines are then pulled up.
        /// Example with a_bCountry true: "Main 1\rTown\rSlovakia", where the country name is
        /// "Slovakia", gives "Main 1", "Town" and "". Text after a third "\r" is discarded.
        /// </summary>
        public string CALLAZA_m_GetCompanyAddresses(out string callaza_a_sAddress1, out string callaza_a_sAddress2, out string callaza_a_sAddress3, bool a_bCountry)
        {
            string sCountry = "";
            callaza_a_sAddress1 = "";
            callaza_a_sAddress2 = "";
            callaza_a_sAddress3 = "";
            try
            {
                string sTemp = "";
                CALLAZA_m_GetAdminInfo("Address", ref sTemp);
                // "Country" is not one of the codes this class handles, so sCountry stays ""
                // unless the base lookup supplies it.
                CALLAZA_m_GetAdminInfo("Country", ref sCountry);

                // Only "\r" is searched for, so with "\r\n" breaks the "\n" stays at the start of
                // the next line and that line no longer equals the country name in the comparison
                // below.
                int iIndex = sTemp.IndexOf("\r");
                if (iIndex >= 0)
                {
                    if (iIndex > 0)
                    {
                        callaza_a_sAddress1 = sTemp.Substring(0, iIndex);
                        if (sTemp.Length > iIndex)
                            sTemp = sTemp.Substring(iIndex + 1);
                        else
                            sTemp = "";
                    }
                    else
                    {
                        callaza_a_sAddress1 = "";
                        sTemp = sTemp.Substring(iIndex + 1);
                    }
                }
                else
                {
                    // No break means the whole remainder becomes this line and nothing is left for
                    // the following lines.
                    callaza_a_sAddress1 = sTemp;
                    sTemp = "";
                }

                iIndex = sTemp.IndexOf("\r");
                if (iIndex >= 0)
                {
                    if (iIndex > 0)
                    {
                        callaza_a_sAddress2 = sTemp.Substring(0, iIndex);
                        if (sTemp.Length > iIndex)
                            sTemp = sTemp.Substring(iIndex + 1);
                        else
                            sTemp = "";
                    }
                    else
                    {
                        callaza_a_sAddress2 = "";
                        sTemp = sTemp.Substring(iIndex + 1);
                    }
                }
                else
                {
                    callaza_a_sAddress2 = sTemp;
                    sTemp = "";
                }

                iIndex = sTemp.IndexOf("\r");
                if (iIndex >= 0)
                {
                    if (iIndex > 0)
                    {
                        callaza_a_sAddress3 = sTemp.Substring(0, iIndex);
                        if (sTemp.Length > iIndex)
                            sTemp = sTemp.Substring(iIndex + 1);
                        else
                            sTemp = "";
                    }
                    else
                    {
                        callaza_a_sAddress3 = "";
                        sTemp = sTemp.Substring(iIndex + 1);
                    }
                }
                else
                {
                    callaza_a_sAddress3 = sTemp;
                    sTemp = "";
                }

                if (a_bCountry)
                {
                    // Single quotes in the code are doubled and a null code becomes "", then the
                    // country name is read from the country table by that code.
                    string sSelect = "SELECT \"Name\" FROM \"OCRY\" WHERE \"Code\"='" + (sCountry ?? "").Replace("'", "''") + @"'";
                    string sCountryName = base.CALLAZA_m_GetFirstValueFromRecord(sSelect);
                    if (callaza_a_sAddress3.ToUpper() == sCountryName.ToUpper())
                    {
                        callaza_a_sAddress3 = "";
                    }
                    else
                    {
                        if (callaza_a_sAddress2.ToUpper() == sCountryName.ToUpper())
                        {
                            callaza_a_sAddress2 = "";
                        }
                        else
                        {
                            if (callaza_a_sAddress1.ToUpper() == sCountryName.ToUpper())
                            {
                                callaza_a_sAddress1 = "";
                            }
                        }
                    }
                }
                if (callaza_a_sAddress1 == "")
                {
                    callaza_a_sAddress1 = callaza_a_sAddress2;
                    callaza_a_sAddress2 = callaza_a_sAddress3;
                    callaza_a_sAddress3 = "";
                }
                if (callaza_a_sAddress2 == "")
                {
                    callaza_a_sAddress2 = callaza_a_sAddress3;
                    callaza_a_sAddress3 = "";
                }
            }
            catch (System.Exception exc)
            {
                throw exc;
            }
            // Returns the country code obtained above, not the country name, while the address
            // lines go out through the out parameters.
            return sCountry;
        }
        #endregion

        #region CALLAZA_m_CorrectNegativeValues_BAmP
        /// <summary>
        /// "PLN" runs the statement loaded at index 1 and "PPL" runs the one at index 10. The
        /// comparison is ordinal and case-sensitive, so "pln", null or any other value runs nothing
        /// and returns silently.
        /// </summary>
        public void CALLAZA_m_CorrectNegativeValues_BAmP(string a_sTypPlatby)
        {
            try
            {
                string sSelect;
                if (a_sTypPlatby == "PLN")
                {
                    sSelect = this.callaza_i_sSelectUpdateBAmP;
                    base.CALLAZA_m_ExecSQLCommand(sSelect);
                }
                else if (a_sTypPlatby == "PPL")
                {
                    sSelect = this.callaza_i_sSelectInitPPL;
                    base.CALLAZA_m_ExecSQLCommand(sSelect);
                }
            }
            catch (System.Exception exc)
            {
                throw exc;
            }
        }
        #endregion

        #region CALLAZA_m_LinkToDocumentsSpec
        /// <summary>
        /// The argument is expected as a two-character type, one separator character, then the
        /// number, for example "ZP 123" gives type "ZP" and number "123". The character at position
        /// 2 is skipped. A string shorter than two characters throws in the first Substring, and
        /// one exactly two characters long throws in the second.
        /// </summary>
        public void CALLAZA_m_LinkToDocumentsSpec(string callaza_a_sTypeAndDocNum)
        {
            string sForm = "", sMenuItem = "";
            try
            {
                string sDocType = callaza_a_sTypeAndDocNum.Substring(0, 2);
                string sDocNum = callaza_a_sTypeAndDocNum.Substring(3);
                // treba zistit z ktoreho menu prislo toto volanie
                if (sDocType == "ZP")
                {
                    sForm = "65309";
                    sMenuItem = "2330";
                }
                // The first menu opens the target form. The second menu must follow before the
                // document number is written into item "8" and item "1" is clicked.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem(sMenuItem);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("1281");

                // iFormCount stays 0 if no open form of that type is found, and the lookups below
                // then run with instance count 0.
                int iFormCount = 0, iFormType = base.CALLAZA_m_ParseInt(sForm);
                // When several forms of the type are open, the one with the highest TypeCount is
                // chosen, which is the instance the menu activation above just opened.
                foreach (SAPbouiCOM.Form temp in base.CALLAZA_p_SboApplication.Forms)
                {
                    if (temp.TypeEx == sForm)
                    {
                        if (temp.TypeCount > iFormCount)
                            iFormCount = temp.TypeCount;
                    }
                }
                // The value is written through the add-on's business object rather than this
                // instance, and item "1" on the same form instance is clicked straight after.
                CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(iFormType, iFormCount, "8", sDocNum);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(iFormType, iFormCount).Items.Item("1").Click(BoCellClickType.ct_Regular);
            }
            catch (System.Exception exc)
            {
                throw exc;
            }
        }
        #endregion


        #region CALLAZA_m_GetCurrType
        /// <summary>
        /// Returns the first value of the statement loaded at index 2, once the quote-escaped
        /// series has been substituted. Exceptions from the query are rethrown to the caller.
        /// </summary>
        public string CALLAZA_m_GetCurrType(string callaza_a_sSeries)
        {
            string sCurrType = "";
            try
            {
                // Single quotes in the series are doubled before substitution. A null series
                // removes the "callaza_parameter" placeholder, because String.Replace with a null
                // replacement deletes every occurrence.
                string sSelect = this.callaza_i_sSelectCurrType.Replace("callaza_parameter", callaza_a_sSeries == null ? null : callaza_a_sSeries.Replace("'", "''"));
                // Whatever CALLAZA_m_GetFirstValueFromRecord returns is passed straight back, so
                // the "" initial value matters only if that call returns without setting anything
                // else.
                sCurrType = base.CALLAZA_m_GetFirstValueFromRecord(sSelect);
            }
            catch (System.Exception exc)
            {
                throw exc;

            }
            return sCurrType;
        }
        #endregion
    }
}
