namespace Elsalix.PowerView.PQ
{
	/// <summary>
	/// 	<para>
	/// 		This class is the "root" of settings group classes. An instance of this class (or any dirived class) includes
	/// 		common setting across different standards. Nevertheless this class is also used for GOST 2017 standard,
	/// 		which handles directly calculations criteria specific settings.
	/// 	</para>
	/// </summary>
	public class AnalysisSettings
	{
		public double NominalVoltage { get; set; }
		public double NominalFrequency { get; set; }
		public bool IsFrequencyIsolated { get; set; }

		public AnalysisSettings()
		{
			// Defaults describe a 230 V, 50 Hz grid that is not frequency-isolated; callers that
			// read these from a record overwrite voltage and frequency.
			NominalVoltage = 230;
			NominalFrequency = 50;
			IsFrequencyIsolated = false;
		}
	}
}
