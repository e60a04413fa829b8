using System.Collections.Generic;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Values written with a record besides the changed items (key, table, column, value); they win over an item of the same column.
    /// </summary>
    public class CALLAZA_AdditiveValues
    {
        private List<string[]> callaza_i_lstValues = new List<string[]>();

        public void Clear()
        {
            callaza_i_lstValues.Clear();
        }

        public void CALLAZA_m_Add(string callaza_a_sItemUID, string callaza_a_sTable, string callaza_a_sField, string callaza_a_sValue)
        {
            callaza_i_lstValues.RemoveAll(delegate (string[] l_s) { return l_s[0] == callaza_a_sItemUID && l_s[1] == callaza_a_sTable; });
            callaza_i_lstValues.Add(new string[] { callaza_a_sItemUID, callaza_a_sTable, callaza_a_sField, callaza_a_sValue });
        }

        internal List<string[]> CALLAZA_p_Values { get { return callaza_i_lstValues; } }
    }
}
