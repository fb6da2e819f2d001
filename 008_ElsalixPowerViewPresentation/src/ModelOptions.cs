/*
 * Holds two independent on/off flags for whether a tabular-data node and a phase-diagram node are
 * displayed; each property just stores and returns its backing field.
 */
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Microsoft.Win32;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.Presentation.ModelCommands;
using Elsalix.PowerView.Presentation.Commands;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Presentation
{
    internal class ModelOptions
    {
        private bool displayTabularDataNode;
        /// <summary>
        /// The setter raises no event when the value changes, so code that depends on this flag has
        /// to read it again to see a change.
        /// </summary>
        public bool DisplayTabularDataNode
        {
            get
            {
                return displayTabularDataNode;
            }
            set
            {
                displayTabularDataNode = value;
            }
        }
        
        private bool displayPhaseDiagramNode;
        /// <summary>
        /// This flag starts false like the one above and is set and read the same way.
        /// </summary>
        public bool DisplayPhaseDiagramNode
        {
            get
            {
                return displayPhaseDiagramNode;
            }
            set
            {
                displayPhaseDiagramNode = value;
            }
        }

    }
}
