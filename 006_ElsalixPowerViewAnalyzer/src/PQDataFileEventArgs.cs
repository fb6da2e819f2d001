/*
 * Event arguments that carry a PQData loaded from a file. They add only their own type to
 * PQDataEventArgs.
 */
using System.Net.Sockets;
using Elsalix.PowerView.Analyzer;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer
{
    public class PQDataFileEventArgs : PQDataEventArgs
    {
        public PQDataFileEventArgs(PQData pqData)
            : base(pqData)
        {

        }
    }  
}
