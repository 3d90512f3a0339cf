namespace ZaltaLix.Biostatistics
{
    /// <summary>
    /// The <see cref="ZTest">ZTest</see> assists in independent proportions difference
    /// of means calculations.
    /// </summary>
    public class ZTest
    {
        #region fields
        private ZTest.Fields data;
        #endregion

        #region constructors
        /// <summary>
        /// Constructs an empty ZTest instance.
        /// </summary>
        public ZTest()
        {
            // The default instance uses the smallest sample sizes and proportions that the Fields
            // constructor accepts.
            data = new ZTest.Fields(2, 2, 0.0000000000000000000000000001m, 0.0000000000000000000000000001m);
        }


        /// <summary>
        /// Constructs a ZTest instance.
        /// </summary>
        public ZTest(int iSampleSize1, int iSampleSize2, decimal decProportion1, 
            decimal decProportion2)
        {
            // These setters write through to the default struct, whose validating constructor is
            // never run on this path.
            SetN1(iSampleSize1);
            SetN2(iSampleSize2);
            SetP1(decProportion1);
            SetP2(decProportion2);
        }
        #endregion

        #region methods

        public int N1()
        {
            return data.iN1;
        }

        public void SetN1(int value)
        {
            if (value < 2) throw new BiostatisticsException("N1 value in ZTest less than 2.");

            data.iN1 = value;
        }

        public int N2()
        {
            return data.iN2;
        }

        public void SetN2(int value)
        {
            if (value < 2) throw new BiostatisticsException("N2 value in ZTest less than 2.");

            data.iN2 = value;
        }

        public decimal P1()
        {
            return data.decP1;
        }

        public void SetP1(decimal value)
        {
            // Rejects zero too, not only negative values; no upper bound of 1 is checked.
            if (value <= 0.0m) throw new BiostatisticsException("P1 value in ZTest less than 0.");

            data.decP1 = value;
        }

        public decimal P2()
        {
            return data.decP2;
        }

        public void SetP2(decimal value)
        {
            if (value <= 0.0m) throw new BiostatisticsException("P2 value in ZTest less than 0.");

            data.decP2 = value;
        }


        /// <summary>
        /// Returns a ZTest instance's confidence level lower limit.
        /// </summary>
        public decimal ConfidenceLevelLowerLimit()
        {
            // The z or t value of 95% confidence level is 1.96; the limits take each proportion's
            // own standard error, sqrt(p1(1-p1)/n1 + p2(1-p2)/n2), not the pooled one of the test.
            return this.Difference() - 1.959964394569397m * DecMath.Sqrt(P1() * (1.0m - P1()) / N1() + P2() * (1.0m - P2()) / N2());
        }


        /// <summary>
        /// Returns a ZTest instance's confidence level upper limit.
        /// </summary>
        public decimal ConfidenceLevelUpperLimit()
        {
            // The z or t value of 95% confidence level is 1.96, with the lower limit's standard error.
            return this.Difference() + 1.959964394569397m * DecMath.Sqrt(P1() * (1.0m - P1()) / N1() + P2() * (1.0m - P2()) / N2());
        }


        /// <summary>
        /// Returns a ZTest instance's difference.
        /// </summary>
        public decimal Difference()
        {
            return this.P1() - this.P2();
        }


        /// <summary>
        /// Returns a ZTest instance's "p" probability' value.
        /// </summary>
        public decimal p()
        {
        	return Distributions.ProbabilityZ(this.Z());
        }

        
        /// <summary>
        /// Returns a ZTest instance's pooled proportion.
        /// </summary>
        public decimal PooledProportion()
        {
            decimal p;

            try
            {
                // Weights each proportion by its sample size; for example, n 10 and 30 with p 0.5
                // and 0.3 give (5 + 9)/40 = 0.35.
                p = ((this.N1() * P1()) + (this.N2() * P2())) / (this.N1() + this.N2());
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return p;
        }


        /// <summary>
        /// Returns a ZTest instance's standard error of difference.
        /// </summary>
        public decimal StandardErrorOfDifference()
        {
            decimal ret;

            try
            {
            	// PooledProportion is computed twice; for a pooled value p it gives
            	// sqrt(p(1-p)(1/n1 + 1/n2)).
            	ret = DecMath.Sqrt(this.PooledProportion() * (1.0m - this.PooledProportion()) * (1.0m / this.N1() + 1.0m / this.N2()));
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return ret;
        }


        /// <summary>
        /// Returns a ZTest instance's "z" value.
        /// </summary>
        public decimal Z()
        {
            decimal z;

            try
            {
                // A zero standard error, which happens when the pooled proportion is exactly 1,
                // gives the largest decimal instead of dividing by zero.
                if (this.StandardErrorOfDifference() == 0.0m) z = decimal.MaxValue;
                else z = (DecMath.Abs(this.Difference()) - 0.5m * (1.0m / this.N1() + 1.0m / this.N2())) / this.StandardErrorOfDifference();
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return z;
        }
        #endregion

        #region Fields struct
        private struct Fields
        {
            public int iN1;
            public int iN2;
            public decimal decP1;
            public decimal decP2;

            public Fields(int N1, int N2, decimal P1, decimal P2)
            {
                // These checks run only when the Fields constructor is used, not when the setters
                // write to the fields.
                if (N1 < 2) throw new BiostatisticsException("N1 value in Fields constructor of ZTest < 2.");
                if (N2 < 2) throw new BiostatisticsException("N2 value in Fields constructor of ZTest < 2.");
                // 1e-28 is the smallest positive decimal, so any proportion of zero or below is
                // rejected.
                if (P1 < 0.0000000000000000000000000001m) throw new BiostatisticsException("P1 value in Fields constructor of ZTest < minimum positive value of a Decimal.");
                if (P2 < 0.0000000000000000000000000001m) throw new BiostatisticsException("P2 value in Fields constructor of ZTest < minimum positive value of a Decimal.");

                iN1 = N1;
                iN2 = N2;
                decP1 = P1;
                decP2 = P2;
            }

            public Fields(ZTest.Fields fields)
            {
                iN1 = fields.iN1;
                iN2 = fields.iN2;
                decP1 = fields.decP1;
                decP2 = fields.decP2;
            }
        }
        #endregion
    }
}
