/*
 * Holds a shared lock object; reciveFlag takes it and releases it at once.
 */
using Form_DatePicker;
using Form_computer_rp;

namespace Energe_Demand_PC_Software
{
    class Class_lock
    {
        public static object lockObject = new object();
        public static void reciveFlag()
        {
            lock (lockObject)
            {
            }
        }
    }
}
