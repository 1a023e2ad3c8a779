/*
 * Produces one channel of sine, square, sawtooth or triangle samples at a set frequency, sample
 * rate and peak amplitude. Sine is computed directly from the sample index, while square advances
 * a stored phase and sawtooth and triangle step a stored previous value, so those three depend on
 * call count and ignore the index. WriteToStream emits each value as a little-endian 16-bit
 * sample.
 */
using System;
using Evolution.IO;

namespace Evolution.Synthesis
{
	/// <summary>
	/// **Single channel
	/// </summary>
	public class FrequencyGenerator
	{
		public enum Waveform
		{
			Sine,
			Square,
			Sawtooth,
			Triangle,
			Source
		}

		private double _freq = 0;
		private double _sampleRate = 44100;
		private double _minmax = 1.0;
		private double _currentPhase = 0;

		private double _radiansPerSample = 0;
		private double _previousValue = 0;
		/// <summary>
		/// Converts degrees to radians.
		/// </summary>
		private double _radianDegreeRatio = Math.PI / 180;
		private double _sawtoothPeriod = 0;
		private double _sawtoothStep = 0;
		private double _trianglePeriod = 0;
		private double _triangleDirection = 1;
		private double _triangleStep = 0;
		private Waveform _currentWaveform = Waveform.Sine;
		private long _currentSample = -1;

		public FrequencyGenerator()
		{
			CalculateRadiansPerSample();
			CalculateSawtoothPeriod();
			CalculateTrianglePeriod();
		}

		/// <summary>
		/// The Frequency setter recomputes the per-sample angle and the sawtooth and triangle steps
		/// for the given frequency.
		/// </summary>
		public FrequencyGenerator(Waveform wave, double frequency)
		{
			_currentWaveform = wave;
			Frequency=frequency;
			CalculateRadiansPerSample();
		}

		public Waveform CurrentWaveform
		{
			get
			{
				return _currentWaveform;
			}
			set
			{
				_currentWaveform = value;
			}
		}

		public double MaxAmplitude
		{
			get
			{
				return _minmax;
			}
			// Sawtooth and triangle steps are computed from this value only when frequency or
			// sample rate changes, so set it before Frequency.
			set
			{
				_minmax = value;
			}
		}

		public double SampleRate
		{
			get
			{
				return _sampleRate;
			}
			set
			{
				if (_sampleRate != value)
				{
					_sampleRate = value;
					CalculateRadiansPerSample();
					CalculateSawtoothPeriod();
					CalculateTrianglePeriod();
				}
			}
		}

		public void Reset()
		{
			_currentSample=-1;
		}
		private void CalculateSawtoothPeriod()
		{
			// At 44100 Hz and 441 Hz the period is 100 samples, giving a sawtooth step of 0.02 for
			// amplitude 1.
			_sawtoothPeriod = _sampleRate / _freq;
			CalculateSawtoothStep();
		}

		private void CalculateSawtoothStep()
		{
			// The ramp climbs from the negative to the positive peak once per period.
			_sawtoothStep = 2 * _minmax / (_sawtoothPeriod);
		}

		private void CalculateTrianglePeriod()
		{
			// Half the period, since the triangle rises for one half and falls for the other: 441
			// Hz gives 50 samples and a step of 0.04.
			_trianglePeriod = (_sampleRate / _freq) / 2;
			CalculateTriangleStep();
		}

		private void CalculateTriangleStep()
		{
			// Each half period runs from one peak to the other.
			_triangleStep = 2 * _minmax / _trianglePeriod;
		}

		private void CalculateRadiansPerSample()
		{
			// A zero frequency leaves the angle and step values unchanged.
			if (_freq == 0)
				return;

			// Simplifies to 2π·f/sampleRate; at 441 Hz and 44100 Hz that is about 0.0628 radians
			// per sample.
			_radiansPerSample = 1 / (_sampleRate / 360 / _freq) * _radianDegreeRatio;
			CalculateSawtoothPeriod();
			CalculateTrianglePeriod();
		}

		public double Phase
		{
			get
			{
				// Reading this property advances the phase by one sample.
				_currentPhase += _radiansPerSample;
				if (Math.Round(_currentPhase, 2) >= 6.28)
				{
					// Restarts at one step rather than carrying the overshoot past 2π.
					_currentPhase = _radiansPerSample;
				}
				return _currentPhase;
			}
		}

		public double Frequency
		{
			get
			{
				return _freq;
			}
			set
			{
				if (_freq != value)
				{
					_freq = value;
					CalculateRadiansPerSample();
				}
			}
		}
		
		public double GetValue(double sampleIndex)
		{
				// Source is rendered as a sine.
				if (_currentWaveform == Waveform.Sawtooth)
					return PaintSawtooth(sampleIndex);
				else if (_currentWaveform == Waveform.Sine || _currentWaveform == Waveform.Source)
					return PaintSine(sampleIndex);
				else if (_currentWaveform == Waveform.Square)
					return PaintSquare(sampleIndex);
				else if (_currentWaveform == Waveform.Triangle)
					return PaintTriangle(sampleIndex);
				else
					return 0;
		}

		public void WriteToStream(System.IO.Stream stream,long sampleIndex)
		{
				double val=GetValue(sampleIndex);
				// The cast truncates toward zero, so the amplitude sets the sample range: with
				// MaxAmplitude 16000, samples fall between -16000 and 16000.
				stream.WriteByte(Conversion.ToBytes((short)val)[0]);
				stream.WriteByte(Conversion.ToBytes((short)val)[1]);
		}

		private double RadiansToDegrees(double radianValue)
		{
			return radianValue / _radianDegreeRatio;
		}

		public double PaintSine(double samplePainted)
		{
			// 6.2831853 approximates 2π, so at 441 Hz sample 25 gives sin(π/2), the full
			// amplitude.
			_previousValue = Math.Sin(samplePainted / (_sampleRate / _freq / 6.2831853)) * _minmax;
			return _previousValue;
		}

		public double PaintSquare(double samplePainted)
		{
			// The first half of each phase cycle is high and the second low.
			if (RadiansToDegrees(Phase) <= 180)
			{
				_previousValue = _minmax;
                return _minmax;
			}
			else
			{
				_previousValue = -_minmax;
				return -_minmax;
			}
		}

		public double PaintSawtooth(double samplePainted)
		{
			double newOne = _previousValue + _sawtoothStep;

			// Once the ramp passes the peak it drops straight to the negative peak.
			if (newOne >  _minmax)
			{
				_previousValue = -_minmax;
                return _previousValue;
			}
			else
			{
				_previousValue = newOne;
                return _previousValue;
			}
		}

		public double PaintTriangle(double samplePainted)
		{
			double newOne = 0;
			if (_triangleDirection == 1)
			{
				newOne = _previousValue + _triangleStep;

				// Clamps at the peak and reverses direction, so the wave bounces between the two
				// limits.
				if (newOne > _minmax)
				{
					_previousValue = _minmax;
					_triangleDirection = -1;
					return _previousValue;
				}
				else
				{
					_previousValue = newOne;
					return _previousValue;
				}
			}
			else
			{
				newOne = _previousValue - _triangleStep;

				if (newOne < -_minmax)
				{
					_previousValue = -_minmax;
					_triangleDirection = 1;
					return _previousValue;
				}
				else
				{
					_previousValue = newOne;
					return _previousValue;
				}
			}
		}
	}
}
