// Stand-in for the ERP client's UI API (SAPbouiCOM): the client's menus (a tree; a UID is looked up in the whole tree; client menus are made when first named).
using System.Runtime.InteropServices;

namespace SAPbouiCOM
{
    internal class SboMenus : SboList<SboMenuItem>, Menus
    {
        private readonly SboMenus callaza_i_root;
        internal SboMenus(SboMenus root) : base("Menu", x => x.UID) { callaza_i_root = root ?? this; }

        // the collection that holds uid, in this subtree
        internal SboMenus Holder(string uid)
        {
            if (Find(uid) != null) return this;
            foreach (SboMenuItem m in List) { SboMenus h = m.SubMenuList.Holder(uid); if (h != null) return h; }
            return null;
        }
        internal SboMenuItem Deep(string uid) { SboMenus h = callaza_i_root.Holder(uid); return h == null ? null : h.Find(uid); }
        public bool Exists(string UID) { return Deep(UID) != null; }
        public MenuItem Item(object Index)
        {
            if (Index is int) return Get(Index);
            string uid = System.Convert.ToString(Index);
            SboMenuItem m = Deep(uid);
            int n;
            // A numeric UID not found anywhere in the tree is created here as a new top-level
            // popup whose caption is the UID, so any number is accepted, unlike the SAP client,
            // which finds only the menus it actually has and raises an error for the others.
            if (m == null && int.TryParse(uid, out n)) m = callaza_i_root.AddNew(new SboMenuItem(callaza_i_root, uid, uid, BoMenuType.mt_POPUP));
            if (m == null) throw new COMException("Menu - not found: " + uid);
            return m;
        }
        public void RemoveEx(string UID)
        {
            SboMenus h = callaza_i_root.Holder(UID);
            if (h == null) throw new COMException("Menu - not found: " + UID);
            h.List.Remove(h.Find(UID));
        }
        public MenuItem Add(string UniqueID, string String, BoMenuType Type, int Position)
        {
            if (Exists(UniqueID)) throw new COMException("Menu - already exists: " + UniqueID);
            SboMenuItem m = new SboMenuItem(callaza_i_root, UniqueID, String, Type);
            List.Insert(Position < 0 || Position > List.Count ? List.Count : Position, m);
            return m;
        }
    }
}
