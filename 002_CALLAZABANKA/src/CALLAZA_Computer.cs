/*
 * Reports whether a Ctrl key is held down at the moment CALLAZA_m_Keyboard is called, through a
 * Visual Basic Computer keyboard object created once per instance.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Devices;

namespace CALLAZA.BANKA
{
    public class CALLAZA_Computer
    {
        private Microsoft.VisualBasic.Devices.Computer _computer;

        public CALLAZA_Computer()
        {
            this._computer = new Microsoft.VisualBasic.Devices.Computer();
        }

        public bool CALLAZA_m_Keyboard()
        {
            Microsoft.VisualBasic.Devices.Keyboard keyboard = this._computer.Keyboard;
            bool numLock = keyboard.NumLock;
            return keyboard.CtrlKeyDown;
        }
    }
}
