/*
 * Carries the progress of the code-list delete to subscribers: the caller's maximum, the counter
 * as passed in, the table just handled, and its status text.
 */
using System;

namespace CALLAZA.Base.CodeListSql
{
    public delegate void callaza_DeletingEventHandler(object sender, CALLAZA_DeletingEventArgs callaza_EventArgs);

    /// <summary>
    /// Progress of the code-list delete: one event per code-list table.
    /// </summary>
    public class CALLAZA_DeletingEventArgs : EventArgs
    {
        public CALLAZA_DeletingEventArgs(int callaza_a_iMaxValue, int callaza_a_iCurrentValue, string callaza_a_sObject, string callaza_a_sMessage)
        {
            CALLAZA_p_DeletingProgressMaxValue = callaza_a_iMaxValue;
            // Every table's event carries the same counter value, since the delete never
            // increments it.
            CALLAZA_p_DeletingProgressCurrentValue = callaza_a_iCurrentValue;
            CALLAZA_p_DeletingCurrentObject = callaza_a_sObject;
            CALLAZA_p_DeletingCurrentMessage = callaza_a_sMessage;
        }

        public int CALLAZA_p_DeletingProgressMaxValue { get; private set; }
        public int CALLAZA_p_DeletingProgressCurrentValue { get; private set; }
        public string CALLAZA_p_DeletingCurrentObject { get; private set; }
        /// <summary>
        /// Holds either the OK or the error status text, which is empty if it was never set.
        /// </summary>
        public string CALLAZA_p_DeletingCurrentMessage { get; private set; }
    }
}
