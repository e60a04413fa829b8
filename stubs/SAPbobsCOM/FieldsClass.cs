// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: the fields of a recordset or of user fields.
using System;
using System.Collections.Generic;

namespace SAPbobsCOM
{
    public class FieldsClass : Fields
    {
        internal readonly List<FieldClass> List = new List<FieldClass>();

        public int Count { get { return List.Count; } }

        public Field Item(object Index)
        {
            if (Index is string)
            {
                FieldClass l_fld = List.Find(f => string.Equals(f.Name, (string)Index, StringComparison.OrdinalIgnoreCase));
                if (l_fld == null) throw new System.Runtime.InteropServices.COMException("Invalid field name '" + Index + "'");
                return l_fld;
            }
            int l_i = Convert.ToInt32(Index);
            if (l_i < 0 || l_i >= List.Count) throw new System.Runtime.InteropServices.COMException("Invalid field index " + l_i);
            return List[l_i];
        }
    }
}
