/*
 * Marked obsolete; both empty methods exist only to point callers to LogU.
 */
using System;

using Elsalix.PowerView.Common;

namespace Elsalix.Updater
{
    [Obsolete]
	class Log
    {
        public static void Use_LogU_For_Logging()
        {
           
        }
        public void Use_LogU_For_Logging_()
        {
            
        }
    }
}
