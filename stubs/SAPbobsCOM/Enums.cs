// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: enumerations.
namespace SAPbobsCOM
{
    /// <summary>
    /// Only the members its callers use are listed, whereas the library's BoObjectTypes holds a
    /// value for every business object.
    /// </summary>
    public enum BoObjectTypes { oBusinessPartners = 2, oUserFields = 152, oUserTables = 153, oUserObjectsMD = 206, oUserPermissionTree = 209, oAttachments2 = 221, oBridge = 279, oRecordset = 300 }
    public enum BoDataServerTypes { dst_MSSQL = 1, dst_HANADB = 9 }
    public enum BoWfTransOpt { wf_Commit = 0, wf_RollBack = 1 }
    public enum BoYesNoEnum { tNO = 0, tYES = 1 }
    public enum BoMsgRcpTypes { rt_RandomUser = 0, rt_ContactPerson = 1, rt_InternalUser = 12 }
    public enum ServiceTypes { MessagesService = 1, SeriesService = 2 }
    public enum MessagesServiceDataInterfaces { msdiMessage = 0 }
    public enum SeriesServiceDataInterfaces { ssdiSeriesParams = 0, ssdiDocumentTypeParams = 1, ssdiSeriesColParams = 2, ssdiDocumentSeriesParams = 3, ssdiDocumentSeriesUserParams = 4 }
    public enum BoFieldTypes { db_Alpha = 0, db_Memo = 1, db_Numeric = 2, db_Date = 3, db_Float = 4 }
    public enum BoFldSubTypes { st_None = 0, st_Address = 63, st_Phone = 35, st_Time = 84, st_Rate = 82, st_Sum = 83, st_Price = 80, st_Quantity = 81, st_Percentage = 37, st_Measurement = 77, st_Link = 66, st_Image = 73 }
    public enum BoUTBTableType { bott_NoObject = 0, bott_MasterData = 1, bott_MasterDataLines = 2, bott_Document = 3, bott_DocumentLines = 4, bott_NoObjectAutoIncrement = 5 }
    public enum BoUDOObjType { boud_MasterData = 1, boud_Document = 3 }
    public enum BoUPTOptions { bou_FullReadNone = 0, bou_FullNone = 1, bou_FullReadNone2 = 2 }
}
