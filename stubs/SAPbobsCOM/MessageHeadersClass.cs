// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: a list of message headers.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SAPbobsCOM
{
    public class MessageHeadersClass : MessageHeaders
    {
        private readonly List<MessageHeader> callaza_i_list = new List<MessageHeader>();

        internal void Add(Message message) { callaza_i_list.Add((MessageHeader)message); }

        public int Count { get { return callaza_i_list.Count; } }

        public MessageHeader Item(int Index)
        {
            if (Index < 0 || Index >= callaza_i_list.Count) throw new COMException("Message header " + Index + " does not exist");
            return callaza_i_list[Index];
        }
    }
}
