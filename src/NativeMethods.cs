/*
 * Gives managed code direct access to libflite's wave buffer: a struct whose fields are read and
 * written through pointers, and native functions that create, free, copy, join, resize, resample
 * and rescale such buffers.
 */
using System.Runtime.InteropServices;

namespace FliteNet
{
    // The native wave buffer of libflite (cst_wave in cst_wave.h).
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct cst_wave_struct
    {
        /// <summary>
        /// Sequential layout places fields in declared order, so order and types must match the C
        /// struct or every field read lands on the wrong bytes.
        /// </summary>
        public sbyte* type;
        public int sample_rate;
        public int num_samples;
        public int num_channels;
        /// <summary>
        /// 16-bit samples, read in the tests as num_samples shorts for mono buffers.
        /// </summary>
        public short* samples;
    }

    // The cst_wave functions of Debian's libflite1.
    internal static unsafe class NativeMethods
    {
        /// <summary>
        /// Resolved by this exact file name on the native library search path.
        /// </summary>
        const string Library = "libflite.so.1";

        [DllImport(Library)]
        public static extern cst_wave_struct* new_wave();

        [DllImport(Library)]
        public static extern void delete_wave(cst_wave_struct* val);

        [DllImport(Library)]
        public static extern cst_wave_struct* copy_wave(cst_wave_struct* w);

        [DllImport(Library)]
        public static extern cst_wave_struct* concat_wave(cst_wave_struct* dest, cst_wave_struct* src);

        [DllImport(Library)]
        public static extern void cst_wave_resize(cst_wave_struct* w, int samples, int num_channels);

        [DllImport(Library)]
        public static extern void cst_wave_resample(cst_wave_struct* w, int sample_rate);

        [DllImport(Library)]
        public static extern void cst_wave_rescale(cst_wave_struct* w, int factor);
    }

}
