/*
 * Frees the native wave on an explicit Dispose call through ReleaseWave; Dispose(false) releases
 * nothing.
 */
using System;

namespace FliteNet
{
    public partial class FliteWave
    {

        unsafe cst_wave_struct* wave;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                this.ReleaseWave();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

    }

}
