// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: a message with its recipients; it is also its own header.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SAPbobsCOM
{
    public class MessageClass : Message, RecipientCollection, MessageHeader
    {
        internal readonly List<RecipientClass> Recipients = new List<RecipientClass>();
        internal DateTime Sent;

        public int Code { get; internal set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public int Attachment { get; set; }
        public RecipientCollection RecipientCollection { get { return this; } }
        public DateTime SentDate { get { return Sent.Date; } }
        public DateTime SentTime { get { return Sent; } }

        public int Count { get { return Recipients.Count; } }
        public void Add() { Recipients.Add(new RecipientClass()); }

        public Recipient Item(int Index)
        {
            if (Index < 0 || Index >= Recipients.Count) throw new COMException("Recipient " + Index + " does not exist");
            return Recipients[Index];
        }
    }
}
