// Stand-in for the ERP client's UI API (SAPbouiCOM): what an item or matrix column is (type, caption, binding, valid values, check values, choose-from-list, link).
namespace SAPbouiCOM
{
    internal class SboDef
    {
        internal BoFormItemTypes Type;
        internal string Caption = "", ValOn = "Y", ValOff = "N", CflUid = "", CflAlias = "", Group = "", LinkedObjectType = "";
        internal int Pane;
        internal BoExpandType ExpandType = BoExpandType.et_ValueOnly;
        internal BoLinkedObject LinkedObject = BoLinkedObject.lf_None;
        internal readonly SboBind Bind = new SboBind();
        internal readonly SboValidValues VV = new SboValidValues();
        internal SboDef(BoFormItemTypes type) { Type = type; }
    }
}
