// Stand-in for the ERP client's UI API (SAPbouiCOM): the columns of a matrix.
namespace SAPbouiCOM
{
    internal class SboColumns : SboList<SboColumn>, Columns
    {
        private readonly SboMatrix callaza_i_matrix;
        internal SboColumns(SboMatrix matrix) : base("Column", x => x.UniqueID) { callaza_i_matrix = matrix; }
        public Column Item(object Index) { return Get(Index); }
        public Column Add(string UniqueID, BoFormItemTypes Type) { return AddNew(new SboColumn(callaza_i_matrix, UniqueID, Type)); }
    }
}
