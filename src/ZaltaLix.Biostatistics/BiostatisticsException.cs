using System;

namespace ZaltaLix.Biostatistics
{
    /// <summary>
    /// An <see cref="BiostatisticsException">BiostatisticsException</see> instance is constructed when any
    /// class of this library is unable to process a public method or property.
    /// </summary>
    class BiostatisticsException : Exception
    {
        /// <summary>
        /// Passes a null inner exception when only a message is given.
        /// </summary>
        public BiostatisticsException(String message) : this(message, null) {}

        public BiostatisticsException(String message, Exception inner) : base(message, inner) {}
    }
}
