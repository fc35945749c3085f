/*
 * Walks one FliteWave through creation, resizing, amplifying, cloning, resampling, appending and
 * disposal, printing its properties after each step, and prints the message of a refused
 * two-channel construction.
 */
using System;
using FliteNet;

namespace Example
{
    static class Program
    {
        static void Print(string step, FliteWave wave)
        {
            // Pads the step name to 26 characters so the property columns line up.
            Console.WriteLine("{0,-26} rate {1} Hz, channels {2}, bits {3}, samples {4}, length {5} s",
                step, wave.SamplingRate, wave.ChannelsCount, wave.BitsPerSample, wave.SamplesCount, wave.Length);
        }

        static void Main()
        {
            var wave = new FliteWave(8000, 1, 16);
            Print("new FliteWave(8000, 1, 16)", wave);
            // 12000 samples at 8000 Hz gives a length of 1.5 s.
            wave.Resize(12000);
            Print("Resize(12000)", wave);
            wave.Amplify(1.5);
            Print("Amplify(1.5)", wave);
            var copy = wave.Clone();
            Print("Clone()", copy);
            copy.Resample(16000);
            Print("copy.Resample(16000)", copy);
            // Brought back to 8000 Hz because the tests expect Append to refuse a buffer at
            // another rate.
            copy.Resample(8000);
            wave.Append(copy);
            Print("Append(copy at 8000)", wave);
            try
            {
                new FliteWave(8000, 2);
            }
            catch (ArgumentException e)
            {
                Console.WriteLine("new FliteWave(8000, 2): {0}", e.Message);
            }
            copy.Dispose();
            wave.Dispose();
            Print("Dispose()", wave);
        }
    }

}
