// Stand-in for the ERP client's UI API (SAPbouiCOM): the creation package the add-on gets from Application.CreateObject (choose-from-list).
namespace SAPbouiCOM
{
    internal class SboParams : ChooseFromListCreationParams
    {
        public bool MultiSelection { get; set; }
        public string ObjectType { get; set; } = "";
        public string UniqueID { get; set; } = "";
    }
}
