/*
 * Chooses the protocol package from the detected firmware version; GetInstrumentVersionProtocol
 * supplies the query that fills in that version.
 */
using System;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Rules.PQ110;

namespace Elsalix.PowerView.RemoteConfiguration.Rules
{
	public class ProtocolPackageFactory
	{
		public static IProtocolPackage CreateFor(RemoteData setup)
		{
			// A version below 110 counts as undetected, so 0 throws, while 110 or any higher value
			// gets the PQ110 package.
			if (setup.Settings.InstrumentInfo.FwVersion < 110)
				throw new ArgumentException("Instrument version must be detected first!");

			if (setup.Settings.InstrumentInfo.FwVersion >= 110)
				return new ProtocolPackage(setup);

			throw new NotImplementedException("Not implemented for this version");
		}

		public static IRemoteProtocol GetInstrumentVersionProtocol(RemoteData setup)
		{
			return new InstrumentInfoQueryProtocol(setup);
		}
	}
}
