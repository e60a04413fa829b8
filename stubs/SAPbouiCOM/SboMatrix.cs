// Stand-in for the ERP client's UI API (SAPbouiCOM): a matrix (rows of cells, bound columns, line data to and from data sources, selection, cell colours) or a grid (a data table).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace SAPbouiCOM
{
    internal class SboMatrix : Matrix, Grid, CommonSetting
    {
        internal readonly SboItem Item;
        internal readonly SboColumns ColumnList;
        internal readonly List<Dictionary<string, string>> Rows = new List<Dictionary<string, string>>();
        private readonly List<int> callaza_i_selected = new List<int>();
        private readonly Dictionary<long, int> callaza_i_colors = new Dictionary<long, int>();
        private DataTable callaza_i_table;

        internal SboMatrix(SboItem item) { Item = item; ColumnList = new SboColumns(this); }
        public Columns Columns { get { return ColumnList; } }
        public int RowCount { get { return Rows.Count; } }
        public BoMatrixSelect SelectionMode { get; set; } = BoMatrixSelect.ms_None;
        public CommonSetting CommonSetting { get { return this; } }
        public DataTable DataTable
        {
            get { return callaza_i_table ?? (callaza_i_table = new SboDataTable(Item.Form.App, Item.UniqueID)); }
            set { callaza_i_table = value; }
        }

        private Dictionary<string, string> Row(int row)
        {
            if (row < 1 || row > Rows.Count) throw new COMException("Matrix " + Item.UniqueID + " - row out of range: " + row);
            return Rows[row - 1];
        }
        internal string GetCell(string col, int row) { string v; return Row(row).TryGetValue(col, out v) ? v : ""; }
        internal void SetCell(string col, int row, string value) { Row(row)[col] = value; }
        private IEnumerable<SboColumn> Bound(bool db) { return ColumnList.List.Where(c => c.Def.Bind.DataBound && (c.Def.Bind.TableName != "") == db); }
        private SboDBDataSource Db(SboColumn c) { return Item.Form.DBList.Find(c.Def.Bind.TableName); }
        private SboUserDataSource Uds(SboColumn c) { return Item.Form.UDSList.Find(c.Def.Bind.Alias); }

        public void AddRow(int RowCount = 1, int Position = -1)
        {
            int at = Position < 0 || Position > Rows.Count ? Rows.Count : Position;
            for (int i = 0; i < RowCount; i++) Rows.Insert(at + i, new Dictionary<string, string>());
            callaza_i_selected.Clear();
        }
        public void Clear() { Rows.Clear(); callaza_i_selected.Clear(); callaza_i_colors.Clear(); }

        public void LoadFromDataSource()
        {
            SboColumn first = Bound(true).FirstOrDefault(c => Db(c) != null);
            if (first != null)
            {
                Rows.Clear();
                for (int i = 0; i < Db(first).Size; i++) Rows.Add(new Dictionary<string, string>());
            }
            for (int r = 1; r <= Rows.Count; r++)
            {
                foreach (SboColumn c in Bound(true)) if (Db(c) != null && Db(c).Size >= r) Rows[r - 1][c.UniqueID] = Db(c).GetValue(c.Def.Bind.Alias, r - 1);
                foreach (SboColumn c in Bound(false)) if (Uds(c) != null) Rows[r - 1][c.UniqueID] = Uds(c).ValueEx;
            }
            callaza_i_selected.Clear();
        }
        // line -> data sources (a DB data source at record lRow - 1, which becomes its offset)
        public void GetLineData(int lRow)
        {
            Row(lRow);
            foreach (SboColumn c in Bound(false)) if (Uds(c) != null) Uds(c).ValueEx = GetCell(c.UniqueID, lRow);
            foreach (SboColumn c in Bound(true))
            {
                SboDBDataSource db = Db(c);
                if (db == null || db.Size < lRow) continue;
                db.Offset = lRow - 1;
                db.SetValue(c.Def.Bind.Alias, lRow - 1, GetCell(c.UniqueID, lRow));
            }
        }
        // data sources (a DB data source at its offset) -> line
        public void SetLineData(int lRow)
        {
            Row(lRow);
            foreach (SboColumn c in Bound(false)) if (Uds(c) != null) SetCell(c.UniqueID, lRow, Uds(c).ValueEx);
            foreach (SboColumn c in Bound(true))
            {
                SboDBDataSource db = Db(c);
                if (db != null && db.Offset >= 0 && db.Offset < db.Size) SetCell(c.UniqueID, lRow, db.GetValue(c.Def.Bind.Alias, db.Offset));
            }
        }

        public void SelectRow(int Row, bool Select, bool MultiSelect)
        {
            this.Row(Row);
            if (!MultiSelect && Select) callaza_i_selected.Clear();
            callaza_i_selected.Remove(Row);
            if (Select) callaza_i_selected.Add(Row);
        }
        public int GetNextSelectedRow(int StartingRow = 0, BoOrderType OrderType = BoOrderType.ot_SelectionOrder)
        {
            if (OrderType == BoOrderType.ot_RowOrder) return callaza_i_selected.Where(x => x > StartingRow).DefaultIfEmpty(-1).Min();
            int i = StartingRow <= 0 ? 0 : callaza_i_selected.IndexOf(StartingRow) + 1;
            return (i > 0 || StartingRow <= 0) && i < callaza_i_selected.Count ? callaza_i_selected[i] : -1;
        }
        /// <summary>
        /// AutoResizeColumns does nothing in this stub and every column keeps its width, unlike
        /// SAP, where it fits the columns to their contents.
        /// </summary>
        public void AutoResizeColumns() { }
        public void SetCellFontColor(int Row, int Column, int Color) { callaza_i_colors[(long)Row * 10000 + Column] = Color; }
        public int GetCellFontColor(int Row, int Column) { int c; return callaza_i_colors.TryGetValue((long)Row * 10000 + Column, out c) ? c : 0; }
    }
}
