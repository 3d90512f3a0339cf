/*
 * Runs the Friedman test on a set of equally sized groups, where each group holds one treatment's
 * values and position j in every group belongs to subject j. Add requires every group to have the
 * same nonzero length, so N() can read the subject count from the first group. SumsOfRanks and
 * SumOfTaus each rank the k values of every subject on their own, and FriedmanStatistic combines
 * their results into a tie-corrected statistic. CriticalValue compares that statistic with a
 * small-sample table keyed by k and N, while p() passes it with k - 1 degrees of freedom to
 * Distributions.ProbabilityChiSq.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaltaLix.Biostatistics
{
    public class FriedmanGroupsCollection : GroupsCollection
    {
        /// <summary>
        /// Each row starts with the treatment count k and the subject count N. Columns 2 to 10 hold
        /// the critical statistic for the significance level at the same index in alphas, with null
        /// where the row has no value. Rows for one k are contiguous and ordered by N, and the
        /// lookup methods rely on that when they scan for a row.
        /// </summary>
        readonly decimal?[,] CriticalValues = new decimal?[,] {
            {   3.0m, 2.0m, 3.0m, 4.0m, null, null, null, null, null, null, null },
            {   3.0m, 3.0m, 2.667m, 4.667m, null, 6.0m, null, null, null, null, null },
            {   3.0m, 4.0m, 2.0m, 4.5m, 6.0m, 6.5m, null, null, 8.0m, null, null },
            {   3.0m, 5.0m, 2.8m, 3.6m, 5.2m, 6.4m, null, 8.4m, null, null, 10.0m },
            {   3.0m, 6.0m, 2.33m, 4.0m, 5.33m, 7.0m, 8.33m, 9.0m, null, 10.33m, 12.0m },
            {   3.0m, 7.0m, 2.0m, 3.714m, 5.429m, 7.143m, 8.0m, 8.857m, 10.286m, 11.143m, 12.286m },
            {   3.0m, 8.0m, 2.25m, 4.0m, 5.25m, 6.25m, 7.75m, 9.0m, 9.75m, 12.0m, 12.25m },
            {   3.0m, 9.0m, 2.0m, 3.556m, 5.556m, 6.222m, 8.0m, 9.556m, 10.667m, 11.556m, 12.667m },
            {   3.0m, 10.0m, 1.8m, 3.8m, 5m, 6.2m, 7.8m, 9.6m, 10.4m, 12.2m, 12.6m },
            {   3.0m, 11.0m, 1.636m, 3.818m, 4.909m, 6.545m, 7.818m, 9.455m, 10.364m, 11.636m, 13.273m },
            {   3.0m, 12.0m, 1.5m, 3.5m, 5.167m, 6.167m, 8.0m, 9.5m, 10.167m, 12.167m, 12.5m },
            {   3.0m, 13.0m, 1.846m, 3.846m, 4.769m, 6.0m, 8.0m, 9.385m, 10.308m, 11.538m, 12.923m },
            {   3.0m, 14.0m, 1.714m, 3.571m, 5.143m, 6.143m, 8.143m, 9.0m, 10.426m, 12.0m, 13.286m },
            {   3.0m, 15.0m, 1.733m, 3.6m, 4.933m, 6.4m, 8.133m, 8.933m, 10.0m, 12.133m, 12.933m },
            {   4.0m, 2.0m, 3.6m, 5.4m, null, 6.0m, null, null, null, null, null },
            {   4.0m, 3.0m, 3.4m, 5.4m, 6.6m, 7.4m, 8.2m, 9.0m, null, 9.0m, null },
            {   4.0m, 4.0m, 3.0m, 4.8m, 6.3m, 7.8m, 8.4m, 9.6m, null, 10.2m, 11.1m },
            {   4.0m, 5.0m, 3.0m, 5.16m, 6.36m, 7.8m, 9.24m, 9.96m, 10.92m, 11.64m, 12.6m },
            {   4.0m, 6.0m, 3.0m, 4.8m, 6.4m, 7.6m, 9.4m, 10.2m, 11.4m, 12.2m, 12.8m },
            {   4.0m, 7.0m, 2.829m, 4.886m, 6.429m, 7.8m, 9.343m, 10.371m, 11.4m, 12.771m, 13.8m },
            {   4.0m, 8.0m, 2.55m, 4.8m, 6.3m, 7.65m, 9.45m, 10.35m, 11.85m, 12.9m, 13.8m },
            {   4.0m, 9.0m, null, null, 6.467m, 7.8m, 9.133m, 10.867m, 12.067m, null, 14.467m },
            {   4.0m, 10.0m, null, null, 6.36m, 7.8m, 9.12m, 10.8m, 12.0m, null, 14.640m },
            {   4.0m, 11.0m, null, null, 6.382m, 7.909m, 9.327m, 11.073m, 12.273m, null, 14.891m },
            {   4.0m, 12.0m, null, null, 6.4m, 7.9m, 9.2m, 11.1m, 12.3m, null, 15.0m },
            {   4.0m, 13.0m, null, null, 6.415m, 7.965m, 9.369m, 11.123m, 12.323m, null, 15.277m },
            {   4.0m, 14.0m, null, null, 6.343m, 7.886m, 9.343m, 11.143m, 12.514m, null, 15.257m },
            {   4.0m, 15.0m, null, null, 6.440m, 8.040m, 9.4m, 11.24m, 12.52m, null, 15.4m },
            {   5.0m, 2.0m, null, null, 7.2m, 7.6m, 8.0m, 8.0m, null, null, null },
            {   5.0m, 3.0m, null, null, 7.467m, 8.533m, 9.6m, 10.133m, 10.667m, null, 11.467m },
            {   5.0m, 4.0m, null, null, 7.6m, 8.8m, 9.5m, 11.2m, 12.0m, null, 13.2m },
            {   5.0m, 5.0m, null, null, 7.68m, 8.96m, 10.24m, 11.68m, 12.48m, null, 14.4m },
            {   5.0m, 6.0m, null, null, 7.733m, 9.067m, 10.4m, 11.867m, 13.067m, null, 15.2m },
            {   5.0m, 7.0m, null, null, 7.771m, 9.143m, 10.514m, 12.114m, 13.257m, null, 15.657m },
            {   5.0m, 8.0m, null, null, 7.8m, 9.3m, 10.6m, 12.3m, 13.5m, null, 16.0m },
            {   5.0m, 9.0m, null, null, 7.733m, 9.244m, 10.667m, 12.444m, 13.689m, null, 16.356m },
            {   5.0m, 10.0m, null, null, 7.76m, 9.28m, 10.72m, 12.48m, 13.48m, null, 16.48m },
            {   6.0m, 2.0m, null, null, 8.286m, 9.143m, 9.429m, 9.714m, 10.0m, null, null },
            {   6.0m, 3.0m, null, null, 8.714m, 9.857m, 10.81m, 11.762m, 12.524m, null, 13.286m },
            {   6.0m, 4.0m, null, null, 9.0m, 10.286m, 11.429m, 12.712m, 13.571m, null, 15.286m },
            {   6.0m, 5.0m, null, null, 9.0m, 10.486m, 11.743m, 13.229m, 14.257m, null, 16.429m },
            {   6.0m, 6.0m, null, null, 9.048m, 10.571m, 12.0m, 13.619m, 14.762m, null, 17.048m },
            {   6.0m, 7.0m, null, null, 9.122m, 10.674m, 12.061m, 13.857m, 15.0m, null, 17.612m },
            {   6.0m, 8.0m, null, null, 9.143m, 10.714m, 12.214m, 14.0m, 15.286m, null, 18.0m },
            {   6.0m, 9.0m, null, null, 9.127m, 10.778m, 12.302m, 14.143m, 15.476m, null, 18.27m },
            {   6.0m, 10m, null, null, 9.143m, 10.8m, 12.343m, 14.299m, 15.6m, null, 18.514m }
        };
        /// <summary>
        /// Indexed by the same column as CriticalValues, so alphas[c] is the level for column c;
        /// entries 0 and 1 sit under the two key columns and no lookup reads them.
        /// </summary>
        readonly decimal[] alphas = new decimal[] { 0.0m, 0.0m, 0.5m, 0.2m, 0.1m, 0.05m, 0.02m, 0.01m, 0.005m, 0.002m, 0.001m };

        public FriedmanGroupsCollection()
            : base()
        { }

        public FriedmanGroupsCollection(List<Group> groups)
            : base(groups)
        { }

        public override void Add(Group group)
        {
            if (group == null) throw new BiostatisticsException("group is a null reference.");
            if (group.n() == 0) throw new BiostatisticsException("group has no members.");

            // Each new group must match the length of every existing one, so every subject has
            // exactly one value per treatment; the first group added sets the length.
            if (groupsArray != null && k() > 0)
                for (int i = 0; i < k(); ++i)
                    if (group.n() != groupsArray[i].n()) throw new BiostatisticsException("Group size does not match size of other Groups.");

            base.Add(group);
        }

        public int DegreesOfFreedom()
        {
            if (groupsArray == null) throw new BiostatisticsException("FriedmanGroupsCollection contains no Groups.");
            return k() - 1;
        }

        public decimal FriedmanStatistic()
        {
            if (N() < 2) throw new BiostatisticsException("FriedmanGroupsClass contains fewer than two subjects.");
            if (k() < 2) throw new BiostatisticsException("FriedmanGroupsCollection has fewer than two treatments.");

            decimal dResult = 0.0M;

            decimal decSumOfSquareTotals = 0.0M;
            // Each sum belongs to one treatment and adds that treatment's within-subject ranks
            // over all N subjects.
            decimal[] decSumsOfRanks = this.SumsOfRanks();
            foreach (decimal decSumOfRanks in decSumsOfRanks)
                decSumOfSquareTotals += decSumOfRanks * decSumOfRanks;

            // Worked example with k = 3, N = 2, no ties and rank sums 2, 4, 6: the squares total
            // 56, the denominator is 24, the coefficient 0.5, the numerator 28 and the subtrahend
            // 24, so the uncorrected statistic is 4.
            decimal decDenominator = (decimal)(N() * k() * (k() + 1));
            decimal decCoefficient = 12.0M/decDenominator;

            decimal decNumerator = decSumOfSquareTotals * decCoefficient;
            decimal decSubtrahend = 3.0M * (decimal)N() * ((decimal)(k() + 1));
            decimal decNonAdjustedStatistic = decNumerator - decSubtrahend;

            // The correction divides by 1 - tauSum / (N k (k^2 - 1)); when the tau sum is 0 the
            // divisor is 1 and the statistic is unchanged.
            decimal decTauSum = (decimal)this.SumOfTaus();
            decimal decPartialDenominator = (decimal)(N() * k() * (k() * k() - 1));
            decimal decQuotient = decTauSum / decPartialDenominator;
            decimal decTieAdjustment = 1M - decQuotient;
            dResult = decNonAdjustedStatistic/decTieAdjustment;

            return dResult;
        }

        /// <summary>
        /// Returns a significance level, not a statistic: the smallest tabulated alpha whose
        /// critical value the Friedman statistic reaches for this k and N.
        /// </summary>
        public decimal CriticalValue()
        {
            if (N() < 2) throw new BiostatisticsException("FriedmanGroupsClass contains fewer than two subjects.");
            if (k() < 2) throw new BiostatisticsException("FriedmanGroupsCollection has fewer than two treatments.");
            // These guards keep the table lookups within rows that exist: k from 3 to 6, N up to
            // 15, and N up to 10 when k is 5 or 6.
            if (k() < 3 || k() > 6) throw new BiostatisticsException("k is outside the range of the critical values table.");
            if (N() > 15) throw new BiostatisticsException("N is outside the range of the critical values table.");
            if (k() > 4 && N() > 10) throw new BiostatisticsException("N is outside the range of the critical values table.");

            decimal decFriedmanStatistic = this.FriedmanStatistic();
            // The first non-null column holds the largest alpha in the row; a statistic below it
            // reaches no level, which is reported by throwing with the text p > alpha.
            ChiAlpha chialpha = GetLowestEntry(k(), N());
            if (decFriedmanStatistic < chialpha.Chi)
                throw new BiostatisticsException("p > " + chialpha.Alpha.ToString());
            // The last non-null column holds the smallest alpha, and reaching it returns that
            // level at once. For k = 3, N = 2 and a statistic of 4, the lowest entry is 3.0 at 0.5
            // and the highest is 4.0 at 0.2, so 0.2 is returned.
            chialpha = GetHighestEntry(k(), N());
            if (decFriedmanStatistic >= chialpha.Chi)
                return chialpha.Alpha;
            chialpha = GetClosestEntry(k(), N(), FriedmanStatistic());

            return chialpha.Alpha;
        }

        public int N()
        {
            // Returns zero when no groups exist; otherwise the first group's length stands for
            // every group because Add keeps the lengths equal.
            if (groupsArray == null) return 0;

            return groupsArray[0].n();
        }

        public decimal p()
        {
            return (decimal)Distributions.ProbabilityChiSq((double)this.FriedmanStatistic(), this.DegreesOfFreedom());
        }

        public decimal[] SumsOfRanks()
        {
            if (groupsArray == null) throw new BiostatisticsException("FriedmanGroupsCollection contains no Groups.");

            // ranks[i, j] pairs treatment i's value for subject j with a starting rank of 0.
            Rank[,] ranks = new Rank[k(), N()];

            for (int i = 0; i < k(); ++i)
                for (int j = 0; j < N(); ++j)
                    ranks[i, j] = new Rank(i, groupsArray[i][j], 0.0M);

            List<Rank> liOneRanks = new List<Rank>(k());
            for (int j = 0; j < N(); ++j)
            {
                for (int i = 0; i < k(); ++i)
                    liOneRanks.Add(ranks[i, j]);
                // Sorting one subject's k values with Rank.CompareRanks lets positions 1 to k
                // become provisional ranks before AdjustTies handles equal values.
                liOneRanks.Sort(Rank.CompareRanks);

                for(int h = 0; h < k(); ++h)
                    liOneRanks[h] = new Rank((liOneRanks[h].iGroup), (liOneRanks[h].decValue), (decimal)(h+1));

                Rank.AdjustTies(ref liOneRanks);

                for (int i = 0; i < k(); ++i)
                    for (int h = 0; h < k(); ++h)
                    {
                        // Matching by value rather than by group finds the right rank because tied
                        // values share one rank after AdjustTies; the first match ends the search.
                        if (ranks[i, j].decValue == liOneRanks[h].decValue)
                        {
                            ranks[i, j].decRank = liOneRanks[h].decRank;
                            break;
                        }
                    }

                // Clearing the list lets the next subject start from an empty list while reusing
                // its capacity.
                liOneRanks.Clear();
            }

            decimal[] decRankSums = new decimal[k()];
            for (int i = 0; i < k(); ++i)
                decRankSums[i] = 0.0M;

            for (int i = 0; i < k(); ++i)
                for (int j = 0; j < N(); ++j)
                    decRankSums[i] = decRankSums[i] + ranks[i, j].decRank;


            return decRankSums;
        }

        /// <summary>
        /// Repeats the per-subject sort from SumsOfRanks but keeps only the integer that AdjustTies
        /// returns for each subject, then adds these over all subjects for the tie correction in
        /// FriedmanStatistic.
        /// </summary>
        int SumOfTaus()
        {
            if (groupsArray == null) throw new BiostatisticsException("FriedmanGroupsCollection contains no Groups.");

            Rank[,] ranks = new Rank[k(), N()];
            int[] iTauSums = new int[N()];

            for (int i = 0; i < k(); ++i)
                for (int j = 0; j < N(); ++j)
                    ranks[i, j] = new Rank(i, groupsArray[i][j], 0.0M);

            List<Rank> liOneRanks = new List<Rank>(k());
            for (int j = 0; j < N(); ++j)
            {
                for (int i = 0; i < k(); ++i)
					liOneRanks.Add( ranks[i, j] );
                liOneRanks.Sort(Rank.CompareRanks);

                iTauSums[j] = Rank.AdjustTies(ref liOneRanks);

                liOneRanks.Clear();
            }

            return iTauSums.Sum();
        }

        private ChiAlpha GetLowestEntry(int iTreatmentCount, int iSubjectCount)
        {
            int iRow = 0;
            // The first loop finds the first row for k, and the second walks forward within that
            // block to the row for N. This works only because the rows for one k are contiguous
            // and sorted by N.
            while (((int)CriticalValues[iRow, 0].Value) != iTreatmentCount)
                ++iRow;
            while (((int)CriticalValues[iRow, 1].Value) != iSubjectCount)
                ++iRow;
            // Scanning right from column 2 stops at the first non-null value, which is the largest
            // alpha the row offers.
            int iEntry = 2;
            while (CriticalValues[iRow, iEntry] == null) ++iEntry;

            return new ChiAlpha((decimal)CriticalValues[iRow, iEntry], alphas[iEntry]);
        }

        private ChiAlpha GetHighestEntry(int iTreatmentCount, int iSubjectCount)
        {
            int iRow = 0;
            while (((int)CriticalValues[iRow, 0].Value) != iTreatmentCount)
                ++iRow;
            while (((int)CriticalValues[iRow, 1].Value) != iSubjectCount)
                ++iRow;
            // Scanning left from column 10 stops at the last non-null value, which is the smallest
            // alpha the row offers.
            int iEntry = 10;
            while (CriticalValues[iRow, iEntry] == null) --iEntry;

            return new ChiAlpha((decimal)CriticalValues[iRow, iEntry], alphas[iEntry]);
        }

        private ChiAlpha GetClosestEntry(int iTreatmentCount, int iSubjectCount, decimal decFriedmanStatistic)
        {
            int iRow = 0;
            int iTreatmentOne;
            // Each do-while reads a row and then advances, so after the match iRow is one past it
            // and is stepped back.
            do
            {
                iTreatmentOne = (int)CriticalValues[iRow, 0].Value;
                ++iRow;
            } while (iTreatmentOne != iTreatmentCount);
            --iRow;

            int iTreatmentTwo;
            do
            {
                iTreatmentTwo = (int)CriticalValues[iRow, 1].Value;
                ++iRow;
            } while (iTreatmentTwo != iSubjectCount);
            --iRow;

            int i = 2;
            // Flag c - 2 is set when column c has a value and the statistic reaches it.
            bool[] bLessThanOrEqualTo = new bool[9];
            while (i < 11)
            {
                if (CriticalValues[iRow, i] != null && decFriedmanStatistic >= (decimal)CriticalValues[iRow, i])
                    bLessThanOrEqualTo[i - 2] = true;
                else
                    bLessThanOrEqualTo[i - 2] = false;

                ++i;
            }

            decimal decChiSquaredStated = 0.0M;
            decimal decAlphaStated = 0.0M;
            // Scanning from column 10 downward picks the rightmost column the statistic reaches,
            // which is the smallest alpha met. For k = 3, N = 4 and a statistic of 6.2, columns 2
            // to 4 (2.0, 4.5, 6.0) are reached but 6.5 is not, so 6.0 at 0.1 is returned. If no
            // column is reached, both results stay 0.
            for (int j = 10; j > 1; --j)
                if (bLessThanOrEqualTo[j - 2])
                {
                    decChiSquaredStated = (decimal)CriticalValues[iRow, j];
                    decAlphaStated = alphas[j];
                    break;
                }

            return new ChiAlpha(decChiSquaredStated, decAlphaStated);
        }
    }
}
