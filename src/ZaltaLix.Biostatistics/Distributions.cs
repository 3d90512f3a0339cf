using System;
using MathNet.Numerics;

namespace ZaltaLix.Biostatistics
{
    /// <summary>
    /// Static p-values of the distributions the tests use. The special functions come from
    /// MathNet.Numerics and work in double, so results carry only double precision. The private
    /// constructor stops instances from being created.
    /// </summary>
    public sealed class Distributions
    {
        private Distributions() { }

        /// <summary>
        /// Two-tailed p of Student's t with df degrees of freedom. Example: t = 2.228, df = 10
        /// gives 0.05.
        /// </summary>
        public static decimal ProbabilityT(decimal t, int df)
        {
            double x = (double)t;
            return (decimal)SpecialFunctions.BetaRegularized(df / 2.0, 0.5, df / (df + x * x));
        }

        /// <summary>
        /// Upper tail of F with dfBetween and dfWithin degrees of freedom.
        /// </summary>
        public static decimal ProbabilityF(decimal f, int dfBetween, int dfWithin)
        {
            double x = (double)f;
            return (decimal)SpecialFunctions.BetaRegularized(dfWithin / 2.0, dfBetween / 2.0,
                dfWithin / (dfWithin + dfBetween * x));
        }

        /// <summary>
        /// Upper tail of chi-squared with df degrees of freedom. Example: 3.841, df = 1 gives 0.05.
        /// </summary>
        public static double ProbabilityChiSq(double chiSquared, int df)
        {
            return SpecialFunctions.GammaUpperRegularized(df / 2.0, chiSquared / 2.0);
        }

        /// <summary>
        /// Two-tailed p of the standard normal. Example: z = 1.96 gives 0.05.
        /// </summary>
        public static decimal ProbabilityZ(decimal z)
        {
            return (decimal)SpecialFunctions.Erfc(Math.Abs((double)z) / Math.Sqrt(2.0));
        }

        /// <summary>
        /// Two-tailed p of Spearman's rs over n pairs, through t = rs * sqrt((n - 2) / (1 - rs²))
        /// with n - 2 degrees of freedom. A perfect rank order (|rs| = 1) gives 0.
        /// </summary>
        public static decimal ProbabilityRho(decimal rs, short n)
        {
            if (DecMath.Abs(rs) == 1)
                return 0;
            double r = (double)rs;
            return ProbabilityT((decimal)(r * Math.Sqrt((n - 2) / (1 - r * r))), n - 2);
        }
    }
}
