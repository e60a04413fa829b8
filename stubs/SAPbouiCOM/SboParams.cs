// Stand-in for the ERP client's UI API (SAPbouiCOM): the creation packages the add-on gets from Application.CreateObject (choose-from-list, form).
namespace SAPbouiCOM
{
    internal class SboParams : ChooseFromListCreationParams, FormCreationParams
    {
        public bool MultiSelection { get; set; }
        public string ObjectType { get; set; } = "";
        public string UniqueID { get; set; } = "";
        public string FormType { get; set; } = "";
        public string XmlData { get; set; } = "";
    }
}
