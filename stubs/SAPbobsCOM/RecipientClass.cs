// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: one recipient of a message.
namespace SAPbobsCOM
{
    public class RecipientClass : Recipient
    {
        public string NameTo { get; set; }
        public BoYesNoEnum SendEmail { get; set; }
        public string EmailAddress { get; set; }
        public string UserCode { get; set; }
        public BoMsgRcpTypes UserType { get; set; }
    }
}
