// Stand-in for the ERP client's UI API (SAPbouiCOM): a form's choose-from-lists.
namespace SAPbouiCOM
{
    internal class SboChooseFromLists : SboList<SboChooseFromList>, ChooseFromListCollection
    {
        internal SboChooseFromLists() : base("ChooseFromList", x => x.UniqueID) { }
        public ChooseFromList Item(object Index) { return Get(Index); }
        public ChooseFromList Add(ChooseFromListCreationParams CreationPackage)
        {
            return AddNew(new SboChooseFromList(CreationPackage.UniqueID, CreationPackage.ObjectType, CreationPackage.MultiSelection));
        }
    }
}
