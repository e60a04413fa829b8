// Stand-in for the ERP client's UI API (SAPbouiCOM): the conditions the add-on builds for a data-source query or a choose-from-list.
using System.Collections;
using System.Collections.Generic;

namespace SAPbouiCOM
{
    public class ConditionsClass : Conditions
    {
        internal class Cond : Condition { public string Alias { get; set; } public BoConditionOperation Operation { get; set; } = BoConditionOperation.co_EQUAL; public string CondVal { get; set; } = ""; }
        internal readonly List<Cond> List = new List<Cond>();
        public virtual int Count { get { return List.Count; } }
        public virtual Condition Add() { Cond c = new Cond(); List.Add(c); return c; }
        public virtual Condition Item(int Index) { return List[Index]; }
        internal ConditionsClass Clone()
        {
            ConditionsClass c = new ConditionsClass();
            foreach (Cond x in List) c.List.Add(new Cond { Alias = x.Alias, Operation = x.Operation, CondVal = x.CondVal });
            return c;
        }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }
}
