// Stand-in for the ERP client's UI API (SAPbouiCOM): the enumerations the add-on passes to and reads from the client.
namespace SAPbouiCOM
{
    public enum BoAppEventTypes { aet_ShutDown = 1, aet_CompanyChanged, aet_LanguageChanged, aet_ServerTerminition, aet_FontChanged }
    public enum BoEventTypes
    {
        et_ITEM_PRESSED = 1, et_KEY_DOWN = 2, et_GOT_FOCUS = 3, et_LOST_FOCUS = 4, et_COMBO_SELECT = 5,
        et_CLICK = 6, et_DOUBLE_CLICK = 7, et_MATRIX_LINK_PRESSED = 8, et_MATRIX_COLLAPSE_PRESSED = 9, et_VALIDATE = 10,
        et_MATRIX_LOAD = 11, et_DATASOURCE_LOAD = 12, et_FORM_LOAD = 16, et_FORM_UNLOAD = 17, et_FORM_ACTIVATE = 18,
        et_FORM_DEACTIVATE = 19, et_FORM_CLOSE = 20, et_FORM_RESIZE = 21, et_FORM_KEY_DOWN = 22, et_FORM_MENU_HILIGHT = 23,
        et_PRINT = 24, et_PRINT_DATA = 25, et_CHOOSE_FROM_LIST = 27, et_RIGHT_CLICK = 28, et_MENU_CLICK = 32,
        et_FORM_DATA_ADD = 33, et_FORM_DATA_UPDATE = 34, et_FORM_DATA_DELETE = 35, et_FORM_DATA_LOAD = 36,
        et_PICKER_CLICKED = 37, et_GRID_SORT = 38, et_Drag = 39, et_FORM_DRAW = 40, et_UDO_FORM_BUILD = 41, et_UDO_FORM_OPEN = 42
    }
    public enum BoMenuType { mt_STRING = 1, mt_POPUP = 2, mt_SEPERATOR = 3 }
    public enum BoFormItemTypes
    {
        it_BUTTON = 4, it_STATIC = 8, it_EDIT = 16, it_FOLDER = 99, it_RECTANGLE = 100, it_ACTIVE_X = 102, it_PANE_COMBO_BOX = 104,
        it_COMBO_BOX = 113, it_LINKED_BUTTON = 116, it_PICTURE = 117, it_EXTEDIT = 118, it_CHECK_BOX = 121,
        it_OPTION_BUTTON = 122, it_MATRIX = 127, it_GRID = 128, it_BUTTON_COMBO = 129
    }
    public enum BoDataType
    {
        dt_DATE = 2, dt_LONG_NUMBER = 3, dt_SHORT_NUMBER = 4, dt_PRICE = 5, dt_SUM = 6, dt_QUANTITY = 7, dt_PERCENT = 8,
        dt_SHORT_TEXT = 9, dt_LONG_TEXT = 10, dt_RATE = 11, dt_MEASURE = 12
    }
    public enum BoSearchKey { psk_Index = 0, psk_ByValue = 1, psk_ByDescription = 2 }
    public enum BoOrderType { ot_SelectionOrder = 0, ot_RowOrder = 1 }
    public enum BoCellClickType { ct_Regular = 1, ct_Collapsed = 2, ct_Linked = 3 }
    /// <summary>
    /// The UI API enumeration has further operations, such as greater than, contains and between;
    /// only these five exist in this stub.
    /// </summary>
    public enum BoConditionOperation { co_NONE = 0, co_EQUAL = 1, co_NOT_EQUAL = 2, co_IS_NULL = 3, co_NOT_NULL = 4 }
    public enum BoCreatableObjectType { cot_FormCreationParams = 1, cot_ChooseFromListCreationParams = 2 }
    public enum BoExpandType { et_ValueOnly = 1, et_DescriptionOnly = 2, et_ValueDescription = 3 }
    public enum BoFormMode { fm_FIND_MODE = 0, fm_OK_MODE = 1, fm_UPDATE_MODE = 2, fm_ADD_MODE = 3, fm_VIEW_MODE = 4, fm_PRINT_MODE = 5, fm_EDIT_MODE = 6 }
    public enum BoFormStateEnum { fs_Minimized = 1, fs_Maximized = 2, fs_Restore = 3 }
    /// <summary>
    /// The client's enumeration lists many more linked objects, items among them; only these
    /// members exist in this stub.
    /// </summary>
    public enum BoLinkedObject
    {
        lf_None = 0, lf_GLAccounts = 1, lf_BusinessPartner = 2, lf_Invoice = 13, lf_InvoiceCreditMemo = 14, lf_PurchaseInvoice = 18,
        lf_PurchaseInvoiceCreditMemo = 19, lf_Receipt = 24, lf_JournalPosting = 30, lf_Drafts = 112, lf_CorrectionInvoice = 132
    }
    public enum BoMatrixSelect { ms_None = 0, ms_Single = 1, ms_Auto = 2 }
    public enum BoMessageTime { bmt_Short = 0, bmt_Medium = 1, bmt_Long = 2 }
    public enum BoModifiersEnum { mt_None = 0, mt_SHIFT = 1, mt_CTRL = 2, mt_ALT = 4 }
    public enum BoStatusBarMessageType { smt_None = 0, smt_Warning = 1, smt_Error = 2, smt_Success = 3 }
}
