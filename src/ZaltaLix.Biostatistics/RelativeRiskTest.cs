/*
 * Computes the relative risk of a 2 by 2 table, comparing the proportion A / (A + B) in the first
 * row with C / (C + D) in the second. The four counts live in a private struct that checks each
 * one, and they are read through the accessor methods. Every statistic is recomputed from them on
 * each call, so a Set call affects the next result at once. The standard error of ln RR gives 95%
 * confidence limits, and the chi-squared test goes to a fresh ChiSquaredArray whose p value uses 1
 * degree of freedom. Failures from division, logs or square roots are rethrown as
 * BiostatisticsException.
 */
using System;

namespace ZaltaLix.Biostatistics
{
    /// <summary>
    /// Relative risk from a 2 by 2 table. All four cells must be non-negative, which is checked on
    /// construction and on every set.
    /// </summary>
    public class RelativeRiskTest
    {
        /// <summary>
        /// Mutable struct held in a field. The Set methods assign through this.data directly, so
        /// changes apply to the stored copy.
        /// </summary>
        private struct Fields
        {
            /// <summary>
            /// Row 0 of the table holds A and B, and row 1 holds C and D, matching the cell
            /// placement in ChiSquared.
            /// </summary>
            private int iA;
            private int iB;
            private int iC;
            private int iD;

            /// <summary>
            /// Each count is checked before any is stored, so a negative argument throws before the
            /// struct is built.
            /// </summary>
            public Fields(int A, int B, int C, int D)
            {
                if (A < 0)
                    throw (new BiostatisticsException("A value in Fields constructor of " +
                        "RelativeRisk Text less than 0."));

                if (B < 0)
                    throw (new BiostatisticsException("B value in Fields constructor of " +
                        "RelativeRisk Text less than 0."));

                if (C < 0)
                    throw (new BiostatisticsException("C value in Fields constructor of " +
                        "RelativeRisk Text less than 0."));

                if (D < 0)
                    throw (new BiostatisticsException("D value in Fields constructor of " +
                        "RelativeRisk Text less than 0."));

                this.iA = A;
                this.iB = B;
                this.iC = C;
                this.iD = D;
            }

            /// <summary>
            /// Copies the four counts without checking them again.
            /// </summary>
            public Fields(Fields fields)
            {
                this.iA = fields.iA;
                this.iB = fields.iB;
                this.iC = fields.iC;
                this.iD = fields.iD;
            }

            public int A
            {
                get { return this.iA; }
                // The check runs before assignment, so a rejected value leaves the old count in
                // place.
                set {
                    if (value < 0) {
                        throw (new BiostatisticsException("A value in " +
                            "Fields constructor of RelativeRiskText less than 0."));
                    }
                    this.iA = value;
                }
            }

            public int B
            {
                get { return this.iB; }
                set {
                    if (value < 0) {
                        throw (new BiostatisticsException("B value in " +
                            "Fields constructor of RelativeRiskText less than 0."));
                    }
                    this.iB = value;
                }
            }

            public int C
            {
                get { return this.iC; }
                set {
                    if (value < 0) {
                        throw (new BiostatisticsException("C value in " +
                            "Fields constructor of RelativeRiskText less than 0."));
                    }
                    this.iC = value;
                }
            }

            public int D
            {
                get { return this.iD; }
                set {
                    if (value < 0) {
                        throw (new BiostatisticsException("D value in " +
                            "Fields constructor of RelativeRiskText less than 0."));
                    }
                    this.iD = value;
                }
            } //---Property(D)
        } //---RelativeRiskTest.Fields struct

        /// <summary>
        /// Holds the only copy of the counts. The accessors below read and write it through the
        /// checking properties.
        /// </summary>
        private Fields data;

        public RelativeRiskTest()
        {
            // The parameterless struct constructor skips validation and leaves all counts at 0.
            this.data = new Fields();
        }

        /// <summary>
        /// A negative count throws from the Fields constructor, so no object is created.
        /// </summary>
        public RelativeRiskTest(int A, int B, int C, int D)
        {
            this.data = new Fields(A, B, C, D);
        }

        public int A()
        {
            return this.data.A;
        }

        /// <summary>
        /// Goes through the property setter, which throws on a negative value before changing the
        /// count.
        /// </summary>
        public void SetA(int value)
        {
            this.data.A = value;
        }

        public int B()
        {
            return this.data.B;
        }

        public void SetB(int value)
        {
            this.data.B = value;
    }

        public int C()
        {
            return this.data.C;
        }

        public void SetC(int value)
        {
            this.data.C = value;
        }

        public int D()
        {
            return this.data.D;
        }

        public void SetD(int value)
        {
            this.data.D = value;
        }

        /// <summary>
        /// Builds a fresh 2 by 2 ChiSquaredArray, so Yates' correction always applies here.
        /// </summary>
        public decimal ChiSquared()
        {
            // Each Add recomputes the table's totals, so only the state after the fourth Add
            // matters. Example: A = 10, B = 90, C = 5, D = 95 give expected counts 7.5 and 92.5 in
            // each row. Every corrected difference is 2, so chi-squared is 8 / 7.5 + 8 / 92.5,
            // about 1.153.
            ChiSquaredArray cs = new ChiSquaredArray(2, 2);
            // The column index comes first, so A and B share row 0 and A and C share column 0.
            cs.Add(0, 0, this.A());
            cs.Add(1, 0, this.B());
            cs.Add(0, 1, this.C());
            cs.Add(1, 1, this.D());

            decimal result = cs.ChiSquared();
            return result;
        }

        public decimal ConfidenceLevelUpperLimit()
        {
            decimal decConfUpLim;
            try {
                // 1.959964... is the two-sided 95% normal quantile. The limit is exp(ln RR +
                // z·SE).
                decimal decTemp = 1.959964394569397m *
                   this.StandardErrorOfLogOfRelativeRisk();
                // With A = 10, B = 90, C = 5, D = 95: ln 2 plus 1.96 times the SE of 0.529 gives
                // about 1.730, so the upper limit is about 5.64.
                decimal decLogRelRisk = DecMath.Log(this.RelativeRisk()) + decTemp;
                decConfUpLim = DecMath.Exp(decLogRelRisk);
        }
            catch (Exception exc) {
                // The SE and RelativeRisk methods already wrap their own failures, so an error
                // from them is wrapped a second time here and its first cause sits two
                // InnerException levels down.
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
    }
            return decConfUpLim;
    }

        public decimal ConfidenceLevelLowerLimit()
        {
            decimal decConfLowLim;
            try {
                decimal decTemp = 1.959964394569397m *
                    this.StandardErrorOfLogOfRelativeRisk();
                // Same example: 0.693 minus 1.037 gives about -0.344, so the lower limit is about
                // 0.709.
                decimal decLogRelRisk = (DecMath.Log(this.RelativeRisk()) - decTemp);
                decConfLowLim = DecMath.Exp(decLogRelRisk);
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decConfLowLim;
        }

        public decimal LogRelativeRisk()
        {
            decimal decLogRelRisk;
            try {
                // A = 0 gives RR 0, whose logarithm is negative infinity. Converting that back to
                // decimal throws, and the error is wrapped here.
                decLogRelRisk = DecMath.Log(this.RelativeRisk());
        }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
    }
            return decLogRelRisk;
        }

        public decimal p()
        {
            // One degree of freedom is (2 - 1)(2 - 1) for this fixed 2 by 2 table.
            return Convert.ToDecimal(Distributions.ProbabilityChiSq(
                (double)this.ChiSquared(), 1));
        }

        public decimal RelativeRisk()
        {
            decimal decRelRisk;
            try {
                // RR = [A / (A + B)] / [C / (C + D)]. Example: A = 10, B = 90, C = 5, D = 95 gives
                // 0.1 / 0.05 = 2. Zero denominators are wrapped as BiostatisticsException.
                decRelRisk = (Convert.ToDecimal(this.A()) / Convert.ToDecimal(this.A() + this.B())) /
            (Convert.ToDecimal(this.C()) / Convert.ToDecimal(this.C() + this.D()));
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
        return decRelRisk;
        }

        /// <summary>
        /// SE(ln RR) = sqrt((1 - p1) / A + (1 - p2) / C), where p1 = A / (A + B) and p2 = C / (C +
        /// D). A = 0 or C = 0 throws through the wrap.
        /// </summary>
        public decimal StandardErrorOfLogOfRelativeRisk()
        {
            // The 0 is never returned, because every path either sets the result or throws.
            decimal decResult = 0.0M;
            try {
                // Both operands are cast to decimal so the proportion is not cut short by integer
                // division. Example: 10 / 100 gives 0.1 rather than 0.
                decimal decP1 = (decimal)this.A() / (decimal)(this.A() + this.B());
                decimal decOneMinusP1 = 1.0M - decP1;
                decimal decOneMinusP1OverA = decOneMinusP1 / (decimal)this.A();
                decimal decP2 = (decimal)this.C() / (decimal)(this.C() + this.D());
                decimal decOneMinusP2 = 1.0M - decP2;
                decimal decOneMinusP2OverC = decOneMinusP2 / (decimal)this.C();
                // Example: A = 10, B = 90, C = 5, D = 95 give 0.9 / 10 + 0.95 / 5 = 0.28, whose
                // root is about 0.529.
                decimal decSumOfEq = decOneMinusP1OverA + decOneMinusP2OverC;

                decResult = DecMath.Sqrt(decSumOfEq);
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decResult;
    }
    }
}
