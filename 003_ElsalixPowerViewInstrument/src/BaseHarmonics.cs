/*
 * Computes harmonic and interharmonic spectra plus the fundamental phasor of waveform-snapshot
 * voltage and current measurements by FFT. Process calls CalculateHarmonics, which runs
 * GetHarmonicsAndVectors on each such measurement and adds its two list channels and the vector to
 * the record. GetSignalingValue reuses the same FFT to read the level around a given frequency.
 * HarmonicCalculation only carries the three results.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Common.Fourier;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
	public class BaseHarmonics : IPostProcessing
	{
		#region Construction

		public BaseHarmonics()
		{
		}

		#endregion

		#region Internal members

		protected virtual void CalculateHarmonics(PQDataSingleRecord pqDataSingleRecord)
		{
			Log.DebugWriteLine(this, "Calculating harmonics (for snapshots only)");
			// Non-snapshot records and records without properties are left unchanged.
			if (pqDataSingleRecord != null && pqDataSingleRecord.PQRecordProperties != null && pqDataSingleRecord.IsRecordWaveformSnapshot)
			{
				pqDataSingleRecord.PQRecord.GetMeasurements(QuantityType.Voltage,
					QuantityType.Current)
					.ExecuteForAll(delegate(PQMeasurement meas)
					{
						HarmonicCalculation harmonicCalculation = this.GetHarmonicsAndVectors(meas);
						pqDataSingleRecord.PQRecord.AddChannel(harmonicCalculation.HarmonicChannel);
						pqDataSingleRecord.PQRecord.AddChannel(harmonicCalculation.InterHarmonicChannel);
						pqDataSingleRecord.PQRecord.AddVector(harmonicCalculation.FirstHarmonic);
					});
			}
		}

		public virtual HarmonicCalculation GetHarmonicsAndVectors(IPQMeasurement measurement)
		{
			float[] samples = measurement.AsArray;
			int sampleCount = samples.Length;
			ComplexF[] harmonicComponents = this.GetHarmonicComponents(samples);
			// There is one entry per harmonic: 2048 samples give 2048 / 2 / 10 = 102 entries,
			// harmonics 0 to 101.
			float[] harmonicValues = new float[sampleCount / 2 / 10];
			harmonicValues[0] = harmonicComponents[0].GetModulus() / 1024f;
			for (int harmonic = 1; harmonic < sampleCount / 2 / 10; harmonic++)
			{
				int line = harmonic * 10;
				harmonicValues[harmonic] = (float)(Math.Sqrt(harmonicComponents[line - 1].GetModulusSquared() + harmonicComponents[line].GetModulusSquared() + harmonicComponents[line + 1].GetModulusSquared()) * Math.Sqrt(2.0) / 10.24 / 100.0);
			}
			// The unit prefix is copied from the source so the values keep its scale.
			PQMeasurement harmonicMeasurement = new PQMeasurement(IntervalType.Undefined, new UnitInfo(measurement.QuantityInfo.QuantityType.GetDefaultUnit(), measurement.UnitInfo.UnitPrefix), harmonicValues);
			PQChannel harmonicChannel = new PQChannel(measurement.QuantityInfo.SetIsHarmonicListSnapshot(measurement.QuantityInfo.QuantityType.GetHarmonicType()));
			harmonicChannel.PQMeasurements.Add(harmonicMeasurement);
			float[] interHarmonicValues = new float[sampleCount / 2 / 10];
			// Interharmonic k sums lines 10k+2 through 10k+8, between harmonics k and k+1; the
			// final array entry can remain zero.
			for (int interHarmonic = 0; interHarmonic < (sampleCount - 1) / 2 / 10; interHarmonic++)
			{
				int firstLine = interHarmonic * 10 + 2;
				int endLine = interHarmonic * 10 + 9;
				float sum = 0.0f;
				for (int line = firstLine; line < endLine; line++)
					sum += harmonicComponents[line].GetModulusSquared();
				// The same sqrt(2)/1024 scaling as the harmonics is applied to the root-sum-square
				// of the summed lines.
				interHarmonicValues[interHarmonic] = (float)(Math.Sqrt(sum) * Math.Sqrt(2.0) / 1024.0);
			}
			PQChannel interHarmonicChannel = new PQChannel(measurement.QuantityInfo.SetIsInterHarmonicListSnapshot(measurement.QuantityInfo.QuantityType.GetInterHarmonicType()));
			PQMeasurement interHarmonicMeasurement = new PQMeasurement(IntervalType.Undefined, new UnitInfo(measurement.QuantityInfo.QuantityType.GetDefaultUnit(), measurement.UnitInfo.UnitPrefix), interHarmonicValues);
			interHarmonicChannel.PQMeasurements.Add(interHarmonicMeasurement);
			QuantityInfo quantityInfo = measurement.QuantityInfo.SetIsSingleHarmonic(measurement.QuantityInfo.PhaseType, 1);
			VectorValue fundamentalVector = new VectorValue(quantityInfo, harmonicMeasurement.UnitInfo);
			fundamentalVector.Real = -(harmonicComponents[10].Re * Math.Sqrt(2.0)) / 1024.0;
			fundamentalVector.Imag = harmonicComponents[10].Im * Math.Sqrt(2.0) / 1024.0;
			return new HarmonicCalculation(harmonicChannel, interHarmonicChannel, fundamentalVector);
		}

		public virtual ScalarValue GetSignalingValue(IPQMeasurement meas, AdditionalQuantityInfo signalingInfo)
		{
			double signalingValueInternal = this.GetSignalingValueInternal(meas, signalingInfo.SignalingFrequency);
			return new ScalarValue(meas.QuantityInfo.SetQuantityType(QuantityType.Signaling).SetAdditionalInfo(signalingInfo), meas.UnitInfo, signalingValueInternal);
		}

		private double GetSignalingValueInternal(IPQMeasurement measurement, double sigFrequency)
		{
			float[] samples = measurement.AsArray;
			ComplexF[] harmonicComponents = this.GetHarmonicComponents(samples);
			int scaledFrequency = (int)(sigFrequency * 1000.0);
			int line = scaledFrequency / 5000;
			if (scaledFrequency % 5000 == 0)
				return harmonicComponents[line].GetModulus() * Math.Sqrt(2.0) / 1024.0;
			// Clamping to 1..509 keeps line - 1 and line + 1 within 0..510 for the three-line sum.
			if (line == 0)
				line = 1;
			if (line > 509)
				line = 509;
			double sum = 0.0;
			for (int i = line - 1; i < line + 2; i++)
				sum += (double)harmonicComponents[i].GetModulusSquared();
			return Math.Sqrt(sum) * Math.Sqrt(2.0) / 1024.0;
		}

		private ComplexF[] GetHarmonicComponents(float[] meas)
		{
			int length = meas.Length;
			ComplexF[] components = new ComplexF[length];
			for (int i = 0; i < length; i++)
				components[i] = (ComplexF)meas[i];
			// Fourier.FFT transforms the copied array in place, leaving the input samples
			// untouched.
			Fourier.FFT(components, FourierDirection.Forward);
			return components;
		}

		#endregion

		#region IPostProcessing Members

		public void Process(PQDataSingleRecord pqDataSingleRecord)
		{
			this.CalculateHarmonics(pqDataSingleRecord);
		}

		#endregion
	}

	/// <summary>
	/// Immutable holder returned by GetHarmonicsAndVectors that carries the harmonic list channel,
	/// the interharmonic list channel and the fundamental vector.
	/// </summary>
	public class HarmonicCalculation
	{
		private readonly PQChannel harmonicChannel;
		private readonly PQChannel iHarmonicChannel;
		private readonly VectorValue vector;

		[DebuggerStepThrough]
		public HarmonicCalculation(PQChannel harmonicChannel, PQChannel iHarmonicChannel, VectorValue vector)
		{
			this.harmonicChannel = harmonicChannel;
			this.iHarmonicChannel = iHarmonicChannel;
			this.vector = vector;
		}

		[Description("Indicates the channel containing a list of harmonics.")]
		public PQChannel HarmonicChannel { [DebuggerStepThrough] get { return this.harmonicChannel; } }

		[Description("Indicates the channel containing a list of interharmonics.")]
		public PQChannel InterHarmonicChannel { [DebuggerStepThrough] get { return this.iHarmonicChannel; } }

		[Description("Indicates the 1st harmonic complex value.")]
		public VectorValue FirstHarmonic { [DebuggerStepThrough] get { return this.vector; } }
	}
}
