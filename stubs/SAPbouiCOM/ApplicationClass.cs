// Stand-in for the ERP client's UI API (SAPbouiCOM): the running client (forms, menus, message box, status bar, events to the add-on, console).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace SAPbouiCOM
{
    public class ApplicationClass : Application, StatusBar
    {
        public event _IApplicationEvents_ItemEventEventHandler ItemEvent;
        public event _IApplicationEvents_MenuEventEventHandler MenuEvent;
        public event _IApplicationEvents_RightClickEventEventHandler RightClickEvent;
        public event _IApplicationEvents_FormDataEventEventHandler FormDataEvent;
        public event _IApplicationEvents_AppEventEventHandler AppEvent;

        private readonly SboCompany callaza_i_company;
        private readonly SboMenus callaza_i_menus = new SboMenus(null);
        private StringBuilder callaza_i_capture;
        internal readonly SboForms FormList;
        internal readonly SboUser User;
        internal readonly Queue<int> Answers = new Queue<int>();
        internal SboForm Active;
        internal bool ShutDown;
        private bool callaza_i_resizing;

        internal ApplicationClass(string companyFile)
        {
            callaza_i_company = new SboCompany(companyFile);
            FormList = new SboForms(this);
            User = new SboUser(this);
        }

        #region Application
        public Company Company { get { return callaza_i_company; } }
        public Menus Menus { get { return callaza_i_menus; } }
        public Forms Forms { get { return FormList; } }
        public StatusBar StatusBar { get { return this; } }
        public bool MetadataAutoRefresh { get; set; } = true;
        public void LoadBatchActions(ref string XmlStr) { LoadXml(XmlStr); }
        /// <summary>
        /// The client shows a modal dialog and returns the 1-based number of the button pressed.
        /// Here the text and the non-empty captions are only printed, and the answer is taken from
        /// the Answers queue, or is DefaultBtn when the queue is empty.
        /// </summary>
        public int MessageBox(string Text, int DefaultBtn = 1, string Btn1Caption = "Ok", string Btn2Caption = "", string Btn3Caption = "")
        {
            Print("MSG: " + Text + " [" + string.Join("|", new[] { Btn1Caption, Btn2Caption, Btn3Caption }.Where(b => !string.IsNullOrEmpty(b))) + "]");
            return Answers.Count > 0 ? Answers.Dequeue() : DefaultBtn;
        }
        /// <summary>
        /// Seconds and Type are ignored, and the text is printed to the console instead of being
        /// shown in the client's status bar.
        /// </summary>
        void SAPbouiCOM.StatusBar.SetText(string Text, BoMessageTime Seconds, BoStatusBarMessageType Type) { Print("STATUS: " + Text); }
        public void ActivateMenuItem(string MenuUID)
        {
            SboMenuItem m = callaza_i_menus.Deep(MenuUID);
            if (m != null && !m.Enabled || Active != null && Active.DisabledMenus.Contains(MenuUID)) throw new COMException("Menu - disabled: " + MenuUID);
            if (m != null && m.Type == BoMenuType.mt_POPUP) return;
            if (FireMenu(MenuUID, true)) FireMenu(MenuUID, false);
        }
        /// <summary>
        /// Does nothing in this stub, whereas the client sends the keys to its active window.
        /// </summary>
        public void SendKeys(string Keys) { }
        /// <summary>
        /// ObjectType is ignored and the same kind of parameter object comes back for every type.
        /// The client instead returns form creation params or choose-from-list creation params
        /// according to ObjectType.
        /// </summary>
        public object CreateObject(BoCreatableObjectType ObjectType) { return new SboParams(); }
        #endregion

        #region Console
        // runs one console command (listed in the README) and returns what it printed (also written to the console)
        public string Execute(string commandLine)
        {
            StringBuilder outer = callaza_i_capture, sb = new StringBuilder();
            callaza_i_capture = sb;
            try { User.Run(commandLine ?? ""); }
            catch (Exception ex) { Fail(ex); }
            finally { callaza_i_capture = outer; if (outer != null) outer.Append(sb); }
            return sb.ToString();
        }
        internal void Print(string text)
        {
            Console.Out.WriteLine(text);
            if (callaza_i_capture != null) callaza_i_capture.AppendLine(text);
        }
        // an error of a command, or (trace) an exception thrown by an add-on's handler
        internal void Fail(Exception ex, bool trace = false)
        {
            while (ex is System.Reflection.TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            Print("ERROR: " + ex.Message);
            if (trace) Console.Error.WriteLine(ex);
        }
        // reads console lines until quit or end of input, then the client shuts down
        internal void RunConsole()
        {
            string line;
            while (!ShutDown && (line = Console.In.ReadLine()) != null) Execute(line);
            Quit();
            System.Windows.Forms.Application.Exit();
        }
        internal void Quit()
        {
            if (ShutDown) return;
            ShutDown = true;
            _IApplicationEvents_AppEventEventHandler h = AppEvent;
            if (h == null) return;
            foreach (_IApplicationEvents_AppEventEventHandler d in h.GetInvocationList())
                try { d(BoAppEventTypes.aet_ShutDown); } catch (Exception ex) { Fail(ex, true); }
        }
        #endregion

        #region Forms
        internal void LoadXml(string xml)
        {
            List<SboForm> forms;
            try { forms = SboFormXml.Load(this, xml); }
            catch (Exception ex) { throw ex as COMException ?? new COMException("LoadBatchActions - " + ex.Message); }
            foreach (SboForm f in forms)
            {
                FormList.List.Add(f);
                Fire(new SboEvent(f, BoEventTypes.et_FORM_LOAD, false));
                if (f.Visible) Activate(f);
            }
        }
        internal void Activate(SboForm f)
        {
            if (f == Active || !FormList.List.Contains(f) || !Fire(new SboEvent(f, BoEventTypes.et_FORM_ACTIVATE, true))) return;
            Active = f;
            Fire(new SboEvent(f, BoEventTypes.et_FORM_ACTIVATE, false));
        }
        internal void Resized(SboForm f)
        {
            if (callaza_i_resizing || !FormList.List.Contains(f)) return;
            callaza_i_resizing = true;
            try { if (Fire(new SboEvent(f, BoEventTypes.et_FORM_RESIZE, true))) Fire(new SboEvent(f, BoEventTypes.et_FORM_RESIZE, false)); }
            finally { callaza_i_resizing = false; }
        }
        internal void CloseForm(SboForm f)
        {
            if (f.Closing || !FormList.List.Contains(f)) return;
            f.Closing = true;
            try
            {
                if (!Fire(new SboEvent(f, BoEventTypes.et_FORM_CLOSE, true))) return;
                Fire(new SboEvent(f, BoEventTypes.et_FORM_CLOSE, false));
                Fire(new SboEvent(f, BoEventTypes.et_FORM_UNLOAD, true));
                FormList.List.Remove(f);
                Fire(new SboEvent(f, BoEventTypes.et_FORM_UNLOAD, false));
            }
            finally { f.Closing = false; }
            if (Active != f) return;
            Active = null;
            SboForm next = FormList.List.LastOrDefault(x => x.Visible);
            if (next != null) Activate(next);
        }
        #endregion

        #region Events
        // sends an item event to every handler; false when a before-action handler stopped it
        internal bool Fire(SboEvent e)
        {
            bool bubble = true;
            _IApplicationEvents_ItemEventEventHandler h = ItemEvent;
            if (h != null)
                foreach (_IApplicationEvents_ItemEventEventHandler d in h.GetInvocationList())
                {
                    SAPbouiCOM.ItemEvent p = e;
                    bool b = true;
                    try { d(e.FormUID, ref p, out b); } catch (Exception ex) { Fail(ex, true); b = true; }
                    bubble &= b;
                }
            return bubble || !e.BeforeAction;
        }
        internal bool FireMenu(string uid, bool before)
        {
            bool bubble = true;
            _IApplicationEvents_MenuEventEventHandler h = MenuEvent;
            if (h != null)
                foreach (_IApplicationEvents_MenuEventEventHandler d in h.GetInvocationList())
                {
                    SAPbouiCOM.MenuEvent p = new SboEvent(null, BoEventTypes.et_MENU_CLICK, before) { MenuUID = uid };
                    bool b = true;
                    try { d(ref p, out b); } catch (Exception ex) { Fail(ex, true); b = true; }
                    bubble &= b;
                }
            return bubble || !before;
        }
        internal bool FireRightClick(SboEvent e)
        {
            bool bubble = true;
            _IApplicationEvents_RightClickEventEventHandler h = RightClickEvent;
            if (h != null)
                foreach (_IApplicationEvents_RightClickEventEventHandler d in h.GetInvocationList())
                {
                    ContextMenuInfo p = e;
                    bool b = true;
                    try { d(ref p, out b); } catch (Exception ex) { Fail(ex, true); b = true; }
                    bubble &= b;
                }
            return bubble || !e.BeforeAction;
        }
        #endregion

        #region Data
        internal SAPbobsCOM.CompanyClass Di { get { return callaza_i_company.Di; } }
        // runs a statement on the company file; the column names go to cols
        internal List<object[]> Query(string sql, List<string> cols)
        {
            SAPbobsCOM.Recordset rs = (SAPbobsCOM.Recordset)Di.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oRecordset);
            rs.DoQuery(sql);
            cols.Clear();
            for (int i = 0; i < rs.Fields.Count; i++) cols.Add(rs.Fields.Item(i).Name);
            List<object[]> rows = new List<object[]>();
            for (; !rs.EoF; rs.MoveNext())
            {
                object[] r = new object[cols.Count];
                for (int i = 0; i < r.Length; i++) r[i] = rs.Fields.Item(i).Value;
                rows.Add(r);
            }
            return rows;
        }
        internal static string Str(object v)
        {
            if (v == null || v is DBNull) return "";
            if (v is DateTime) return ((DateTime)v).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            IFormattable f = v as IFormattable;
            return f != null ? f.ToString(null, CultureInfo.InvariantCulture) : v.ToString();
        }
        internal static string Where(ConditionsClass c)
        {
            if (c == null) return "";
            List<string> w = new List<string>();
            foreach (ConditionsClass.Cond x in c.List)
            {
                string col = "[" + x.Alias + "]", val = "N'" + (x.CondVal ?? "").Replace("'", "''") + "'";
                switch (x.Operation)
                {
                    case BoConditionOperation.co_EQUAL: w.Add(col + " = " + val); break;
                    case BoConditionOperation.co_NOT_EQUAL: w.Add(col + " <> " + val); break;
                    case BoConditionOperation.co_IS_NULL: w.Add(col + " IS NULL"); break;
                    case BoConditionOperation.co_NOT_NULL: w.Add(col + " IS NOT NULL"); break;
                }
            }
            return w.Count == 0 ? "" : " WHERE " + string.Join(" AND ", w);
        }
        #endregion
    }
}
