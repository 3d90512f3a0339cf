/*
 * Holds a 2×2 table of counts a, b, c and d, and derives from it the odds ratio ad/bc, its log and
 * standard error, a 95% confidence interval, and a continuity-corrected chi-squared with its p
 * value. The four counts live in a private struct, and each setter rejects a count below 1, so a
 * table filled by the four-argument constructor has no zero cell. The parameterless constructor
 * leaves every count at 0, so the counts must be set before any result is asked for. Each
 * calculation wraps any exception in BiostatisticsException, and a calculation built on another
 * may wrap it twice.
 */
using System;

namespace ZaltaLix.Biostatistics
{
    /// <summary>
    /// The <see cref="OddsRatioTest">OddsRatioTest</see> assists in Mantel-Haenszel chi-squared and
    /// odds ratio calculations.
    /// </summary>
    public class OddsRatioTest
    {
        #region fields
        /// <summary>
        /// This is the struct's default value, so every count stays 0 until its setter runs.
        /// </summary>
        private OddsRatioTest.Fields data;
        #endregion

        #region constructors
        /// <summary>
        /// Constructs an empty <see cref="OddsRatioTest">OddsRatioTest</see> instance.
        /// </summary>
        public OddsRatioTest()
        {
        }


        /// <summary>
        /// Constructs an <see cref="OddsRatioTest">OddsRatioTest</see> instance.
        /// </summary>
        public OddsRatioTest(int a, int b, int c, int d)
        {
            // Each setter throws on a count below 1, so one bad argument aborts construction.
            SetA(a);
            SetB(b);
            SetC(c);
            SetD(d);
        }
        #endregion

        #region methods
        public int A()
        {
            return data.iA;
        }

        public void SetA(int value)
        {
            if (value < 1) throw new BiostatisticsException("A value in OddsRatioText less than 1.");

            data.iA = value;
        }

        public int B()
        {
            return data.iB;
        }

        public void SetB(int value)
        {
            if (value < 1) throw new BiostatisticsException("B value in OddsRatioText less than 1.");

            data.iB = value;
        }
        
        public int C()
        {
            return data.iC;
        }

        public void SetC(int value)
        {
            if (value < 1) throw new BiostatisticsException("C value in OddsRatioText less than 1.");

            data.iC = value;
        }

        public int D()
        {
            return data.iD;
        }

        public void SetD(int value)
        {
            if (value < 1) throw new BiostatisticsException("D value in OddsRatioText less than 1.");

            data.iD = value;
        }


        /// <summary>
        /// Returns an <see cref="OddsRatioTest">OddsRatioTest</see> instance's chi-squared value.
        /// </summary>
        public decimal ChiSquared()
        {
            // These are the column totals C1 = a + c and C2 = b + d, the row totals R1 = a + b and
            // R2 = c + d, and the grand total T.
            int iC1 = this.A() + this.C();
            int iC2 = this.B() + this.D();
            int iT = iC1 + iC2;

            int iR1 = this.A() + this.B();
            int iR2 = this.C() + this.D();

            decimal chiSquareOfOddsRatioTest;

            try
            {
                // Each expected cell count is its column total divided by T, times its row total.
                // For a = 10, b = 20, c = 30 and d = 40, C1 = 40, C2 = 60, T = 100, R1 = 30 and R2
                // = 70, giving 12, 18, 28 and 42.
                decimal decC1 = Convert.ToDecimal(iC1) / Convert.ToDecimal(iT) * Convert.ToDecimal(iR1);
                decimal decC2 = Convert.ToDecimal(iC2) / Convert.ToDecimal(iT) * Convert.ToDecimal(iR1);
                decimal decC3 = Convert.ToDecimal(iC1) / Convert.ToDecimal(iT) * Convert.ToDecimal(iR2);
                decimal decC4 = Convert.ToDecimal(iC2) / Convert.ToDecimal(iT) * Convert.ToDecimal(iR2);
                // With every count at least 1, the expected counts are positive; with unset
                // counts, T is 0 and the division above throws first.
                if (decC1 == 0.0m || decC2 == 0.0m || decC3 == 0.0m || decC4 == 0.0m)
                    throw new BiostatisticsException("Divide by zero in ChiSquared of OddsRatioTest.");

                // Each cell adds (|observed - expected| - 0.5)² / expected. In the example every
                // difference is 2, so each term is 2.25 / expected: 0.1875 + 0.125 + 0.0804 +
                // 0.0536 ≈ 0.446.
                chiSquareOfOddsRatioTest =
                    (DecMath.Abs(Convert.ToDecimal(this.A()) - decC1) - 0.5m) * 
                    (DecMath.Abs(Convert.ToDecimal(this.A()) - decC1) - 0.5m) / 
                    decC1 + 
                    (DecMath.Abs(Convert.ToDecimal(this.B()) - decC2) - 0.5m) * 
                    (DecMath.Abs(Convert.ToDecimal(this.B()) - decC2) - 0.5m) / 
                    decC2 + 
                    (DecMath.Abs(Convert.ToDecimal(this.C()) - decC3) - 0.5m) * 
                    (DecMath.Abs(Convert.ToDecimal(this.C()) - decC3) - 0.5m) / 
                    decC3 + 
                    (DecMath.Abs(Convert.ToDecimal(this.D()) - decC4) - 0.5m) * 
                    (DecMath.Abs(Convert.ToDecimal(this.D()) - decC4) - 0.5m) / 
                        decC4;

            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return chiSquareOfOddsRatioTest;
        }


        /// <summary>
        /// Returns an <see cref="OddsRatioTest">OddsRatioTest</see> instance's upper limit of
        /// the confidence interval of the odds ratio.
        /// </summary>
        public decimal ConfidenceIntervalUpperLimit()
        {
            decimal confidenceIntervalUpperLimit;

            try
            {
                // 1.959964394569397 is the standard normal z for a two-sided 95% interval. The
                // limit is built on the log scale and mapped back by DecMath.Exp, so the interval
                // is not symmetric about the odds ratio.
                confidenceIntervalUpperLimit = DecMath.Exp(LogOddsRatio() + 1.959964394569397m * this.StandardErrorOfLogOddsRatio());
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return confidenceIntervalUpperLimit;
        }


        /// <summary>
        /// Returns an <see cref="OddsRatioTest">OddsRatioTest</see> instance's lower limit of
        /// the confidence interval of the odds ratio.
        /// </summary>
        public decimal ConfidenceIntervalLowerLimit()
        {
            decimal confidenceIntervalLowerLimit;

            try
            {
                // This mirrors the upper limit, subtracting the same z times standard error before
                // DecMath.Exp.
                confidenceIntervalLowerLimit = DecMath.Exp(LogOddsRatio() - 1.959964394569397m * this.StandardErrorOfLogOddsRatio());
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return confidenceIntervalLowerLimit;
        }


        /// <summary>
        /// Returns an <see cref="OddsRatioTest">OddsRatioTest</see> instance's log of the odds ratio.
        /// </summary>
        public decimal LogOddsRatio()
        {
            decimal logOfOddsRatio;

            try
            {
                logOfOddsRatio = DecMath.Log(OddsRatio());
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return logOfOddsRatio;
        }


        /// <summary>
        /// Returns an <see cref="OddsRatioTest">OddsRatioTest</see> instance's odds ratio.
        /// </summary>
        public decimal OddsRatio()
        {
            decimal oddsRatio;

            try
            {
                // checked makes an int overflow of a × d or c × b throw instead of wrapping. For
                // the example, 10 × 40 / (30 × 20) = 400 / 600 ≈ 0.667. With unset counts the
                // divisor is 0 and the division throws.
                oddsRatio = Convert.ToDecimal (checked (this.A() * this.D())) / Convert.ToDecimal (checked (this.C() * this.B()));
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return oddsRatio;
        }


        /// <summary>
        /// Returns an <see cref="OddsRatioTest">OddsRatioTest</see> instance's "p" probability' value.
        /// </summary>
        public decimal P()
        {
            decimal p;

            try
            {
                // The chi-squared value is passed as a double with one degree of freedom, and the
                // probability is converted back to decimal.
                p = Convert.ToDecimal (Distributions.ProbabilityChiSq(Convert.ToDouble(this.ChiSquared()), 1));
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return p;
        }


        /// <summary>
        /// Returns an <see cref="OddsRatioTest">odds ratio</see> instance's standard error.
        /// </summary>
        public decimal StandardErrorOfLogOddsRatio()
        {
            decimal sEorLogOR;

            try
            {
                // This is the square root of the sum of the reciprocal counts. For the example,
                // 0.1 + 0.05 + 0.0333 + 0.025 ≈ 0.2083, so the result is about 0.456. A zero count
                // makes 1.0m / 0 throw.
                sEorLogOR = DecMath.Sqrt
                    (1.0m / Convert.ToDecimal(A()) + 
                     1.0m / Convert.ToDecimal(B()) + 
                     1.0m / Convert.ToDecimal(C()) +
                     1.0m / Convert.ToDecimal (D()));
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return sEorLogOR;
        }
        #endregion

        #region Fields struct
        /// <summary>
        /// This value-type holder keeps the four cells, used by ChiSquared as a (row 1, column 1),
        /// b (row 1, column 2), c (row 2, column 1) and d (row 2, column 2).
        /// </summary>
        private struct Fields
        {
            public int iA;
            public int iB;
            public int iC;
            public int iD;
        }
        #endregion
    }
}
