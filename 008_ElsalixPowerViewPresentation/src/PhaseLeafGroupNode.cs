/*
 * Leaf group that accepts any node whose phase number equals its own, without looking at quantity
 * or phase type. The short constructor derives the name and icon from the phase number, and the
 * long one lets callers supply both. GroupPhaseNo exposes the number to subclasses.
 */
using System.Drawing;

namespace Elsalix.PowerView.Presentation
{
    public class PhaseLeafGroupNode:GroupNode 
    {
        private readonly int _phaseNumber;
        private readonly string _name;
        private readonly Bitmap _icon;

        public PhaseLeafGroupNode(int phaseNumber)
            : this(phaseNumber, Localization.GetPhase(phaseNumber), Localization.GetSmallIconIpByPhase(phaseNumber))
        {
        }

        public PhaseLeafGroupNode(int phaseNumber, string name, Bitmap icon)
        {
            _phaseNumber = phaseNumber;
            _name = name;
            _icon = icon;
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            return dataNode.PhaseNo == _phaseNumber;
        }

        public override string GroupName
        {
            get { return _name; }
        }

        public int GroupPhaseNo
        {
          get { return _phaseNumber; }
        }


        public override Bitmap GroupIcon
        {
          get { return _icon; }
        }
    }
}
