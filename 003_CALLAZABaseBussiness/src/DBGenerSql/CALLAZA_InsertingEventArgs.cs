/*
 * Carries the generator's progress to CALLAZA_Inserting subscribers: the maximum given by the
 * caller, the counter after the current object, the object label and its status text.
 */
using System;

namespace CALLAZA.Base.DBGenerSql
{
    /// <summary>
    /// Handler signature for the generator's progress event.
    /// </summary>
    public delegate void callaza_InsertingEventHandler(object sender, CALLAZA_InsertingEventArgs callaza_EventArgs);

    /// <summary>
    /// Progress of the generator: one event per processed object (table, field, procedure, object, permission).
    /// </summary>
    public class CALLAZA_InsertingEventArgs : EventArgs
    {
        /// <summary>
        /// All four values are fixed here; the setters are private.
        /// </summary>
        public CALLAZA_InsertingEventArgs(int callaza_a_iMaxValue, int callaza_a_iCurrentValue, string callaza_a_sObject, string callaza_a_sMessage)
        {
            CALLAZA_p_InsertingProgressMaxValue = callaza_a_iMaxValue;
            CALLAZA_p_InsertingProgressCurrentValue = callaza_a_iCurrentValue;
            CALLAZA_p_InsertingCurrentObject = callaza_a_sObject;
            CALLAZA_p_InsertingCurrentMessage = callaza_a_sMessage;
        }

        public int CALLAZA_p_InsertingProgressMaxValue { get; private set; }
        public int CALLAZA_p_InsertingProgressCurrentValue { get; private set; }
        public string CALLAZA_p_InsertingCurrentObject { get; private set; }
        public string CALLAZA_p_InsertingCurrentMessage { get; private set; }
    }
}
