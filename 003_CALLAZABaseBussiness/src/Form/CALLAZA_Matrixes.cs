/*
 * Keeps matrix wrappers of a form keyed by item UID. Each wrapper is built from the form's item
 * the first time its UID is asked for, and cached from then on. Enumeration copies the cached
 * wrappers under the lock.
 */
using System.Collections;
using System.Collections.Generic;
using SAP = SAPbouiCOM;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Matrix wrappers of a form by item UID.
    /// </summary>
    public class CALLAZA_Matrixes : IEnumerable
    {
        private CALLAZA_Form callaza_i_clsForm;
        private Dictionary<string, CALLAZA_Matrix> callaza_i_dicMatrixes = new Dictionary<string, CALLAZA_Matrix>();

        internal CALLAZA_Matrixes(CALLAZA_Form callaza_a_clsForm)
        {
            callaza_i_clsForm = callaza_a_clsForm;
        }

        public CALLAZA_Matrix this[string callaza_a_sMatrixUID]
        {
            get
            {
                lock (callaza_i_dicMatrixes)
                {
                    CALLAZA_Matrix l_clsMatrix;
                    if (!callaza_i_dicMatrixes.TryGetValue(callaza_a_sMatrixUID, out l_clsMatrix))
                    {
                        // Cached per UID, so later lookups return the same wrapper and the column
                        // messages set on it are kept.
                        l_clsMatrix = new CALLAZA_Matrix((SAP.Matrix)callaza_i_clsForm.CALLAZA_p_SboForm.Items.Item(callaza_a_sMatrixUID).Specific, callaza_a_sMatrixUID);
                        callaza_i_dicMatrixes.Add(callaza_a_sMatrixUID, l_clsMatrix);
                    }
                    return l_clsMatrix;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            lock (callaza_i_dicMatrixes) return new List<CALLAZA_Matrix>(callaza_i_dicMatrixes.Values).GetEnumerator();
        }
    }
}
