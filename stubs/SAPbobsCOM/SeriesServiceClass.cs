// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: document series; the company file holds no series, so every member throws.
using System;

namespace SAPbobsCOM
{
    public class SeriesServiceClass : SeriesService
    {
        public object GetDataInterface(SeriesServiceDataInterfaces DataInterface) { throw new NotImplementedException(); }
        public object GetSeries(SeriesParams Params) { throw new NotImplementedException(); }
        public object GetDefaultSeries(DocumentTypeParams Params) { throw new NotImplementedException(); }
        public object GetDocumentSeries(DocumentTypeParams Params) { throw new NotImplementedException(); }
        public void SetDefaultSeriesForCurrentUser(DocumentSeriesParams Params) { throw new NotImplementedException(); }
        public void SetDefaultSeriesForAllUsers(DocumentSeriesParams Params) { throw new NotImplementedException(); }
        public void SetDefaultSeriesForUser(DocumentSeriesUserParams Params) { throw new NotImplementedException(); }
    }
}
