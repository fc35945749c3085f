/*
 * Wraps a native wave struct pointer and reports its sample rate, channel count and sample count
 * as properties that read 0, or NaN for Length, once the pointer is null. Constructors either
 * adopt a pointer created elsewhere or allocate one with new_wave, accepting only one channel and
 * 16 bits. The editing methods and Clone pass the same pointer to native wave routines.
 * ReleaseWave, reached through Dispose, frees the pointer and sets it to null.
 */
using System;

namespace FliteNet
{
    public partial class FliteWave : IDisposable
    {

        // Traits

        public int SamplingRate
        {
            get
            {
                unsafe
                {
                    // The null test and the field read use one local copy of the pointer.
                    var p = wave;
                    return p == null ? 0 : p->sample_rate;
                }
            }
        }

        public int ChannelsCount
        {
            get
            {
                unsafe
                {
                    var p = wave;
                    return p == null ? 0 : p->num_channels;
                }
            }
        }

        public int BitsPerSample
        {
            get
            {
                // Fixed at 16 and never read from the native struct; the constructors reject any
                // other bit depth.
                return 16;
            }
        }

        public int SamplesCount
        {
            get
            {
                unsafe
                {
                    var p = wave;
                    return p == null ? 0 : p->num_samples;
                }
            }
        }

        public double Length
        {
            get
            {
                unsafe
                {
                    var p = wave;
                    // Example: 32000 samples at 16000 Hz gives 2.0 seconds; a rate of 0 gives
                    // Infinity, or NaN when there are also no samples.
                    return p == null ? double.NaN : (double)p->num_samples / p->sample_rate;
                }
            }
        }

        // Constructors

        internal unsafe FliteWave(cst_wave_struct* wave)
        {
            // The native pointer passed here is released later by ReleaseWave.
            if (wave == null)
                throw new ArgumentNullException("wave");
            this.wave = wave;
        }

        public unsafe FliteWave(int samplingRate, int channelsCount, int bitsPerSample)
        {
            if (samplingRate <= 0)
                throw new ArgumentOutOfRangeException("samplingRate");
            if (channelsCount < 1)
                throw new ArgumentOutOfRangeException("channelsCount");
            if (bitsPerSample <= 0)
                throw new ArgumentOutOfRangeException("bitsPerSample");
            // Nonpositive values fail first with ArgumentOutOfRangeException, and only valid but
            // unsupported values reach these ArgumentException checks.
            if (channelsCount != 1)
                throw new ArgumentException("Supported value for channelsCount is 1.", "channelsCount");
            if (bitsPerSample != 16)
                throw new ArgumentException("Supported value for bitsPerSample is 16.", "bitsPerSample");
            // The native wave is allocated only after every argument check has passed, so a
            // rejected call allocates nothing.
            wave = NativeMethods.new_wave();
            if (wave == null)
                throw new ApplicationException("new_wave() failed.");
            wave->sample_rate = samplingRate;
            // Always 1, since the checks above let only one channel through.
            wave->num_channels = 1;
        }

        public unsafe FliteWave(int samplingRate, int channelsCount)
        {
            if (samplingRate <= 0)
                throw new ArgumentOutOfRangeException("samplingRate");
            if (channelsCount < 1)
                throw new ArgumentOutOfRangeException("channelsCount");
            if (channelsCount != 1)
                throw new ArgumentException("Supported value for channelsCount is 1.", "channelsCount");
            wave = NativeMethods.new_wave();
            if (wave == null)
                throw new ApplicationException("new_wave() failed.");
            wave->sample_rate = samplingRate;
            wave->num_channels = 1;
        }

        /// <summary>
        /// Takes no channel argument and always makes a mono wave.
        /// </summary>
        public unsafe FliteWave(int samplingRate)
        {
            if (samplingRate <= 0)
                throw new ArgumentOutOfRangeException("samplingRate");
            wave = NativeMethods.new_wave();
            if (wave == null)
                throw new ApplicationException("new_wave() failed.");
            wave->sample_rate = samplingRate;
            wave->num_channels = 1;
        }

        unsafe void ReleaseWave()
        {
            if (wave != null)
            {
                NativeMethods.delete_wave(wave);
                // Setting the field to null makes a second release do nothing and makes the
                // properties return their empty values.
                this.wave = null;
            }
        }

        public unsafe void Resize(int samplesCount)
        {
            if (samplesCount <= 0)
                throw new ArgumentOutOfRangeException("samplesCount");
            // Passes the current channel count to keep the layout; a null pointer sends 0.
            var channelsCount = wave == null ? 0 : wave->num_channels;
            NativeMethods.cst_wave_resize(wave, samplesCount, channelsCount);
        }

        public unsafe void Resample(int samplingRate)
        {
            if (samplingRate < 1)
                throw new ArgumentOutOfRangeException("samplingRate");
            NativeMethods.cst_wave_resample(wave, samplingRate);
        }

        public unsafe void Amplify(double factor)
        {
            // The factor becomes a scaled integer where 65536 stands for 1.0, so 1.5 gives 98304;
            // the cast truncates, so 0.00001 gives 0.
            NativeMethods.cst_wave_rescale(wave, (int)(factor * 65536));
        }

        public unsafe void Append(FliteWave fliteWave)
        {
            if (fliteWave == null)
                throw new ArgumentNullException("fliteWave");
            cst_wave_struct* appended = fliteWave.wave;
            var samplingRate = appended == null ? 0 : appended->sample_rate;
            // A null pointer counts as rate 0 and channel count 0 on either side.
            if (samplingRate != (wave == null ? 0 : wave->sample_rate))
                throw new ArgumentException("Invalid SamplingRate.", "fliteWave");
            var channelsCount = appended == null ? 0 : appended->num_channels;
            if (channelsCount != (wave == null ? 0 : wave->num_channels))
                throw new ArgumentException("Invalid ChannelsCount.", "fliteWave");
            NativeMethods.concat_wave(wave, appended);
        }

        public unsafe FliteWave Clone()
        {
            // The adopting constructor throws ArgumentNullException if copy_wave returns null.
            return new FliteWave(NativeMethods.copy_wave(wave));
        }

    }

}
