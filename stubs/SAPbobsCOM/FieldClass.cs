// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: one field of a recordset or of user fields.
using System;

namespace SAPbobsCOM
{
    public class FieldClass : Field
    {
        private readonly Func<object> callaza_i_get;
        private readonly Action<object> callaza_i_set;

        internal FieldClass(string name, BoFieldTypes type, Func<object> get, Action<object> set)
        {
            Name = name; Type = type; callaza_i_get = get; callaza_i_set = set;
        }

        public string Name { get; private set; }
        public BoFieldTypes Type { get; private set; }
        public string Description { get { return Name; } }

        public object Value
        {
            get { return callaza_i_get(); }
            set
            {
                if (callaza_i_set == null) throw new System.Runtime.InteropServices.COMException("Field " + Name + " is read-only");
                callaza_i_set(value);
            }
        }
    }
}
