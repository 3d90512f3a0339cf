/*
 * Treats the first group as X and the second as Y, and derives Pearson correlation and simple
 * linear regression statistics from them. Add rejects a group whose size differs from the first
 * group's. AddRange sends each group through that check, so paired values line up by index. Most
 * statistics are built from SumOfCoDeviatesXY and the groups' SumOfSquaredDeviates. Arithmetic
 * failures inside them are rethrown as BiostatisticsException, carrying the inner exception's
 * source and message.
 */
using System;
using System.Collections.Generic;

namespace ZaltaLix.Biostatistics
{
    public class CorrelationRegressionGroupsCollection : GroupsCollection
    {
        public CorrelationRegressionGroupsCollection() : base() { }
        public CorrelationRegressionGroupsCollection(List<Group> lstGroups)
            : base(lstGroups) { }

        /// <summary>
        /// The first group fixes the required size, and later groups only have to match it.
        /// </summary>
        public override void Add(Group group)
        {
            if (group == null) {
                throw (new BiostatisticsException("group parameter in Add method of " +
                "CorrelationRegressionGroupsCollection is null."));
            }

            if (this.groupsArray != null && this.groupsArray.Length > 0) {
                if (this.groupsArray[0].n() != group.n()) {
                    throw (new BiostatisticsException("Added group does not have an equal " +
                        "number of elements to the other Group objects in the collection."));
                }
            }
            base.Add(group);
        }

        public override void AddRange(List<Group> lstGroups)
        {
            if (lstGroups == null) {
                throw (new BiostatisticsException("lstGroups paramter in AddRange method of " +
                    "CorrelationRegressionGroupsCollection is null."));
            }

            foreach (Group group in lstGroups)
                this.Add(group);
        }

        /// <summary>
        /// Squares r; for r = 0.8 this is 0.64.
        /// </summary>
        public decimal CoefficientOfDetermination()
        {
            return this.CorrelationCoefficient() * this.CorrelationCoefficient();
        }

        /// <summary>
        /// 10 pairs give 8.
        /// </summary>
        public int DegreesOfFreedom()
        {
            return (this.N() - 2);
        }

        public int DF()
        {
            return this.DegreesOfFreedom();
        }

        /// <summary>
        /// The pair count is read from the X group, so at least one group must be present.
        /// </summary>
        public int N()
        {
            return this.groupsArray[0].n();
        }

        /// <summary>
        /// Tests the slope's t statistic against N − 2 degrees of freedom.
        /// </summary>
        public decimal p()
        {
            return Distributions.ProbabilityT(this.t(), this.DegreesOfFreedom());
        }

        public decimal RSquared()
        {
            return this.CoefficientOfDetermination();
        }

        /// <summary>
        /// r = SCxy ÷ √(SSx × SSy). A constant X or Y makes the product zero, and the resulting
        /// DivideByZeroException surfaces as BiostatisticsException.
        /// </summary>
        public decimal CorrelationCoefficient()
        {
            decimal decCorr;
            try {
                decCorr = this.SumOfCoDeviatesXY() / DecMath.Sqrt(
                    this.groupsArray[0].SumOfSquaredDeviates() *
                    this.groupsArray[1].SumOfSquaredDeviates());
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decCorr;
        }

        public decimal R()
        {
            return this.CorrelationCoefficient();
        }

        /// <summary>
        /// Divides the residual sum of squares by N, whereas StandardErrorOfEstimate divides by N −
        /// 2.
        /// </summary>
        public decimal ResidualVarianceOfY()
        {
            decimal decResVarY;
            try {
                decResVarY = this.SumOfSquaredResiduals() / this.N();
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decResVarY;
        }

        /// <summary>
        /// Least-squares slope, SCxy ÷ SSx.
        /// </summary>
        public decimal Slope()
        {
            decimal decSlope;
            try {
                decSlope = this.SumOfCoDeviatesXY() /
                    this.groupsArray[0].SumOfSquaredDeviates();
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decSlope;
        }

        public decimal StandardDeviationOfResiduals()
        {
            return DecMath.Sqrt(this.ResidualVarianceOfY());
        }

        /// <summary>
        /// √(SSresidual ÷ (N − 2)). With 2 pairs the divisor is zero and the call throws.
        /// </summary>
        public decimal StandardErrorOfEstimate()
        {
            decimal decSEE;
            try {
            decSEE = DecMath.Sqrt(this.SumOfSquaredResiduals() / (this.N() - 2));
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decSEE;
        }

        public decimal SE()
        {
            return this.StandardErrorOfEstimate();
        }

        /// <summary>
        /// SEE × √(1/N + x̄²/SSx), where the X mean is computed as Sum ÷ N.
        /// </summary>
        public decimal StandardErrorOfIntercept()
        {
            decimal decStdErrInt;
            try {
                decStdErrInt = this.StandardErrorOfEstimate() *
                DecMath.Sqrt(1.0M / this.N() +
                this.groupsArray[0].Sum() / this.N() * (this.groupsArray[0].Sum() / this.N()) /
                this.groupsArray[0].SumOfSquaredDeviates());
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decStdErrInt;
        }

        /// <summary>
        /// SEE ÷ √SSx.
        /// </summary>
        public decimal StandardErrorOfSlope()
        {
            decimal decStdErrSlope;
            try {
                decStdErrSlope = this.StandardErrorOfEstimate() / DecMath.Sqrt(
                    this.groupsArray[0].SumOfSquaredDeviates());
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decStdErrSlope;
        }

        /// <summary>
        /// Uses the computational form Σxy − ΣxΣy ÷ n. For X = 1, 2, 3 and Y = 2, 4, 6 this gives
        /// 28 − 6 × 12 ÷ 3 = 4.
        /// </summary>
        public decimal SumOfCoDeviatesXY()
        {
            decimal decSumCodevXY;
            try {
                Group grpX = this.groupsArray[0];
                Group grpY = this.groupsArray[1];
                decimal decTot = 0.0M;

                // Indexes Y with X's positions, relying on Add having kept both groups the same
                // length.
                for (int i = 0; i < grpX.n(); i++) decTot += grpX[i] * grpY[i];

                decSumCodevXY = decTot - (grpX.Sum() * grpY.Sum()) / grpX.n();
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decSumCodevXY;
        }

        public decimal SCxy()
        {
            return this.SumOfCoDeviatesXY();
        }

        /// <summary>
        /// SS residual = SSy(1 - r²).
        /// </summary>
        public decimal SumOfSquaredResiduals()
        {
            return this.groupsArray[1].SumOfSquaredDeviates() *
                (1.0M - this.CoefficientOfDetermination());
        }

        public decimal SSResidual()
        {
            return this.SumOfSquaredResiduals();
        }

        public decimal t()
        {
            // A perfect fit gives r² = 1, so the residuals, SEE and the slope's standard error are
            // all zero. In that case decimal.MaxValue is returned instead of dividing by zero.
            if (this.StandardErrorOfSlope() == 0) {
                return decimal.MaxValue;
            }
            return this.Slope() / this.StandardErrorOfSlope();
        }

        /// <summary>
        /// The fitted line passes through (x̄, ȳ), so intercept = ȳ − slope × x̄.
        /// </summary>
        public decimal YIntercept()
        {
            return (this.groupsArray[1].Mean() - (this.Slope() * this.groupsArray[0].Mean()));
        }
    }
}
