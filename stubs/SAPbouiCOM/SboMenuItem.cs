// Stand-in for the ERP client's UI API (SAPbouiCOM): a menu entry of the client (the add-on's own, or a client menu it names).
namespace SAPbouiCOM
{
    internal class SboMenuItem : MenuItem
    {
        internal SboMenuItem(SboMenus root, string uid, string text, BoMenuType type) { UID = uid; String = text; Type = type; SubMenuList = new SboMenus(root); }
        public string UID { get; private set; }
        public string String { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Checked { get; set; }
        public BoMenuType Type { get; private set; }
        internal readonly SboMenus SubMenuList;
        public Menus SubMenus { get { return SubMenuList; } }
    }
}
