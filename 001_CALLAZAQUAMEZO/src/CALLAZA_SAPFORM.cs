/*
 * Detaches add-on menu events just before each record find, add or navigation action, then
 * reattaches them from a background thread five seconds later. Each of the six before-action
 * overrides calls the detach helper first and then the base handler. The helper stops any earlier
 * waiting thread, unregisters events on qualifying add-ons, and starts a new STA thread that
 * re-registers them after the delay. The same eligibility test is applied at both times, so the
 * add-ons reattached are those that qualify when the delay ends.
 */
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using System.Threading;

namespace CALLAZA.QUAMEZO
{
    public class CALLAZA_SAPFORM: CALLAZA.Base.Form.CALLAZA_Form
    {
        private CALLAZA_MainAddOn callaza_i_clsMainAddOn;
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Holds the pending re-registration thread; it is replaced on every handled menu action.
        /// </summary>
        private Thread callaza_i_tWaitingThread;
        private string callaza_i_sErrMsg = string.Empty;

        public CALLAZA_SAPFORM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            :base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The cast requires the main add-on object to be a CALLAZA_MainAddOn; any other type
            // throws InvalidCastException during construction.
            callaza_i_clsMainAddOn = (CALLAZA_MainAddOn)callaza_a_clsAddOn.CALLAZA_p_MainAddOn;
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }

        protected override void CALLAZA_m_RecordFind_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            // Unregistering runs before the base handler, so the base processing of the action
            // happens with the add-ons' menu events detached.
            CALLAZA_m_UnregistryMenuEventForSAPFORM();

            base.CALLAZA_m_RecordFind_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordAdd_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_m_UnregistryMenuEventForSAPFORM();

            base.CALLAZA_m_RecordAdd_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_m_UnregistryMenuEventForSAPFORM();

            base.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_m_UnregistryMenuEventForSAPFORM();

            base.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordNext_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_m_UnregistryMenuEventForSAPFORM();

            base.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordLast_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_m_UnregistryMenuEventForSAPFORM();

            base.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        private void CALLAZA_m_UnregistryMenuEventForSAPFORM()
        {
            // A still-running delay is aborted and joined, so repeated actions restart the wait
            // instead of stacking re-registrations; actions at 0 s and 3 s give a single
            // re-registration at about 8 s.
            if (callaza_i_tWaitingThread != null && callaza_i_tWaitingThread.IsAlive)
            {
                callaza_i_tWaitingThread.Abort();
                callaza_i_tWaitingThread.Join();
            }

            if (callaza_i_clsMainAddOn.CALLAZA_p_Segments.Count > 0)
            {
                CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_l_clsAddOn;

                foreach (var callaza_l_Element in callaza_i_clsMainAddOn.CALLAZA_p_Segments)
                {
                    // Only the first entry of each segment's list supplies the add-on instance
                    // that is acted on.
                    callaza_l_clsAddOn = callaza_l_Element.Value[0].CALLAZA_p_Class;
                    // Add-ons flagged as having registered toolbar events for this form are
                    // skipped, as are all add-ons when the main add-on is not all OK.
                    if (callaza_i_clsMainAddOn.CALLAZA_p_AddOnAllOK && callaza_l_clsAddOn.CALLAZA_p_AddOnActive && !callaza_l_clsAddOn.CALLAZA_p_RegisteredToolBarEventForSAPFORM)
                    {
                        callaza_l_clsAddOn.CALLAZA_m_UnRegistryEvents(callaza_l_clsAddOn.CALLAZA_p_RegisteredMenuEvent);
                    }
                }
            }

            callaza_i_tWaitingThread = new Thread(CALLAZA_m_RegistryMenuEventForSAPFORM);
            // The apartment state must be set before Start, because it cannot be changed once the
            // thread is running.
            callaza_i_tWaitingThread.SetApartmentState(ApartmentState.STA);
            callaza_i_tWaitingThread.Start();
        }

        private void CALLAZA_m_RegistryMenuEventForSAPFORM()
        {
            // This five-second wait is the window during which the menu events stay detached.
            Thread.Sleep(5000);

            if (callaza_i_clsMainAddOn.CALLAZA_p_Segments.Count > 0)
            {
                CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_l_clsAddOn;

                foreach (var callaza_l_Element in callaza_i_clsMainAddOn.CALLAZA_p_Segments)
                {
                    callaza_l_clsAddOn = callaza_l_Element.Value[0].CALLAZA_p_Class;
                    
                    if (callaza_i_clsMainAddOn.CALLAZA_p_AddOnAllOK && callaza_l_clsAddOn.CALLAZA_p_AddOnActive && !callaza_l_clsAddOn.CALLAZA_p_RegisteredToolBarEventForSAPFORM)
                    {
                        // Re-registers the same menu event set that the helper removed.
                        callaza_l_clsAddOn.CALLAZA_m_RegistryEvents(callaza_l_clsAddOn.CALLAZA_p_RegisteredMenuEvent);
                    }
                }
            }
        }
    }
}
