// Stand-in for the ERP client's UI API (SAPbouiCOM): a cell of a matrix; its Specific is the edit text / combo / check box of that cell.
namespace SAPbouiCOM
{
    internal class SboCell : SboControl, Cell
    {
        private readonly SboColumn callaza_i_column;
        private readonly int callaza_i_row;
        internal SboCell(SboColumn column, int row) { callaza_i_column = column; callaza_i_row = row; }
        internal override SboDef Def { get { return callaza_i_column.Def; } }
        internal override SboItem Owner { get { return callaza_i_column.Matrix.Item; } }
        internal override string Raw
        {
            get { return callaza_i_column.Matrix.GetCell(callaza_i_column.UniqueID, callaza_i_row); }
            set { callaza_i_column.Matrix.SetCell(callaza_i_column.UniqueID, callaza_i_row, value ?? ""); }
        }
        public object Specific { get { return this; } }
    }
}
