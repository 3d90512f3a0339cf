namespace ZaltaLix.Biostatistics
{
    /// <summary>
    /// A <see cref="ChiAlpha">ChiAlpha</see> struct instance holds a
    /// <see cref="Chi">chi</see> value and an <see cref="Alpha">alpha</see> value.
    /// </summary>
    struct ChiAlpha
    {
        /// <summary>
        /// Holds one chi-squared value with its matching alpha.
        /// </summary>
        public decimal Chi;
        public decimal Alpha;


        public ChiAlpha(decimal decChi, decimal decAlpha)
        {
            Chi = decChi;
            Alpha = decAlpha;
        }
    }
}
