// Stand-in for the ERP client's UI API (SAPbouiCOM): a choose-from-list (the client's pick list of one object's table, with conditions).
using System.Collections.Generic;

namespace SAPbouiCOM
{
    internal class SboChooseFromList : ChooseFromList
    {
        // object type -> table, key column (as the add-on's lists read them)
        private static readonly Dictionary<string, string[]> callaza_i_tables = new Dictionary<string, string[]>
        {
            { "1", new[] { "OACT", "AcctCode" } }, { "2", new[] { "OCRD", "CardCode" } }, { "10", new[] { "OCRG", "GroupCode" } },
            { "63", new[] { "OPRJ", "PrjCode" } }, { "147", new[] { "OPYM", "PayMethCod" } }, { "247", new[] { "OBPL", "BPLId" } }
        };
        private ConditionsClass callaza_i_conditions = new ConditionsClass();
        internal SboChooseFromList(string uid, string objectType, bool multi) { UniqueID = uid; ObjectType = objectType ?? ""; MultiSelection = multi; }
        public string UniqueID { get; private set; }
        public string ObjectType { get; private set; }
        public bool MultiSelection { get; private set; }
        public Conditions GetConditions() { return callaza_i_conditions.Clone(); }
        public void SetConditions(Conditions Conditions) { callaza_i_conditions = ((ConditionsClass)Conditions ?? new ConditionsClass()).Clone(); }

        internal string Table { get { string[] t; return callaza_i_tables.TryGetValue(ObjectType, out t) ? t[0] : ObjectType.StartsWith("@") ? ObjectType : "@" + ObjectType; } }
        internal string Key { get { string[] t; return callaza_i_tables.TryGetValue(ObjectType, out t) ? t[1] : "Code"; } }

        // the row the user picks: value of the alias column (or the table's key), within the conditions; null if there is none
        internal SboDataTable Pick(ApplicationClass app, string alias, string value)
        {
            ConditionsClass c = callaza_i_conditions.Clone();
            Condition k = c.Add();
            k.Alias = string.IsNullOrEmpty(alias) ? Key : alias;
            k.CondVal = value;
            SboDataTable dt = new SboDataTable(app, UniqueID);
            dt.ExecuteQuery("SELECT * FROM [" + Table + "]" + ApplicationClass.Where(c));
            if (dt.Count == 0) return null;
            dt.Data.RemoveRange(1, dt.Count - 1);
            return dt;
        }
    }
}
