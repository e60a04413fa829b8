/*
 * Keeps a form's item wrappers keyed by UID. A wrapper is created from the SAP form's item the
 * first time its UID is looked up. A list keeps wrappers in the order they were first added, and
 * enumeration follows that order. Without a form, or with a form that has no SAP form, the
 * collection is only a plain set filled through CALLAZA_m_Add, and unknown UIDs throw
 * KeyNotFoundException. Every access locks the dictionary.
 */
using System.Collections;
using System.Collections.Generic;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Item wrappers of a form by item UID (created on first use), or a plain set of items (e.g. the changed ones).
    /// </summary>
    public class CALLAZA_Items : IEnumerable
    {
        #region Fields

        private CALLAZA_Form callaza_i_clsForm;
        private Dictionary<string, CALLAZA_Item> callaza_i_dicItems = new Dictionary<string, CALLAZA_Item>();
        /// <summary>
        /// Updated together with the dictionary inside the same lock. The dictionary serves
        /// lookups, and the list keeps insertion order for enumeration and Count.
        /// </summary>
        private List<CALLAZA_Item> callaza_i_lstItems = new List<CALLAZA_Item>();

        #endregion

        internal CALLAZA_Items(CALLAZA_Form callaza_a_clsForm)
        {
            callaza_i_clsForm = callaza_a_clsForm;
        }

        #region Properties

        public CALLAZA_Item this[string callaza_a_sItemUID]
        {
            get
            {
                lock (callaza_i_dicItems)
                {
                    CALLAZA_Item l_clsItem;
                    if (!callaza_i_dicItems.TryGetValue(callaza_a_sItemUID, out l_clsItem))
                    {
                        if (callaza_i_clsForm == null || callaza_i_clsForm.CALLAZA_p_SboForm == null) throw new KeyNotFoundException(callaza_a_sItemUID);
                        l_clsItem = new CALLAZA_Item(callaza_i_clsForm, callaza_i_clsForm.CALLAZA_p_SboForm.Items.Item(callaza_a_sItemUID), callaza_a_sItemUID);
                        CALLAZA_m_Add(l_clsItem);
                    }
                    return l_clsItem;
                }
            }
        }

        public int Count { get { return callaza_i_lstItems.Count; } }

        #endregion

        #region Methods

        internal void CALLAZA_m_Add(CALLAZA_Item callaza_a_clsItem)
        {
            lock (callaza_i_dicItems)
            {
                // A duplicate UID is ignored, so the first wrapper stays, along with its loaded
                // value and flags.
                if (callaza_i_dicItems.ContainsKey(callaza_a_clsItem.CALLAZA_p_UID)) return;
                callaza_i_dicItems.Add(callaza_a_clsItem.CALLAZA_p_UID, callaza_a_clsItem);
                callaza_i_lstItems.Add(callaza_a_clsItem);
            }
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates a copy taken under the lock, so items added during a loop, for example
            // through the indexer, do not disturb the loop.
            lock (callaza_i_dicItems) return new List<CALLAZA_Item>(callaza_i_lstItems).GetEnumerator();
        }

        #endregion
    }
}
