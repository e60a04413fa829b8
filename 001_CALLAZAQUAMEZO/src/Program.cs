using System;

namespace CALLAZA.QUAMEZO
{
    public static class Program
    {
        /// <summary>
        /// The client starts the add-on with its connection string; the add-on runs until the client shuts down.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            CALLAZA_MainAddOn l_clsMainAddOn = new CALLAZA_MainAddOn(args.Length > 0 ? args[0] : "");
            l_clsMainAddOn.CALLAZA_m_Start();
            System.Windows.Forms.Application.Run();
        }
    }
}
