// Stand-in for the ERP client's UI API (SAPbouiCOM): the entry point the add-on connects to the running client with (the connection string names the company file).
using System.Runtime.InteropServices;

namespace SAPbouiCOM
{
    public class SboGuiApi
    {
        private static ApplicationClass callaza_i_application;
        private static bool callaza_i_hooked;

        // a new client on the company file; the first Idle of the message loop runs the console on stdin
        public void Connect(string sConnectionString)
        {
            callaza_i_application = new ApplicationClass(sConnectionString);
            if (callaza_i_hooked) return;
            callaza_i_hooked = true;
            System.EventHandler idle = null;
            idle = (s, e) => { System.Windows.Forms.Application.Idle -= idle; callaza_i_application.RunConsole(); };
            try { System.Windows.Forms.Application.Idle += idle; }
            catch (System.TypeInitializationException) { } // no display: no message loop, so no console either (tests drive Execute)
        }
        public Application GetApplication(int AppID = -1)
        {
            if (callaza_i_application == null) throw new COMException("SboGuiApi - not connected");
            return callaza_i_application;
        }
    }
}
