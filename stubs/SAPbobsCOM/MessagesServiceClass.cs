// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: messages sent to users and e-mail addresses, kept in MSG_OUTBOX / MSG_RECIPIENTS.
using System;
using System.Linq;

namespace SAPbobsCOM
{
    public class MessagesServiceClass : MessagesService
    {
        private readonly CompanyClass callaza_i_company;

        internal MessagesServiceClass(CompanyClass company) { callaza_i_company = company; }

        public object GetDataInterface(MessagesServiceDataInterfaces DataInterface) { return new MessageClass(); }

        public void SendMessage(Message Message)
        {
            MessageClass l_msg = (MessageClass)Message;
            if (l_msg.Recipients.Count == 0) throw callaza_i_company.Fail(-1, "Message has no recipient");
            if (l_msg.Attachment != 0 && callaza_i_company.Scalar("SELECT 1 FROM ATC1 WHERE AbsEntry = @a", l_msg.Attachment) == null)
                throw callaza_i_company.Fail(-1, "Attachment " + l_msg.Attachment + " does not exist");
            DateTime l_dt = DateTime.Now;
            callaza_i_company.Query("INSERT INTO MSG_OUTBOX (Subject, MsgText, Attachment, UserSign, SentDate, SentTime) VALUES (@s, @t, @a, @u, @d, @h)",
                l_msg.Subject ?? "", l_msg.Text ?? "", l_msg.Attachment, callaza_i_company.UserSignature, l_dt.ToString("yyyyMMdd"), l_dt.ToString("HH:mm:ss"));
            object l_code = callaza_i_company.Scalar("SELECT last_insert_rowid()");
            for (int i = 0; i < l_msg.Recipients.Count; i++)
            {
                RecipientClass r = l_msg.Recipients[i];
                callaza_i_company.Query("INSERT INTO MSG_RECIPIENTS (Code, Line, NameTo, UserCode, UserType, SendEmail, EmailAddress) VALUES (@c, @l, @n, @u, @y, @s, @e)",
                    l_code, i, r.NameTo ?? "", r.UserCode ?? "", (int)r.UserType, r.SendEmail == BoYesNoEnum.tYES ? "Y" : "N", r.EmailAddress ?? "");
            }
            callaza_i_company.Ok();
        }

        private MessageHeaders Headers(string where, params object[] values)
        {
            MessageHeadersClass l_list = new MessageHeadersClass();
            foreach (object[] l_r in callaza_i_company.Query("SELECT Code FROM MSG_OUTBOX " + where + " ORDER BY Code", values).Rows)
                l_list.Add(GetMessage(new MessageClass { Code = Convert.ToInt32(l_r[0]) }));
            return l_list;
        }

        /// <summary>
        /// Both return every stored message whatever its sender, whereas the library gives only the
        /// current user's sent messages and outbox, as separate lists.
        /// </summary>
        public MessageHeaders GetSentMessages() { return Headers(""); }
        public MessageHeaders GetOutbox() { return Headers(""); }
        public MessageHeaders GetInbox() { return Headers("WHERE Code IN (SELECT Code FROM MSG_RECIPIENTS WHERE UserCode = @u)", callaza_i_company.UserName); }

        public Message GetMessage(MessageHeader MessageHeader)
        {
            TSqlResult l_res = callaza_i_company.Query("SELECT Subject, MsgText, Attachment, SentDate, SentTime FROM MSG_OUTBOX WHERE Code = @c", MessageHeader.Code);
            if (l_res.Rows.Count == 0) throw callaza_i_company.Fail(-2028, "Message " + MessageHeader.Code + " does not exist");
            object[] l_m = l_res.Rows[0];
            MessageClass l_msg = new MessageClass { Code = MessageHeader.Code, Subject = Convert.ToString(l_m[0]), Text = Convert.ToString(l_m[1]), Attachment = Convert.ToInt32(l_m[2]) };
            l_msg.Sent = DateTime.ParseExact(l_m[3] + " " + l_m[4], "yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            foreach (object[] l_r in callaza_i_company.Query("SELECT NameTo, UserCode, UserType, SendEmail, EmailAddress FROM MSG_RECIPIENTS WHERE Code = @c ORDER BY Line", MessageHeader.Code).Rows)
                l_msg.Recipients.Add(new RecipientClass { NameTo = (string)l_r[0], UserCode = (string)l_r[1], UserType = (BoMsgRcpTypes)Convert.ToInt32(l_r[2]),
                    SendEmail = (string)l_r[3] == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO, EmailAddress = (string)l_r[4] });
            return l_msg;
        }
    }
}
