// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: the parameter and result objects of the series service.
namespace SAPbobsCOM
{
    public class SeriesParamsClass : SeriesParams, DocumentTypeParams, DocumentSeriesParams, DocumentSeriesUserParams, SeriesCollection
    {
        public int Series { get; set; }
        public string Document { get; set; }
        public string DocumentSubType { get; set; }
        public int User { get; set; }
        public int Count { get; internal set; }
    }
}
