// Stand-in for the ERP client's UI API (SAPbouiCOM): the client's open forms.
using System.Runtime.InteropServices;

namespace SAPbouiCOM
{
    internal class SboForms : SboList<SboForm>, Forms
    {
        private readonly ApplicationClass callaza_i_app;
        internal SboForms(ApplicationClass app) : base("Form", x => x.UniqueID) { callaza_i_app = app; }
        public Form Item(object Index) { return Get(Index); }
        public Form ActiveForm { get { return callaza_i_app.Active; } }
        public Form GetFormByTypeAndCount(int Type, int Count) { return Found(List.Find(f => f.Type == Type && f.TypeCount == Count), Type, Count); }
        private static Form Found(SboForm f, object type, int count) { if (f == null) throw new COMException("Form - not found: " + type + " " + count); return f; }
    }
}
