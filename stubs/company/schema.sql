-- Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: the company database (SQLite), standard tables with the columns the project reads.
-- Dates are TEXT 'yyyyMMdd' (or 'yyyyMMdd HH:mm:ss'), declared DATETEXT; amounts REAL.
CREATE TABLE OADM (CompnyName TEXT, CompnyAddr TEXT, Country TEXT, MainCurncy TEXT, SysCurrncy TEXT, Phone1 TEXT, Phone2 TEXT, E_Mail TEXT, TaxIdNum TEXT, AddId TEXT, FreeZoneNo TEXT, PrintHeadr TEXT, SumDec INTEGER, DecSep TEXT, ThousSep TEXT, CurOnRight TEXT, SegSep TEXT, UseMltDims TEXT, MDStyle TEXT, MltpBrnchs TEXT);
CREATE TABLE ADM1 (Street TEXT, StreetNo TEXT, Block TEXT, City TEXT, ZipCode TEXT, County TEXT, Country TEXT);
CREATE TABLE OCRY (Code TEXT PRIMARY KEY, Name TEXT);
CREATE TABLE OCRN (CurrCode TEXT PRIMARY KEY, CurrName TEXT, ISOCurrCod TEXT, DocCurrCod TEXT, Decimals INTEGER);
CREATE TABLE ORTT (RateDate DATETEXT, Currency TEXT, Rate REAL);
CREATE TABLE OUSR (USERID INTEGER PRIMARY KEY, USER_CODE TEXT, U_NAME TEXT, E_Mail TEXT, PortNum TEXT, Fax TEXT, SUPERUSER TEXT, Branch INTEGER, Department INTEGER, Locked TEXT);
CREATE TABLE OBPL (BPLId INTEGER PRIMARY KEY, BPLName TEXT, Disabled TEXT, MainBPL TEXT);
CREATE TABLE USR6 (UserCode TEXT, BPLId INTEGER);
CREATE TABLE OPRJ (PrjCode TEXT PRIMARY KEY, PrjName TEXT, Active TEXT);
CREATE TABLE ODIM (DimCode INTEGER PRIMARY KEY, DimName TEXT, DimDesc TEXT, DimActive TEXT);
CREATE TABLE OACT (AcctCode TEXT PRIMARY KEY, AcctName TEXT, FormatCode TEXT, ActCurr TEXT, Postable TEXT, LocManTran TEXT);
CREATE TABLE OCRG (GroupCode INTEGER PRIMARY KEY, GroupName TEXT, GroupType TEXT);
CREATE TABLE OCRD (CardCode TEXT PRIMARY KEY, CardName TEXT, CardType TEXT, GroupCode INTEGER, Currency TEXT, E_Mail TEXT, Phone1 TEXT, LicTradNum TEXT, VatIdUnCmp TEXT, AddID TEXT, Address TEXT, ZipCode TEXT, City TEXT, Country TEXT, CntctPrsn TEXT, PymCode TEXT, DebPayAcct TEXT, ProjectCod TEXT, BankCode TEXT, BankCountr TEXT, DflAccount TEXT, DflIBAN TEXT, DflSwift TEXT, HouseBank TEXT, validFor TEXT, frozenFor TEXT);
CREATE TABLE OCPR (CntctCode INTEGER PRIMARY KEY, CardCode TEXT, Name TEXT, FirstName TEXT, LastName TEXT, E_MailL TEXT, Tel1 TEXT, Active TEXT);
CREATE TABLE OCRB (AbsEntry INTEGER PRIMARY KEY, CardCode TEXT, Country TEXT, BankCode TEXT, Account TEXT, AcctName TEXT, Branch TEXT, Street TEXT, Block TEXT, ZipCode TEXT, City TEXT, IBAN TEXT, SwiftNum TEXT);
CREATE TABLE ODSC (AbsEntry INTEGER PRIMARY KEY, BankCode TEXT, BankName TEXT, CountryCod TEXT, SwiftNum TEXT);
CREATE TABLE DSC1 (AbsEntry INTEGER PRIMARY KEY, BankCode TEXT, Country TEXT, Account TEXT, Branch TEXT, AcctName TEXT, IBAN TEXT, SwiftNum TEXT, GLAccount TEXT, Street TEXT, City TEXT, ZipCode TEXT);
CREATE TABLE OPYM (PayMethCod TEXT PRIMARY KEY, Descript TEXT, Type TEXT, BankTransf TEXT, BnkDflt TEXT, BankCountr TEXT, DflAccount TEXT, GLAccount TEXT, Currency TEXT, Active TEXT);
CREATE TABLE OSCN (ItemCode TEXT, CardCode TEXT, Substitute TEXT);
-- marketing documents (header) and their installments
CREATE TABLE OPCH (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, DocType TEXT, ObjType TEXT, CANCELED TEXT, DocStatus TEXT, DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT, CardCode TEXT, CardName TEXT, NumAtCard TEXT, DocCur TEXT, DocRate REAL, DocTotal REAL, DocTotalFC REAL, PaidToDate REAL, PaidFC REAL, VatSum REAL, PeyMethod TEXT, Project TEXT, BPLId INTEGER, Series INTEGER, Comments TEXT, JrnlMemo TEXT, TransId INTEGER);
CREATE TABLE ORPC (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, DocType TEXT, ObjType TEXT, CANCELED TEXT, DocStatus TEXT, DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT, CardCode TEXT, CardName TEXT, NumAtCard TEXT, DocCur TEXT, DocRate REAL, DocTotal REAL, DocTotalFC REAL, PaidToDate REAL, PaidFC REAL, VatSum REAL, PeyMethod TEXT, Project TEXT, BPLId INTEGER, Series INTEGER, Comments TEXT, JrnlMemo TEXT, TransId INTEGER);
CREATE TABLE ODPO (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, DocType TEXT, ObjType TEXT, CANCELED TEXT, DocStatus TEXT, DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT, CardCode TEXT, CardName TEXT, NumAtCard TEXT, DocCur TEXT, DocRate REAL, DocTotal REAL, DocTotalFC REAL, PaidToDate REAL, PaidFC REAL, VatSum REAL, PeyMethod TEXT, Project TEXT, BPLId INTEGER, Series INTEGER, Comments TEXT, JrnlMemo TEXT, TransId INTEGER);
CREATE TABLE OCPI (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, DocType TEXT, ObjType TEXT, CANCELED TEXT, DocStatus TEXT, DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT, CardCode TEXT, CardName TEXT, NumAtCard TEXT, DocCur TEXT, DocRate REAL, DocTotal REAL, DocTotalFC REAL, PaidToDate REAL, PaidFC REAL, VatSum REAL, PeyMethod TEXT, Project TEXT, BPLId INTEGER, Series INTEGER, Comments TEXT, JrnlMemo TEXT, TransId INTEGER);
CREATE TABLE ODRF (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, DocType TEXT, ObjType TEXT, CANCELED TEXT, DocStatus TEXT, DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT, CardCode TEXT, CardName TEXT, NumAtCard TEXT, DocCur TEXT, DocRate REAL, DocTotal REAL, DocTotalFC REAL, PaidToDate REAL, PaidFC REAL, VatSum REAL, PeyMethod TEXT, Project TEXT, BPLId INTEGER, Series INTEGER, Comments TEXT, JrnlMemo TEXT, TransId INTEGER);
CREATE TABLE OINV (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, DocType TEXT, ObjType TEXT, CANCELED TEXT, DocStatus TEXT, DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT, CardCode TEXT, CardName TEXT, NumAtCard TEXT, DocCur TEXT, DocRate REAL, DocTotal REAL, DocTotalFC REAL, PaidToDate REAL, PaidFC REAL, VatSum REAL, PeyMethod TEXT, Project TEXT, BPLId INTEGER, Series INTEGER, Comments TEXT, JrnlMemo TEXT, TransId INTEGER);
CREATE TABLE ORIN (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, DocType TEXT, ObjType TEXT, CANCELED TEXT, DocStatus TEXT, DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT, CardCode TEXT, CardName TEXT, NumAtCard TEXT, DocCur TEXT, DocRate REAL, DocTotal REAL, DocTotalFC REAL, PaidToDate REAL, PaidFC REAL, VatSum REAL, PeyMethod TEXT, Project TEXT, BPLId INTEGER, Series INTEGER, Comments TEXT, JrnlMemo TEXT, TransId INTEGER);
CREATE TABLE OCSI (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, DocType TEXT, ObjType TEXT, CANCELED TEXT, DocStatus TEXT, DocDate DATETEXT, DocDueDate DATETEXT, TaxDate DATETEXT, CardCode TEXT, CardName TEXT, NumAtCard TEXT, DocCur TEXT, DocRate REAL, DocTotal REAL, DocTotalFC REAL, PaidToDate REAL, PaidFC REAL, VatSum REAL, PeyMethod TEXT, Project TEXT, BPLId INTEGER, Series INTEGER, Comments TEXT, JrnlMemo TEXT, TransId INTEGER);
CREATE TABLE PCH6 (DocEntry INTEGER, InstlmntID INTEGER, ObjType TEXT, DueDate DATETEXT, InstPrcnt REAL, InsTotal REAL, InsTotalFC REAL, PaidToDate REAL, PaidFC REAL, Status TEXT, PRIMARY KEY (DocEntry, InstlmntID));
CREATE TABLE RPC6 (DocEntry INTEGER, InstlmntID INTEGER, ObjType TEXT, DueDate DATETEXT, InstPrcnt REAL, InsTotal REAL, InsTotalFC REAL, PaidToDate REAL, PaidFC REAL, Status TEXT, PRIMARY KEY (DocEntry, InstlmntID));
CREATE TABLE DPO6 (DocEntry INTEGER, InstlmntID INTEGER, ObjType TEXT, DueDate DATETEXT, InstPrcnt REAL, InsTotal REAL, InsTotalFC REAL, PaidToDate REAL, PaidFC REAL, Status TEXT, PRIMARY KEY (DocEntry, InstlmntID));
CREATE TABLE CPI6 (DocEntry INTEGER, InstlmntID INTEGER, ObjType TEXT, DueDate DATETEXT, InstPrcnt REAL, InsTotal REAL, InsTotalFC REAL, PaidToDate REAL, PaidFC REAL, Status TEXT, PRIMARY KEY (DocEntry, InstlmntID));
CREATE TABLE DRF6 (DocEntry INTEGER, InstlmntID INTEGER, ObjType TEXT, DueDate DATETEXT, InstPrcnt REAL, InsTotal REAL, InsTotalFC REAL, PaidToDate REAL, PaidFC REAL, Status TEXT, PRIMARY KEY (DocEntry, InstlmntID));
CREATE TABLE INV6 (DocEntry INTEGER, InstlmntID INTEGER, ObjType TEXT, DueDate DATETEXT, InstPrcnt REAL, InsTotal REAL, InsTotalFC REAL, PaidToDate REAL, PaidFC REAL, Status TEXT, PRIMARY KEY (DocEntry, InstlmntID));
CREATE TABLE RIN6 (DocEntry INTEGER, InstlmntID INTEGER, ObjType TEXT, DueDate DATETEXT, InstPrcnt REAL, InsTotal REAL, InsTotalFC REAL, PaidToDate REAL, PaidFC REAL, Status TEXT, PRIMARY KEY (DocEntry, InstlmntID));
CREATE TABLE CSI6 (DocEntry INTEGER, InstlmntID INTEGER, ObjType TEXT, DueDate DATETEXT, InstPrcnt REAL, InsTotal REAL, InsTotalFC REAL, PaidToDate REAL, PaidFC REAL, Status TEXT, PRIMARY KEY (DocEntry, InstlmntID));
-- payments and journal
CREATE TABLE ORCT (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, DocType TEXT, ObjType TEXT, Canceled TEXT, DocDate DATETEXT, DocDueDate DATETEXT, CardCode TEXT, CardName TEXT, DocCurr TEXT, DocRate REAL, DocTotal REAL, DocTotalFC REAL, NoDocSum REAL, NoDocSumFC REAL, OpenBal REAL, OpenBalFc REAL, PayNoDoc TEXT, PayMth TEXT, BPLId INTEGER, PrjCode TEXT, Comments TEXT, TransId INTEGER);
CREATE TABLE OVPM (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, DocType TEXT, ObjType TEXT, Canceled TEXT, DocDate DATETEXT, DocDueDate DATETEXT, CardCode TEXT, CardName TEXT, DocCurr TEXT, DocRate REAL, DocTotal REAL, DocTotalFC REAL, NoDocSum REAL, NoDocSumFC REAL, OpenBal REAL, OpenBalFc REAL, PayNoDoc TEXT, PayMth TEXT, BPLId INTEGER, PrjCode TEXT, Comments TEXT, TransId INTEGER);
CREATE TABLE OJDT (TransId INTEGER PRIMARY KEY, Number INTEGER, TransType TEXT, RefDate DATETEXT, DueDate DATETEXT, TaxDate DATETEXT, Memo TEXT, Ref1 TEXT, Ref2 TEXT, Project TEXT, BPLId INTEGER);
CREATE TABLE JDT1 (TransId INTEGER, Line_ID INTEGER, TransType TEXT, Account TEXT, ShortName TEXT, ContraAct TEXT, Debit REAL, Credit REAL, FCDebit REAL, FCCredit REAL, FCCurrency TEXT, BalDueDeb REAL, BalDueCred REAL, BalFcDeb REAL, BalFcCred REAL, RefDate DATETEXT, DueDate DATETEXT, LineMemo TEXT, Ref1 TEXT, Ref2 TEXT, Ref3Line TEXT, PayBlock TEXT, Project TEXT, BPLId INTEGER, IntrnMatch INTEGER, PRIMARY KEY (TransId, Line_ID));
-- metadata of user tables, fields, objects, permissions
CREATE TABLE OUTB (TableName TEXT PRIMARY KEY COLLATE NOCASE, Descr TEXT, TblNum INTEGER, ObjectType INTEGER);
CREATE TABLE CUFD (TableID TEXT COLLATE NOCASE, FieldID INTEGER, AliasID TEXT COLLATE NOCASE, Descr TEXT, TypeID TEXT, EditType TEXT, SizeID INTEGER, EditSize INTEGER, Dflt TEXT, "NotNull" TEXT, RTable TEXT, PRIMARY KEY (TableID, FieldID));
CREATE TABLE UFD1 (TableID TEXT COLLATE NOCASE, FieldID INTEGER, IndexID INTEGER, FldValue TEXT, Descr TEXT);
CREATE TABLE OUDO (Code TEXT PRIMARY KEY COLLATE NOCASE, Name TEXT, TableName TEXT, TYPE INTEGER, CanFind TEXT, CanDelete TEXT);
CREATE TABLE UDO1 (Code TEXT, SonNum INTEGER, TableName TEXT);
CREATE TABLE OUPT (AbsId TEXT PRIMARY KEY COLLATE NOCASE, Name TEXT, Father TEXT, Options INTEGER);
CREATE TABLE ATC1 (AbsEntry INTEGER, Line INTEGER, srcPath TEXT, trgtPath TEXT, FileName TEXT, FileExt TEXT, Date DATETEXT, UsrID INTEGER, Override TEXT, PRIMARY KEY (AbsEntry, Line));
-- messages the add-on sends (outbox) and their recipients
CREATE TABLE MSG_OUTBOX (Code INTEGER PRIMARY KEY, Subject TEXT, MsgText TEXT, Attachment INTEGER, UserSign INTEGER, SentDate DATETEXT, SentTime TEXT);
CREATE TABLE MSG_RECIPIENTS (Code INTEGER, Line INTEGER, NameTo TEXT, UserCode TEXT, UserType INTEGER, SendEmail TEXT, EmailAddress TEXT);
-- catalog of procedures/functions (T-SQL text kept for EXEC) and the system views answered from it
CREATE TABLE CALLAZA_SP_CATALOG (name TEXT PRIMARY KEY COLLATE NOCASE, type TEXT, params TEXT, body TEXT);
CREATE VIEW sysobjects AS SELECT type || ':' || name AS id, name, type AS xtype FROM CALLAZA_SP_CATALOG
 UNION ALL SELECT CASE type WHEN 'table' THEN 'U' ELSE 'V' END || ':' || name, name, CASE type WHEN 'table' THEN 'U' ELSE 'V' END FROM sqlite_master WHERE type IN ('table', 'view');
CREATE VIEW sysindexes AS SELECT name, tbl_name AS tablename FROM sqlite_master WHERE type = 'index';
