/*
 * Builds a contingency table of observed counts and runs a chi-squared test on it. Cells live in
 * an array one larger than the table in each dimension. The extra column holds row totals and the
 * extra row holds column totals. The corner holds the grand total and, in its decDifferenceSquared
 * field, the chi-squared statistic. Every Add overload ends in the three-argument Add, which
 * rebuilds all totals, expected counts and the statistic through FillArray, so ChiSquared and p
 * read values that are current after the last Add.
 */
using System;
using System.Windows.Forms;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics
{
    public class ChiSquaredArray
    {
        /// <summary>
        /// Indexed [column, row]. Cells not yet added keep default Outcome values, so they count as
        /// zero observations.
        /// </summary>
        protected Outcome[,] outcomesArray;
        private int iColumns;
        private int iRows;

        protected ChiSquaredArray() { }

        /// <summary>
        /// For a 2 by 3 table the array is 3 by 4: index 2 is the totals column and index 3 is the
        /// totals row.
        /// </summary>
        public ChiSquaredArray(int columns, int rows)
        {
            this.outcomesArray = new Outcome[columns + 1, rows + 1];

            this.iColumns = columns;
            this.iRows = rows;
        }

// All of the Add methods will call the private non-Add method FillArray.
        public void Add(int column, int row, int observed)
        {
            if (column < 0)
                throw (new BiostatisticsException("column value in Add method of " +
                    "ChiSquaredArray less than 0."));

            // Column iColumns and row iRows hold the margins, so they take no observation.
            if (column >= this.iColumns)
                throw (new BiostatisticsException("column value in Add method of " +
                    "ChiSquaredArray not less than iColumns."));

            if (row < 0)
                throw (new BiostatisticsException("row value in Add method of " +
                    "ChiSquaredArray less than 0."));

            if (row >= this.iRows)
                throw (new BiostatisticsException("row value in Add method of " +
                    "ChiSquaredArray not less than iRows."));

            // Replaces the whole cell, so any earlier expected or squared-difference value in it
            // is discarded before FillArray recomputes them.
            this.outcomesArray[column, row] = new Outcome(observed, 0);

            this.FillArray();
        }

        /// <summary>
        /// Delegates to the three-argument Add for the index checks and the recomputation.
        /// </summary>
        public void Add(int column, int row, int observed, decimal expected)
        {
            this.outcomesArray[column, row].decExpected = expected;
            this.Add(column, row, observed);
        }

        public void Add(int column, int row, Outcome outcome)
        {
            this.Add(column, row, outcome.iObserved, outcome.decExpected);
        }

        /// <summary>
        /// Loop bounds come from the parameters, which shadow the field names. Each cell goes
        /// through Add, so an out-of-range pair throws, a non-numeric box throws from
        /// Convert.ToInt32, and FillArray runs once per cell.
        /// </summary>
        public void Add(int iCols, int iRows, TextBox[,] pitb)
        {
            for (int i = 0; i < iCols; i++) {
                for (int j = 0; j < iRows; j++) {
                    this.Add(i, j, Convert.ToInt32(pitb[i, j].Text));
                }
            }
        }

        public decimal ChiSquared()
        {
            return this.outcomesArray[this.iColumns, this.iRows].decDifferenceSquared;
        }

        /// <summary>
        /// A 2 by 2 table gives 1; a 3 by 4 table gives 6.
        /// </summary>
        public int DegreesOfFreedom()
        {
            return (this.iColumns - 1) * (this.iRows - 1);
        }

        /// <summary>
        /// Passes the statistic as a double, with the degrees of freedom, to
        /// Distributions.ProbabilityChiSq, then converts the result back to decimal.
        /// </summary>
        public virtual decimal p()
        {
            return Convert.ToDecimal(Distributions.ProbabilityChiSq(
                    Convert.ToDouble(this.ChiSquared()), this.DegreesOfFreedom()));
        }
        /// <summary>
        /// Order matters: margins come first, then the grand total from the column totals, then
        /// expected counts, which need both margins and the grand total.
        /// </summary>
        private void FillArray()
        {
            // Marginal totals for each column.
            for (int j = 0; j < this.iColumns; j++) {
                int columnTotal = 0;

                for (int i = 0; i < this.iRows; i++) {
                    columnTotal += this.outcomesArray[j, i].iObserved;
                }
                this.outcomesArray[j, this.iRows].iObserved = columnTotal;
            }

            // Marginal totals for each row.
            for (int k = 0; k < this.iRows; k++) {
                int rowTotal = 0;

                for (int i = 0; i < this.iColumns; i++) {
                    rowTotal += this.outcomesArray[i, k].iObserved;
                }
                this.outcomesArray[this.iColumns, k].iObserved = rowTotal;
            }

            // The grand total.
            int grandTotal = 0;
            for (int i = 0; i < this.iColumns; i++) {
                grandTotal += this.outcomesArray[i, this.iRows].iObserved;
            }
            this.outcomesArray[this.iColumns, this.iRows].iObserved = grandTotal;

            // Yates' correction only for 2 * 2 table.
            decimal yates = 0.0M;
            // Yates' term reduces each |E − O| by 0.5 before squaring.
            if (this.iColumns == 2 && this.iRows == 2)
                yates = 0.5M;

            for (int j = 0; j < this.iColumns; j++) {
                for (int k = 0; k < this.iRows; k++) {
                    // With a zero grand total the expected value is left as it was, which avoids
                    // dividing by zero.
                    if (this.outcomesArray[this.iColumns, this.iRows].iObserved != 0) {
                        // Expected = row total × column total ÷ grand total. With 10 and 20 in
                        // column 0 and 30 and 40 in column 1, cell [0,0] gets 40 × 30 ÷ 100 = 12.
                        // With Yates, (|12 − 10| − 0.5)² = 2.25, which contributes 2.25 ÷ 12 =
                        // 0.1875.
                        this.outcomesArray[j, k].decExpected = Convert.ToDecimal(
                        this.outcomesArray[this.iColumns, k].iObserved *
                        this.outcomesArray[j, this.iRows].iObserved) /
                        this.outcomesArray[this.iColumns, this.iRows].iObserved;
                    }

                    decimal decAdjusted = DecMath.Abs(this.outcomesArray[j, k].decExpected -
                        this.outcomesArray[j, k].iObserved) - yates;
                    this.outcomesArray[j, k].decDifferenceSquared = decAdjusted * decAdjusted;
                }
            }

            decimal decChiSq = 0.0M;

            for (int j = 0; j < this.iColumns; j++) {
                for (int k = 0; k < this.iRows; k++) {
                    // Cells with a zero expected count are skipped, so the sum never divides by
                    // zero.
                    if (this.outcomesArray[j, k].decExpected !=
                        0.0M)
                        decChiSq += this.outcomesArray[j, k].decDifferenceSquared /
                            this.outcomesArray[j, k].decExpected;
                }
            }

            // Stored in the corner cell, where ChiSquared reads it.
            this.outcomesArray[this.iColumns, this.iRows].decDifferenceSquared = decChiSq;
        }
    }
}
