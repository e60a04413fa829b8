/*
 * Carries the progress of the code-list import: the caller's maximum, the running counter, the
 * table, and the row's position within the list's rows.
 */
using System;

namespace CALLAZA.Base.CodeListSql
{
    public delegate void callaza_InsertingEventHandler(object sender, CALLAZA_InsertingEventArgs callaza_EventArgs);

    /// <summary>
    /// Progress of the code-list import: one event per code list and per inserted row (row n of the list's rows).
    /// </summary>
    public class CALLAZA_InsertingEventArgs : EventArgs
    {
        public CALLAZA_InsertingEventArgs(int callaza_a_iMaxValue, int callaza_a_iCurrentValue, string callaza_a_sObject, string callaza_a_sMessage, int callaza_a_iRowsCount, int callaza_a_iCurrentRow)
        {
            CALLAZA_p_InsertingProgressMaxValue = callaza_a_iMaxValue;
            CALLAZA_p_InsertingProgressCurrentValue = callaza_a_iCurrentValue;
            CALLAZA_p_InsertingCurrentObject = callaza_a_sObject;
            // Empty for the event raised before a list's rows; the row's code for each row event.
            CALLAZA_p_InsertingCurrentMessage = callaza_a_sMessage;
            CALLAZA_p_InsertingTableRowsCount = callaza_a_iRowsCount;
            CALLAZA_p_InsertingTableCurrentRow = callaza_a_iCurrentRow;
        }

        public int CALLAZA_p_InsertingProgressMaxValue { get; private set; }
        public int CALLAZA_p_InsertingProgressCurrentValue { get; private set; }
        public string CALLAZA_p_InsertingCurrentObject { get; private set; }
        public string CALLAZA_p_InsertingCurrentMessage { get; private set; }
        public int CALLAZA_p_InsertingTableRowsCount { get; private set; }
        /// <summary>
        /// 0 for the event before the rows, then 1 up to the row count, failed rows included.
        /// </summary>
        public int CALLAZA_p_InsertingTableCurrentRow { get; private set; }
    }
}
