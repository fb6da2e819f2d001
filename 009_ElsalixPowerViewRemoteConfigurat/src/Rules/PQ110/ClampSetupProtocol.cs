/*
 * Reads and writes clamp setup. The query rule parses a CT reply into presence flags, the selected
 * flex range, two hex fields, a 10% range flag and a variable-length tail holding the clamp name
 * and its supported ranges, closed by "!". ClampSetupUpdateProtocol sends only the selected flex
 * range. ClampNSetupUpdateProtocol overrides ClampCommand and Instance, which moves both rules to
 * CN and the ClampsN settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
    internal class ClampSetupQueryProtocol : RemoteProtocol<ClampSetup>
    {
        protected readonly RemoteData _setup;

        public ClampSetupQueryProtocol(RemoteData setup)
            : base(setup) { }

        protected virtual string ClampCommand
        {
            get { return "CT"; }
        }

        protected virtual char Separator
        {
            get { return ','; }
        }

        protected virtual string EndOfLine
        {
            get { return "!"; }
        }

        protected override ParserRule<ClampSetup> CreateRule()
        {
            return new ParserRule<ClampSetup>(Name,
                ClampCommand + "0{3},{1},{4},{4},{1},{*}",
                Map.Field("ClampPresenceFlags").Hex(),
                Map.Field("SelectedFlexRange"),
                Map.Field("NativeIClamp").Hex(),
                Map.Field("CT").Hex(),
                Map.Field("ClampSupports10PercentRange").Bool(),
                Map.Custom<ClampSetup>(GetStringFromClamps, GetClampsFromString));
        }

        /// <summary>
        /// Builds the tail as name, separator, ranges joined by the separator, then the end marker;
        /// name X with ranges A and B gives X,A,B!.
        /// </summary>
        public string GetStringFromClamps(ClampSetup clampSetup)
        {
            return clampSetup.Name + Separator + string.Join(Separator.ToString(), new List<string>(clampSetup.SupportedRanges).ToArray()) + EndOfLine;
        }

        /// <summary>
        /// A trailing "!" is dropped first, so X,A,B! splits into X as the name and A, B as the
        /// ranges. Fewer than two parts means no range, and the method throws.
        /// </summary>
        public void GetClampsFromString(string clamps, ClampSetup clampSetup)
        {
            if (clamps.EndsWith(EndOfLine))
            {
                clamps = clamps.Substring(0, clamps.Length - 1);
            }

            string[] splits = clamps.Split(Separator);
            if (splits.Length < 2)
            {
                throw new ArgumentOutOfRangeException("At least one clamp range must be supported");
            }
            clampSetup.Name = splits[0];
            // Clearing the list resets the selection, so the one just read is put back after it.
            int selected = clampSetup.SelectedFlexRange;
            clampSetup.SupportedRanges.Clear();
            clampSetup.AddSupportedRanges(splits.Skip(1));
            clampSetup.SelectedFlexRange = selected;

            // Keeps the restored index inside the new list: SelectedFlexRange 3 with two ranges
            // becomes 1.
            if (clampSetup.SelectedFlexRange >= clampSetup.SupportedRanges.Count)
            {
                clampSetup.SelectedFlexRange = clampSetup.SupportedRanges.Count - 1;
            }
        }

        protected override ClampSetup Instance
        {
            get { return RemoteData.Settings.Clamps; }
        }

        /// <summary>
        /// The last field has no fixed width, so a successful match counts only when the reply ends
        /// with "!"; otherwise NotEnoughData is returned and the caller reads more.
        /// </summary>
        public override IParserResult GetParserResult(string response)
        {
            var parserResult = base.GetParserResult(response);
            if (parserResult.Type != ResultType.Success) return parserResult;
            return response.EndsWith(EndOfLine) ? parserResult : ParserResult.NotEnoughData;
        }
    }

    internal class ClampSetupUpdateProtocol : ClampSetupQueryProtocol
    {
        private ParserRule<ClampSetup> _updateRule;

        public ClampSetupUpdateProtocol(RemoteData setup) : base(setup) {}

        /// <summary>
        /// Built on first use and kept in _updateRule. It serializes only ClampCommand, "0" and
        /// SelectedFlexRange.
        /// </summary>
        protected IParserRule<ClampSetup> UpdateRule
        {
            get
            {
                return _updateRule = _updateRule ?? new ParserRule<ClampSetup>(Name,
                    ClampCommand + "0{3}",
                    Map.Field("SelectedFlexRange"));
            }
        }

        public override string GetCommand()
        {
            return UpdateRule.Serialize(Instance);
        }
    }

    internal class ClampNSetupUpdateProtocol : ClampSetupUpdateProtocol
    {
        public ClampNSetupUpdateProtocol(RemoteData setup)
            : base(setup) { }

        protected override string ClampCommand
        {
            get { return "CN"; }
        }

        protected override ClampSetup Instance
        {
            get { return RemoteData.Settings.ClampsN; }
        }
    }
}
