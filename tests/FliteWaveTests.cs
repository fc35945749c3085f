/*
 * Checks FliteWave through xUnit: constructor defaults and argument refusals, resizing,
 * amplifying, resampling, appending, cloning and disposal. The helpers bypass the public API,
 * building buffers with NativeMethods and reaching the native pointer through the private field
 * named wave, so raw samples can be set and compared. These tests therefore depend on that field's
 * name and pointer type and on a FliteWave constructor taking a cst_wave_struct pointer. Every
 * test but the disposal one releases its waves with using.
 */
using System;
using System.Reflection;
using Xunit;

namespace FliteNet.Tests
{
    public class FliteWaveTests
    {
        // A buffer made and filled through libflite, then wrapped as the library wraps its own.
        static unsafe FliteWave Make(int samplingRate, params short[] samples)
        {
            var wave = NativeMethods.new_wave();
            wave->sample_rate = samplingRate;
            // The loop writes through samples, so the buffer is first sized to samples.Length mono
            // samples; with no samples given the size is zero.
            NativeMethods.cst_wave_resize(wave, samples.Length, 1);
            for (var i = 0; i < samples.Length; i++)
                wave->samples[i] = samples[i];
            // The returned wrapper holds the buffer, so callers dispose the wrapper rather than
            // the pointer.
            return new FliteWave(wave);
        }

        static unsafe cst_wave_struct* Native(FliteWave wave)
        {
            // GetField returns null if the field is renamed, making every helper that reads
            // samples fail.
            var field = typeof(FliteWave).GetField("wave", BindingFlags.NonPublic | BindingFlags.Instance);
            // Reflection boxes pointer fields as System.Reflection.Pointer, which Unbox turns back
            // into a raw pointer.
            return (cst_wave_struct*)Pointer.Unbox(field.GetValue(wave));
        }

        static unsafe short[] Samples(FliteWave wave)
        {
            var p = Native(wave);
            // Copies out of native memory so later changes to the buffer do not alter the array
            // being asserted.
            return new Span<short>(p->samples, p->num_samples).ToArray();
        }

        static void Refused<T>(string paramName, Action create) where T : ArgumentException
        {
            // Assert.Throws demands exactly T, not a subclass, so ArgumentException and
            // ArgumentOutOfRangeException cases stay distinct; the named parameter is checked too.
            Assert.Equal(paramName, Assert.Throws<T>(create).ParamName);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void ConstructorsMakeEmptyMono16BitBuffers(int arguments)
        {
            // Picks the one-, two- or three-argument constructor; each should give the same mono
            // 16-bit empty buffer.
            using var wave = arguments == 1 ? new FliteWave(8000)
                : arguments == 2 ? new FliteWave(8000, 1) : new FliteWave(8000, 1, 16);
            Assert.Equal(8000, wave.SamplingRate);
            Assert.Equal(1, wave.ChannelsCount);
            Assert.Equal(16, wave.BitsPerSample);
            Assert.Equal(0, wave.SamplesCount);
            Assert.Equal(0.0, wave.Length);
        }

        [Fact]
        public void ConstructorsRefuseBadArguments()
        {
            Refused<ArgumentOutOfRangeException>("samplingRate", () => new FliteWave(0));
            Refused<ArgumentOutOfRangeException>("samplingRate", () => new FliteWave(-1, 1));
            Refused<ArgumentOutOfRangeException>("samplingRate", () => new FliteWave(0, 1, 16));
            Refused<ArgumentOutOfRangeException>("channelsCount", () => new FliteWave(8000, 0));
            Refused<ArgumentOutOfRangeException>("channelsCount", () => new FliteWave(8000, 0, 16));
            Refused<ArgumentOutOfRangeException>("bitsPerSample", () => new FliteWave(8000, 1, 0));
            // Two channels and 8 bits are positive but unsupported, so a plain ArgumentException
            // is expected instead of the out-of-range one for zero or negative values.
            Refused<ArgumentException>("channelsCount", () => new FliteWave(8000, 2));
            Refused<ArgumentException>("channelsCount", () => new FliteWave(8000, 2, 16));
            Refused<ArgumentException>("bitsPerSample", () => new FliteWave(8000, 1, 8));
        }

        [Fact]
        public void ResizeSetsSamplesCountAndLength()
        {
            using var wave = new FliteWave(8000);
            wave.Resize(12000);
            Assert.Equal(12000, wave.SamplesCount);
            // 12000 samples at 8000 Hz is 1.5 s.
            Assert.Equal(1.5, wave.Length);
            Refused<ArgumentOutOfRangeException>("samplesCount", () => wave.Resize(0));
        }

        [Fact]
        public void AmplifyScalesSamples()
        {
            using var wave = Make(8000, 1000, -2000, 0);
            wave.Amplify(1.5);
            // Each sample times 1.5: 1000 to 1500, -2000 to -3000, 0 stays 0.
            Assert.Equal(new short[] { 1500, -3000, 0 }, Samples(wave));
        }

        [Fact]
        public void ResampleChangesRateAndKeepsLength()
        {
            using var wave = new FliteWave(8000);
            wave.Resize(12000);
            wave.Resample(16000);
            Assert.Equal(16000, wave.SamplingRate);
            // Doubling the rate should keep about 1.5 s; the range allows the resampled sample
            // count to be inexact.
            Assert.InRange(wave.Length, 1.4, 1.7);
            Refused<ArgumentOutOfRangeException>("samplingRate", () => wave.Resample(0));
        }

        [Fact]
        public unsafe void AppendJoinsSamples()
        {
            using var wave = Make(8000, 1, 2);
            using var other = Make(8000, 3, 4, 5);
            wave.Append(other);
            Assert.Equal(5, wave.SamplesCount);
            Assert.Equal(new short[] { 1, 2, 3, 4, 5 }, Samples(wave));
            Refused<ArgumentNullException>("fliteWave", () => wave.Append(null));
            using var faster = Make(16000, 1);
            // 16000 Hz against 8000 Hz is a rate mismatch.
            Refused<ArgumentException>("fliteWave", () => wave.Append(faster));
            // The constructors accept only mono, so a channel mismatch is forced by editing the
            // native field directly.
            Native(other)->num_channels = 2;
            Refused<ArgumentException>("fliteWave", () => wave.Append(other));
        }

        [Fact]
        public void CloneCopiesIntoItsOwnBuffer()
        {
            using var wave = Make(8000, 7, 8, 9);
            using var copy = wave.Clone();
            Assert.Equal(8000, copy.SamplingRate);
            Assert.Equal(new short[] { 7, 8, 9 }, Samples(copy));
            // Resizing the copy must leave the original's samples untouched, proving Clone made a
            // separate buffer.
            copy.Resize(10);
            Assert.Equal(new short[] { 7, 8, 9 }, Samples(wave));
        }

        [Fact]
        public void DisposeReleasesBufferOnce()
        {
            // Not under using, because the test disposes explicitly and twice.
            var wave = Make(8000, 1, 2);
            wave.Dispose();
            Assert.Equal(0, wave.SamplingRate);
            Assert.Equal(0, wave.ChannelsCount);
            Assert.Equal(0, wave.SamplesCount);
            // double.Equals treats NaN as equal to itself, so this assertion can pass.
            Assert.Equal(double.NaN, wave.Length);
            // A second Dispose must not throw.
            wave.Dispose();
        }
    }

}
