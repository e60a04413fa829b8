/*
 * Keeps a matrix's column wrappers by column UID and creates one on first lookup, so any UID
 * returns a wrapper, even one that names no real column. Lookups and enumeration lock the
 * dictionary, and enumeration walks a copy of the wrappers taken under that lock.
 */
using System.Collections;
using System.Collections.Generic;

namespace CALLAZA.Base.Form
{
    public class CALLAZA_MatrixColumns : IEnumerable
    {
        private Dictionary<string, CALLAZA_MatrixColumn> callaza_i_dicColumns = new Dictionary<string, CALLAZA_MatrixColumn>();

        public CALLAZA_MatrixColumn this[string callaza_a_sColumnUID]
        {
            get
            {
                lock (callaza_i_dicColumns)
                {
                    CALLAZA_MatrixColumn l_clsColumn;
                    // A new wrapper is stored with an empty mandatory message and returned from
                    // the same call.
                    if (!callaza_i_dicColumns.TryGetValue(callaza_a_sColumnUID, out l_clsColumn))
                        callaza_i_dicColumns.Add(callaza_a_sColumnUID, l_clsColumn = new CALLAZA_MatrixColumn(callaza_a_sColumnUID));
                    return l_clsColumn;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            lock (callaza_i_dicColumns) return new List<CALLAZA_MatrixColumn>(callaza_i_dicColumns.Values).GetEnumerator();
        }
    }
}
