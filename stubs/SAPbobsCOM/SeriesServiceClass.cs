// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: document series; one series (1, "Primary") per document type, defaults kept in memory.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    public class SeriesServiceClass : SeriesService
    {
        private static readonly Dictionary<string, int> s_Defaults = new Dictionary<string, int>();

        public object GetDataInterface(SeriesServiceDataInterfaces DataInterface) { return new SeriesParamsClass(); }

        public object GetSeries(SeriesParams Params) { return new SeriesParamsClass { Series = Params.Series, Count = 1 }; }

        public object GetDefaultSeries(DocumentTypeParams Params)
        {
            int l_i;
            return new SeriesParamsClass { Document = Params.Document, DocumentSubType = Params.DocumentSubType, Series = s_Defaults.TryGetValue(Params.Document + "/" + Params.DocumentSubType, out l_i) ? l_i : 1, Count = 1 };
        }

        public object GetDocumentSeries(DocumentTypeParams Params) { return new SeriesParamsClass { Document = Params.Document, DocumentSubType = Params.DocumentSubType, Series = 1, Count = 1 }; }

        public void SetDefaultSeriesForCurrentUser(DocumentSeriesParams Params) { s_Defaults[Params.Document + "/" + Params.DocumentSubType] = Params.Series; }
        public void SetDefaultSeriesForAllUsers(DocumentSeriesParams Params) { s_Defaults[Params.Document + "/" + Params.DocumentSubType] = Params.Series; }
        public void SetDefaultSeriesForUser(DocumentSeriesUserParams Params) { s_Defaults[Params.Document + "/" + Params.DocumentSubType] = Params.Series; }
    }
}
