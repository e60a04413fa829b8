// Stand-in for the ERP client's UI API (SAPbouiCOM): a column of a matrix (title, editable, binding, its cells).
using System.Runtime.InteropServices;

namespace SAPbouiCOM
{
    internal class SboColumn : Column, ColumnTitle, Cells
    {
        internal readonly SboMatrix Matrix;
        internal readonly SboDef Def;
        internal SboColumn(SboMatrix matrix, string uid, BoFormItemTypes type) { Matrix = matrix; UniqueID = uid; Def = new SboDef(type); }
        public string UniqueID { get; private set; }
        public BoFormItemTypes Type { get { return Def.Type; } }
        public string Title { get; set; } = "";
        public string Caption { get { return Title; } set { Title = value ?? ""; } }
        public bool Sortable { get; set; }
        public ColumnTitle TitleObject { get { return this; } }
        public bool Editable { get; set; } = true;
        public bool Visible { get; set; } = true;
        public int Width { get; set; } = 80;
        public DataBind DataBind { get { return Def.Bind; } }
        public ValidValues ValidValues { get { return Def.VV; } }
        /// <summary>
        /// Gives a row-0 cell here; the client instead gives a column-type object, such as an
        /// edit-text column.
        /// </summary>
        public object ExtendedObject { get { return new SboCell(this, 0); } }
        public Cells Cells { get { return this; } }
        public int Count { get { return Matrix.RowCount; } }
        public Cell Item(int Index)
        {
            if (Index < 1 || Index > Matrix.RowCount) throw new COMException("Cell - row out of range: " + Index);
            return new SboCell(this, Index);
        }
    }
}
