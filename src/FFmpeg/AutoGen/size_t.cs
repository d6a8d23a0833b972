using System;

namespace FFmpeg.AutoGen
{
    /// <summary>
    /// Defines type size_t in a CLR-compatible way.
    /// </summary>
    public struct size_t
    {
        /// <summary>
        /// Always 32 bits wide, whatever the platform's native size_t is.
        /// </summary>
        public UInt32 value;
    }
}
