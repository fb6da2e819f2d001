/*
 * Reuses the clamp query for the neutral clamp set, changing only the command text to "CN" and the
 * target object to Settings.ClampsN.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
	class ClampNSetupQueryProtocol : ClampSetupQueryProtocol
	{
		public ClampNSetupQueryProtocol(RemoteData setup) : base(setup) { }
		protected override string ClampCommand { get { return "CN"; } }

		protected override ClampSetup Instance
		{
			get { return RemoteData.Settings.ClampsN; }
		}
	}
}
