// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: interfaces.
using System;

namespace SAPbobsCOM
{
    /// <summary>
    /// Server, CompanyDB, UserName and DbServerType are read-only here and Password and DbPassword
    /// are missing, whereas the library's Company lets these be set before Connect.
    /// </summary>
    public interface ICompany
    {
        int Connect();
        bool Connected { get; }
        void Disconnect();
        string CompanyName { get; }
        string CompanyDB { get; }
        string Server { get; }
        string UserName { get; }
        string DbUserName { get; }
        int UserSignature { get; }
        BoDataServerTypes DbServerType { get; }
        bool UseTrusted { get; }
        int Version { get; }
        bool InTransaction { get; }
        void StartTransaction();
        void EndTransaction(BoWfTransOpt endType);
        object GetBusinessObject(BoObjectTypes Object);
        void GetLastError(out int errCode, out string errMsg);
        int GetLastErrorCode();
        string GetNewObjectKey();
        CompanyService GetCompanyService();
        UserTables UserTables { get; }
    }
    public interface Company : ICompany { }

    public interface ICompanyService { object GetBusinessService(ServiceTypes serviceType); AdminInfo GetAdminInfo(); }
    public interface CompanyService : ICompanyService { }
    public interface AdminInfo
    {
        string CompanyName { get; } string Address { get; } string Country { get; } string LocalCurrency { get; }
        string PhoneNumber1 { get; } string AdditionalIdNumber { get; } string PrintingHeader { get; } int TotalsAccuracy { get; }
        string AccountSegmentsSeparator { get; } BoYesNoEnum DisplayCurrencyontheRight { get; }
    }

    /// <summary>
    /// Rows can only be walked forward: the library's Recordset also has MoveFirst, MovePrevious,
    /// MoveLast and BoF, which are absent here.
    /// </summary>
    public interface Recordset
    {
        void DoQuery(string QueryStr);
        int RecordCount { get; }
        bool EoF { get; }
        void MoveNext();
        Fields Fields { get; }
    }
    public interface Fields { int Count { get; } Field Item(object Index); }
    public interface Field { string Name { get; } object Value { get; set; } BoFieldTypes Type { get; } string Description { get; } }
    public interface UserFields { Fields Fields { get; } }

    public interface UserTablesMD
    {
        string TableName { get; set; } string TableDescription { get; set; } BoUTBTableType TableType { get; set; }
        int Add(); int Update(); int Remove(); bool GetByKey(string TableName);
    }
    public interface UserFieldsMD
    {
        string TableName { get; set; } string Name { get; set; } string Description { get; set; }
        BoFieldTypes Type { get; set; } BoFldSubTypes SubType { get; set; } int EditSize { get; set; } int Size { get; set; }
        string DefaultValue { get; set; } BoYesNoEnum Mandatory { get; set; } string LinkedTable { get; set; }
        ValidValuesMD ValidValues { get; } int FieldID { get; }
        int Add(); int Update(); int Remove(); bool GetByKey(string TableName, int FieldID);
    }
    public interface ValidValuesMD { string Value { get; set; } string Description { get; set; } int Count { get; } void Add(); void SetCurrentLine(int LineNum); }
    public interface UserObjectsMD
    {
        string Code { get; set; } string Name { get; set; } string TableName { get; set; } BoUDOObjType ObjectType { get; set; }
        BoYesNoEnum CanFind { get; set; } BoYesNoEnum CanDelete { get; set; }
        UserObjectMD_ChildTables ChildTables { get; }
        int Add(); bool GetByKey(string Code);
    }
    public interface UserObjectMD_ChildTables { string TableName { get; set; } int Count { get; } void Add(); void SetCurrentLine(int LineNum); }
    public interface UserTables { UserTable Item(object Index); }
    public interface UserTable
    {
        string TableName { get; } string Code { get; set; } string Name { get; set; } UserFields UserFields { get; }
        bool GetByKey(string Code); int Add(); int Update(); int Remove();
    }
    public interface UserPermissionTree
    {
        string PermissionID { get; set; } string Name { get; set; } string ParentID { get; set; } BoUPTOptions Options { get; set; }
        int Add(); int Update(); int Remove(); bool GetByKey(string id);
    }

    /// <summary>
    /// CardCode and CardName are read-only and there is no Add, so a partner can only be loaded and
    /// updated, unlike the library, where both are writable and new partners can be added.
    /// </summary>
    public interface BusinessPartners
    {
        string CardCode { get; } string CardName { get; } BPBankAccounts BPBankAccounts { get; } UserFields UserFields { get; }
        bool GetByKey(string CardCode); int Update();
    }
    public interface BPBankAccounts
    {
        int Count { get; } void Add(); void SetCurrentLine(int LineNum);
        string BankCode { get; set; } string Country { get; set; } string BICSwiftCode { get; set; } string AccountNo { get; set; }
        string IBAN { get; set; } UserFields UserFields { get; }
    }
    public interface Attachments2 { Attachments2_Lines Lines { get; } int Add(); }
    public interface Attachments2_Lines
    {
        int Count { get; } void Add(); void SetCurrentLine(int LineNum);
        string SourcePath { get; set; } string FileName { get; set; } string FileExtension { get; set; } BoYesNoEnum Override { get; set; }
    }

    public interface MessagesService
    {
        object GetDataInterface(MessagesServiceDataInterfaces DataInterface);
        void SendMessage(Message Message);
        MessageHeaders GetSentMessages(); MessageHeaders GetOutbox(); MessageHeaders GetInbox();
        Message GetMessage(MessageHeader MessageHeader);
    }
    public interface Message { string Subject { get; set; } string Text { get; set; } int Attachment { get; set; } RecipientCollection RecipientCollection { get; } }
    public interface RecipientCollection { int Count { get; } void Add(); Recipient Item(int Index); }
    public interface Recipient
    {
        string NameTo { get; set; } BoYesNoEnum SendEmail { get; set; } string EmailAddress { get; set; }
        string UserCode { get; set; } BoMsgRcpTypes UserType { get; set; }
    }
    public interface MessageHeaders { int Count { get; } MessageHeader Item(int Index); }
    public interface MessageHeader { int Code { get; } string Subject { get; } DateTime SentDate { get; } DateTime SentTime { get; } }

    public interface SeriesService
    {
        object GetDataInterface(SeriesServiceDataInterfaces DataInterface);
        object GetSeries(SeriesParams Params);
        object GetDefaultSeries(DocumentTypeParams Params);
        object GetDocumentSeries(DocumentTypeParams Params);
        void SetDefaultSeriesForCurrentUser(DocumentSeriesParams Params);
        void SetDefaultSeriesForAllUsers(DocumentSeriesParams Params);
        void SetDefaultSeriesForUser(DocumentSeriesUserParams Params);
    }
    public interface SeriesParams { int Series { get; set; } }
    public interface SeriesCollection { }
    public interface DocumentTypeParams { string Document { get; set; } string DocumentSubType { get; set; } }
    public interface DocumentSeriesParams { string Document { get; set; } string DocumentSubType { get; set; } int Series { get; set; } }
    public interface DocumentSeriesUserParams { string Document { get; set; } string DocumentSubType { get; set; } int Series { get; set; } int User { get; set; } }
}
