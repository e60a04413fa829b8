// Stand-in for the ERP client's UI API (SAPbouiCOM): the common part of its collections (by position or by unique ID).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SAPbouiCOM
{
    internal class SboList<T> : IEnumerable where T : class
    {
        internal readonly List<T> List = new List<T>();
        private readonly Func<T, string> callaza_i_key;
        private readonly string callaza_i_kind;
        internal SboList(string kind, Func<T, string> key) { callaza_i_kind = kind; callaza_i_key = key; }
        public int Count { get { return List.Count; } }
        internal T Find(string uid) { return List.Find(x => string.Equals(callaza_i_key(x), uid, StringComparison.Ordinal)); }
        internal T Get(object Index)
        {
            T t = Index is int ? ((int)Index >= 0 && (int)Index < List.Count ? List[(int)Index] : null) : Find(Convert.ToString(Index));
            if (t == null) throw new COMException(callaza_i_kind + " - not found: " + Index);
            return t;
        }
        internal T AddNew(T t)
        {
            if (Find(callaza_i_key(t)) != null) throw new COMException(callaza_i_kind + " - already exists: " + callaza_i_key(t));
            List.Add(t);
            return t;
        }
        public IEnumerator GetEnumerator() { return List.ToArray().GetEnumerator(); }
    }
}
