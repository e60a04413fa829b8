// Stand-in for the ERP client's UI API (SAPbouiCOM): the user at the client – console commands (listed in the README) turned into the client's actions and events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    internal class SboUser
    {
        private readonly ApplicationClass callaza_i_app;
        private SboEvent callaza_i_rightClickAfter;
        private SboItem callaza_i_invalid;   // an edit field whose value its form refused: the client keeps the user there   // the after-event of a right-click comes when its context menu closes
        internal SboUser(ApplicationClass app) { callaza_i_app = app; }

        internal void Run(string line)
        {
            string t = line.Trim();
            if (t == "" || t.StartsWith("#")) return;
            string[] w = t.Split(new[] { ' ' }, 2);
            string rest = w.Length > 1 ? w[1].Trim() : "";
            string[] a;
            SboEvent l_rightClickAfter = callaza_i_rightClickAfter;
            callaza_i_rightClickAfter = null;
            if (l_rightClickAfter != null && w[0] != "menu") callaza_i_app.FireRightClick(l_rightClickAfter);
            switch (w[0])
            {
                case "menu":
                    try { callaza_i_app.ActivateMenuItem(rest); }
                    finally { if (l_rightClickAfter != null) callaza_i_app.FireRightClick(l_rightClickAfter); }
                    break;
                case "form": Switch(rest); break;
                case "set": a = Args(rest, 2); Set(Usable(Item(a[0])), a[1]); break;
                case "cell": a = Args(rest, 4); Cell(a[0], a[1], Row(a[2]), a[3]); break;
                case "press":
                    a = Args(rest, 3);
                    if (a[1] == "") Press(Usable(Item(a[0])));
                    else LinkPressed(Usable(Item(a[0])), a[1], Row(a[2]));
                    break;
                case "click": case "dblclick": case "rclick": a = Args(rest, 3); Click(w[0], Item(a[0]), a[1], a[1] == "" ? -1 : Row(a[2])); break;
                case "cfl": a = Args(rest, 2); Cfl(Usable(Item(a[0])), a[1]); break;
                case "answer": callaza_i_app.Answers.Enqueue(int.Parse(rest)); break;
                case "show": Show(rest == "" ? Form() : Find(rest)); break;
                case "close": Form().Close(); break;
                case "sql": Sql(rest); break;
                case "quit": callaza_i_app.Quit(); break;
                default: throw new InvalidOperationException("unknown command: " + w[0]);
            }
        }

        #region Helpers
        private static string[] Args(string rest, int n)
        {
            string[] p = rest.Split(new[] { ' ' }, n);
            return p.Concat(Enumerable.Repeat("", n - p.Length)).ToArray();
        }
        private static int Row(string s) { int r; if (!int.TryParse(s, out r)) throw new InvalidOperationException("not a row number: " + s); return r; }
        private SboForm Form() { if (callaza_i_app.Active == null) throw new InvalidOperationException("no active form"); return callaza_i_app.Active; }
        private SboForm Find(string uidOrType)
        {
            SboForm f = callaza_i_app.FormList.Find(uidOrType) ?? callaza_i_app.FormList.List.LastOrDefault(x => x.TypeEx == uidOrType);
            if (f == null) throw new InvalidOperationException("no open form " + uidOrType);
            return f;
        }
        private SboItem Item(string uid) { return Form().ItemList.Get(uid); }
        private static SboItem Visible(SboItem i)
        {
            if (!i.Visible || !i.OnPane) throw new InvalidOperationException("item " + i.UniqueID + " is hidden");
            return i;
        }
        private static SboItem Usable(SboItem i)
        {
            if (!Visible(i).Enabled) throw new InvalidOperationException("item " + i.UniqueID + " is disabled");
            return i;
        }
        private static bool Yes(string text, SboDef d) { return text == "Y" || text == d.ValOn; }
        private static SboEvent Ev(SboItem i, BoEventTypes type, bool before, string col, int row, bool changed)
        {
            return new SboEvent(i.Form, type, before) { ItemUID = i.UniqueID, ColUID = col, Row = row, ItemChanged = changed };
        }
        // before-action, the action (returns ItemChanged), after-action; false when a handler stopped it
        private bool Pair(SboItem i, BoEventTypes type, Func<bool> act, string col = "", int row = -1, bool changed = false)
        {
            if (!callaza_i_app.Fire(Ev(i, type, true, col, row, changed))) return false;
            if (act != null) changed = act();
            callaza_i_app.Fire(Ev(i, type, false, col, row, changed));
            return true;
        }
        // a change by the user puts a form shown in OK mode into update mode
        private static bool Touch(SboItem i)
        {
            if (i.AffectsFormMode && i.Form.Mode == BoFormMode.fm_OK_MODE) i.Form.Mode = BoFormMode.fm_UPDATE_MODE;
            return true;
        }
        #endregion

        #region Actions
        private void Switch(string uidOrType) { Find(uidOrType).Select(); }

        private void Set(SboItem i, string text)
        {
            switch (i.Type)
            {
                case BoFormItemTypes.it_EDIT: case BoFormItemTypes.it_EXTEDIT: Type(i, i, text, "", -1); break;
                case BoFormItemTypes.it_COMBO_BOX: Combo(i, i, text, "", -1); break;
                case BoFormItemTypes.it_CHECK_BOX: if (Yes(text, i.Def) != i.Checked) Press(i); break;
                case BoFormItemTypes.it_OPTION_BUTTON: if (Yes(text, i.Def) && !i.Selected) Press(i); break;
                default: throw new InvalidOperationException("item " + i.UniqueID + " takes no value");
            }
        }
        private void Type(SboItem i, SboControl c, string text, string col, int row)
        {
            i.Form.ActiveItem = i.UniqueID;
            bool changed = c.Raw != text;
            c.Raw = text;
            if (changed) Touch(i);
            callaza_i_invalid = null;
            if (Pair(i, BoEventTypes.et_VALIDATE, null, col, row, changed)) Pair(i, BoEventTypes.et_LOST_FOCUS, null, col, row, changed);
            else if (col == "") callaza_i_invalid = i;
        }
        private void Combo(SboItem i, SboControl c, string text, string col, int row)
        {
            SboValidValues.SboValidValue v = c.Def.VV.List.Find(x => x.Value == text) ?? c.Def.VV.List.Find(x => x.Description == text);
            if (v == null) throw new InvalidOperationException("no value " + text + " in " + i.UniqueID + (col == "" ? "" : " " + col));
            Pair(i, BoEventTypes.et_COMBO_SELECT, () => { bool ch = c.Raw != v.Value; c.Raw = v.Value; return ch && Touch(i); }, col, row);
        }
        private void Press(SboItem i)
        {
            BoFormMode mode = i.Form.Mode;
            if (callaza_i_invalid != null && callaza_i_invalid.Form == i.Form && callaza_i_invalid != i)
            {
                if (!callaza_i_app.Fire(Ev(callaza_i_invalid, BoEventTypes.et_VALIDATE, true, "", -1, true))) return;
                callaza_i_invalid = null;
            }
            if (!Pair(i, BoEventTypes.et_CLICK, null)) return;
            if (!Pair(i, BoEventTypes.et_ITEM_PRESSED, () =>
            {
                switch (i.Type)
                {
                    case BoFormItemTypes.it_CHECK_BOX: i.Checked = !i.Checked; return Touch(i);
                    case BoFormItemTypes.it_OPTION_BUTTON: if (i.Selected) return false; i.Select(); return Touch(i);
                    case BoFormItemTypes.it_FOLDER: i.Select(); return false;
                    case BoFormItemTypes.it_BUTTON: if (i.UniqueID == "1" && mode == BoFormMode.fm_UPDATE_MODE) i.Form.Mode = BoFormMode.fm_OK_MODE; return false;
                    default: return false;
                }
            })) return;
            if (i.Type == BoFormItemTypes.it_LINKED_BUTTON) Link(i.Def, i.Form.ItemList.Find(i.LinkTo));
            if (i.Type == BoFormItemTypes.it_BUTTON && (i.UniqueID == "2" || i.UniqueID == "1" && mode == BoFormMode.fm_OK_MODE)) i.Form.Close();
        }
        private void Link(SboDef d, SboControl target)
        {
            // Pressing a link only prints the linked object and the target's value in this stub,
            // unlike the SAP client, which opens the form of the linked object.
            callaza_i_app.Print("LINK: " + (d.LinkedObjectType != "" ? d.LinkedObjectType : d.LinkedObject.ToString()) + " " + (target == null ? "" : target.Raw));
        }
        private void LinkPressed(SboItem i, string col, int row)
        {
            SboColumn c = Matrix(i).ColumnList.Get(col);
            SboCell cell = (SboCell)c.Item(row);
            if (Pair(i, BoEventTypes.et_MATRIX_LINK_PRESSED, null, col, row)) Link(c.Def, cell);
        }
        private static SboMatrix Matrix(SboItem i)
        {
            if (i.Matrix == null) throw new InvalidOperationException("item " + i.UniqueID + " is not a matrix");
            return i.Matrix;
        }
        private void Cell(string uid, string col, int row, string text)
        {
            SboItem i = Usable(Item(uid));
            SboColumn c = Matrix(i).ColumnList.Get(col);
            if (!c.Visible || !c.Editable) throw new InvalidOperationException("column " + col + " of " + uid + " is not editable");
            SboCell cell = (SboCell)c.Item(row);
            switch (c.Type)
            {
                case BoFormItemTypes.it_COMBO_BOX: Combo(i, cell, text, col, row); break;
                case BoFormItemTypes.it_CHECK_BOX:
                    bool want = Yes(text, c.Def);
                    // a check box cell has its new value by the after-click
                    if (want != cell.Checked && Pair(i, BoEventTypes.et_CLICK, () => { cell.Checked = want; return Touch(i); }, col, row))
                        Pair(i, BoEventTypes.et_ITEM_PRESSED, null, col, row, true);
                    break;
                default: Type(i, cell, text, col, row); break;
            }
        }
        // Item.Click from the add-on: buttons, check boxes, options, folders and links are pressed; other items get the click and the focus
        internal void ClickItem(SboItem i, BoCellClickType type)
        {
            switch (i.Type)
            {
                case BoFormItemTypes.it_BUTTON: case BoFormItemTypes.it_CHECK_BOX: case BoFormItemTypes.it_OPTION_BUTTON:
                case BoFormItemTypes.it_FOLDER: case BoFormItemTypes.it_LINKED_BUTTON:
                    Press(i);
                    break;
                default:
                    if (!Pair(i, BoEventTypes.et_CLICK, null)) return;
                    i.Form.ActiveItem = i.UniqueID;
                    if (type == BoCellClickType.ct_Linked)
                    {
                        SboItem link = i.Form.ItemList.List.FirstOrDefault(x => x.Type == BoFormItemTypes.it_LINKED_BUTTON && x.LinkTo == i.UniqueID);
                        Link(link == null ? i.Def : link.Def, i);
                    }
                    break;
            }
        }
        private void Click(string kind, SboItem i, string col, int row)
        {
            Visible(i);
            if (kind == "click" && col == "") { ClickItem(i, BoCellClickType.ct_Regular); return; }
            if (i.Matrix != null) i.Form.MatrixUID = i.UniqueID;
            if (kind == "dblclick") { Pair(i, BoEventTypes.et_DOUBLE_CLICK, null, col, row); return; }
            if (kind == "click")
            {
                Pair(i, BoEventTypes.et_CLICK, () =>
                {
                    if (row > 0 && Matrix(i).SelectionMode != BoMatrixSelect.ms_None) i.Matrix.SelectRow(row, true, false);
                    return false;
                }, col, row);
                return;
            }
            SboEvent e = Ev(i, BoEventTypes.et_RIGHT_CLICK, true, col, row, false);
            if (callaza_i_app.FireRightClick(e)) callaza_i_rightClickAfter = Ev(i, BoEventTypes.et_RIGHT_CLICK, false, col, row, false);
        }
        private void Cfl(SboItem i, string value)
        {
            if (i.Def.CflUid == "") throw new InvalidOperationException("item " + i.UniqueID + " has no choose-from-list");
            SboChooseFromList cfl = i.Form.CflList.Get(i.Def.CflUid);
            SboEvent e = Ev(i, BoEventTypes.et_CHOOSE_FROM_LIST, true, "", -1, false);
            e.ChooseFromListUID = cfl.UniqueID;
            if (!callaza_i_app.Fire(e)) return;
            SboDataTable picked = cfl.Pick(callaza_i_app, i.Def.CflAlias, value);
            if (picked == null) callaza_i_app.Print("ERROR: no " + value + " in the choose-from-list " + cfl.UniqueID);
            e = Ev(i, BoEventTypes.et_CHOOSE_FROM_LIST, false, "", -1, false);
            e.ChooseFromListUID = cfl.UniqueID;
            e.SelectedObjects = picked;
            callaza_i_app.Fire(e);
        }
        #endregion

        #region Output
        private void Show(SboForm f)
        {
            callaza_i_app.Print("FORM " + f.UniqueID + " type=" + f.TypeEx + " mode=" + f.Mode + " title=" + f.Title);
            foreach (SboItem i in f.ItemList.List.Where(x => x.Type != BoFormItemTypes.it_RECTANGLE && x.Type != BoFormItemTypes.it_PICTURE))
            {
                string flags = (!i.Visible || !i.OnPane ? " (hidden)" : "") + (!i.Enabled ? " (disabled)" : "");
                if (i.Type == BoFormItemTypes.it_GRID)
                {
                    SboDataTable dt = (SboDataTable)i.Matrix.DataTable;
                    callaza_i_app.Print("  " + i.UniqueID + " rows=" + dt.Count + flags);
                    for (int r = 0; r < dt.Count; r++)
                        callaza_i_app.Print("    " + (r + 1) + ": " + string.Join(" | ", dt.Columns.Select((c, k) => c + "=" + ApplicationClass.Str(dt.Data[r][k]))));
                }
                else if (i.Matrix != null)
                {
                    callaza_i_app.Print("  " + i.UniqueID + " rows=" + i.Matrix.RowCount + flags);
                    for (int r = 1; r <= i.Matrix.RowCount; r++)
                        callaza_i_app.Print("    " + r + ": " + string.Join(" | ", i.Matrix.ColumnList.List.Select(c => c.UniqueID + "=" + new SboCell(c, r).Shown)));
                }
                else callaza_i_app.Print("  " + i.UniqueID + " = " + i.Shown + flags);
            }
        }
        private void Sql(string sql)
        {
            List<string> cols = new List<string>();
            List<object[]> rows = callaza_i_app.Query(sql, cols);
            if (cols.Count > 0) callaza_i_app.Print(string.Join(" | ", cols));
            foreach (object[] r in rows) callaza_i_app.Print(string.Join(" | ", r.Select(ApplicationClass.Str)));
            callaza_i_app.Print("(" + rows.Count + " rows)");
        }
        #endregion
    }
}
