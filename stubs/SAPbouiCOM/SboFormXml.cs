// Stand-in for the ERP client's UI API (SAPbouiCOM): reads the form layout XML the add-on hands to LoadBatchActions.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace SAPbouiCOM
{
    internal static class SboFormXml
    {
        private static string A(XmlElement e, string name, string def = "") { return e.HasAttribute(name) ? e.GetAttribute(name) : def; }
        private static int I(XmlElement e, string name, int def = 0) { int i; return int.TryParse(A(e, name), out i) ? i : def; }
        private static bool B(XmlElement e, string name) { return A(e, name, "1") == "1"; }

        internal static List<SboForm> Load(ApplicationClass app, string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // Only forms inside add actions are read, and update or other actions are ignored,
            // while SAP's LoadBatchActions also applies update actions to forms that are already
            // open.
            return doc.SelectNodes("//forms/action[@type='add']/form").Cast<XmlElement>().Select(e => Form(app, e)).ToList();
        }

        private static SboForm Form(ApplicationClass app, XmlElement e)
        {
            string uid = A(e, "uid"), type = A(e, "FormType", A(e, "appformnumber"));
            if (app.FormList.Find(uid) != null) throw new COMException("Form - already exists: " + uid);
            int count = app.FormList.List.Where(x => x.TypeEx == type).Select(x => x.TypeCount).DefaultIfEmpty(0).Max() + 1;
            SboForm f = new SboForm(app, uid, type, count);
            f.Title = A(e, "title");
            f.Left = I(e, "left");
            f.Top = I(e, "top");
            f.PaneLevel = I(e, "pane");
            f.Mode = (BoFormMode)I(e, "mode", 1);
            f.InitSize(I(e, "width", 400), I(e, "height", 300), I(e, "client_width"), I(e, "client_height"), B(e, "visible"));
            foreach (XmlElement d in e.SelectNodes("datasources/dbdatasources/action/datasource")) f.DBList.Add(A(d, "tablename"));
            foreach (XmlElement d in e.SelectNodes("datasources/userdatasources/action/datasource")) f.UDSList.Add(A(d, "uid"), (BoDataType)I(d, "type", 9), I(d, "size", 10));
            foreach (XmlElement d in e.SelectNodes("ChooseFromListCollection/action/ChooseFromList"))
                f.CflList.AddNew(new SboChooseFromList(A(d, "UniqueID"), A(d, "ObjectType"), A(d, "MultiSelection") == "1"));
            XmlElement s = e["Settings"];
            if (s != null) f.MatrixUID = A(s, "MatrixUID");
            foreach (XmlElement i in e.SelectNodes("items/action/item")) Item(f, i);
            return f;
        }

        private static void Item(SboForm f, XmlElement e)
        {
            SboItem i = (SboItem)f.ItemList.Add(A(e, "uid"), (BoFormItemTypes)I(e, "type", 16));
            i.Left = I(e, "left"); i.Top = I(e, "top"); i.Width = I(e, "width", 80); i.Height = I(e, "height", 15);
            i.Visible = B(e, "visible"); i.Enabled = B(e, "enabled"); i.FromPane = I(e, "from_pane"); i.ToPane = I(e, "to_pane");
            i.LinkTo = A(e, "linkto"); i.Description = A(e, "description"); i.AffectsFormMode = B(e, "AffectsFormMode");
            XmlElement sp = e["specific"];
            if (sp == null) return;
            Def(i.Def, sp);
            if (i.Type == BoFormItemTypes.it_CHECK_BOX && !i.Def.Bind.DataBound) i.Raw = i.Def.ValOff;
            if (i.Matrix == null) return;
            i.Matrix.SelectionMode = (BoMatrixSelect)I(sp, "SelectionMode");
            foreach (XmlElement ce in sp.SelectNodes("columns/action/column"))
            {
                SboColumn c = (SboColumn)i.Matrix.Columns.Add(A(ce, "uid"), (BoFormItemTypes)I(ce, "type", 16));
                c.Title = A(ce, "title"); c.Width = I(ce, "width", 80); c.Editable = B(ce, "editable"); c.Visible = B(ce, "visible");
                Def(c.Def, ce);
            }
        }

        private static void Def(SboDef d, XmlElement e)
        {
            d.Caption = A(e, "caption"); d.ValOn = A(e, "val_on", "Y"); d.ValOff = A(e, "val_off", "N");
            d.CflUid = A(e, "ChooseFromListUID"); d.CflAlias = A(e, "ChooseFromListAlias"); d.Pane = I(e, "pane"); d.Group = A(e, "GroupWith");
            d.LinkedObject = (BoLinkedObject)I(e, "LinkedObject"); d.LinkedObjectType = I(e, "LinkedObject", -1) < 0 ? A(e, "LinkedObject") : "";
            XmlElement b = e["databind"];
            if (b != null) d.Bind.SetBound(A(b, "databound") == "1", A(b, "table"), A(b, "alias"));
            foreach (XmlElement v in e.SelectNodes("ValidValues/action/ValidValue")) d.VV.Add(A(v, "value"), A(v, "description"));
        }
    }
}
