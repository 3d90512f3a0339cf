/*
 * Tests the statistics library without any forms. Fill numbers decimal columns from 1 and adds
 * each one as a Group through the collection's own Add. Table fills a 2×2 array cell by cell, and
 * the tests then compare each statistic to reference figures to a given number of decimal places.
 * Most tests also check that input the collection refuses throws BiostatisticsException, whether
 * at Add, at AddRange or at the statistic's call. Columns A, B and C hold the same numbers
 * FormsTests types into the sheets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ZaltaLix.Biostatistics.Tests
{
    public class LibraryTests
    {
        static readonly decimal[] A = { 5.1m, 4.9m, 6.2m, 5.8m, 6.0m, 5.5m };
        static readonly decimal[] B = { 6.8m, 7.1m, 6.5m, 7.4m, 6.9m, 7.7m };
        static readonly decimal[] C = { 5.9m, 6.1m, 6.3m, 5.7m, 6.6m, 6.0m };

        /// <summary>
        /// Short form of the Group constructor: a group number, then its values.
        /// </summary>
        static Group G(short number, params decimal[] values) { return new Group(number, values); }

        /// <summary>
        /// The generic return keeps the derived type, so a test can call its statistics straight
        /// from Fill. Columns are numbered 1, 2, 3… in the order given.
        /// </summary>
        static T Fill<T>(T collection, params decimal[][] columns) where T : GroupsCollection
        {
            short number = 1;
            foreach (decimal[] column in columns) collection.Add(G(number++, column));
            return collection;
        }

        /// <summary>
        /// Parses each space-separated token with decimal.Parse; the strings passed here are all
        /// whole numbers.
        /// </summary>
        static decimal[] Values(string line) { return line.Split(' ').Select(decimal.Parse).ToArray(); }

        /// <summary>
        /// The tolerance is absolute: 4 digits means the values may differ by up to 0.0001.
        /// </summary>
        static void Near(double expected, decimal actual, int digits) { Assert.Equal(expected, (double)actual, Math.Pow(10, -digits)); }

        [Fact]
        public void DistributionsGiveTheTabledTails()
        {
            Near(0.05, Distributions.ProbabilityT(2.228m, 10), 4);
            Assert.Equal(0.05, Distributions.ProbabilityChiSq(3.841, 1), 4);
            // ProbabilityZ takes the absolute value, so −1.96 gives the same two tails as 1.96.
            Near(0.05, Distributions.ProbabilityZ(-1.96m), 4);
            Near(0.05, Distributions.ProbabilityF(4.96m, 1, 10), 3);
            // |rs| = 1 returns exactly 0 before any division by 1 − rs².
            Assert.Equal(0m, Distributions.ProbabilityRho(-1m, 10));
        }

        [Fact]
        public void GroupGivesItsDescriptiveFigures()
        {
            Group a = G(1, A);
            Assert.Equal(6, a.n());
            Near(5.5833, a.Mean(), 4);
            // Sorted, A is 4.9, 5.1, 5.5, 5.8, 6.0, 6.2, so the median is (5.5 + 5.8)/2 = 5.65.
            Assert.Equal(5.65m, a.Median());
            Assert.Equal(4.9m, a.Minimum());
            Assert.Equal(6.2m, a.Maximum());
            Near(0.5115, a.SampleStandardDeviation(), 4);
            // 0.5115 / √6 ≈ 0.2088.
            Near(0.2088, a.StandardErrorOfMean(), 4);
        }

        [Fact]
        public void GroupOfOneValueHasNoStandardDeviation()
        {
            // One value leaves n − 1 = 0, and an empty group has no mean; both throw.
            Assert.Throws<BiostatisticsException>(() => G(1, 5m).SampleStandardDeviation());
            Assert.Throws<BiostatisticsException>(() => new Group().Mean());
        }

        [Fact]
        public void TTest()
        {
            T_TestGroupsCollection t = Fill(new T_TestGroupsCollection(), A, B);
            Near(-5.426, t.t(), 3);
            // 6 + 6 − 2 = 10.
            Assert.Equal(10, t.DegreesOfFreedom());
            Near(0.00029, t.p(), 5);
            // A third group is refused at Add.
            Assert.Throws<BiostatisticsException>(() => t.Add(G(3, C)));
        }

        [Fact]
        public void PairedTTest()
        {
            PairedT_TestGroupsCollection t = Fill(new PairedT_TestGroupsCollection(), A, B);
            Near(-4.831, t.t(), 3);
            // Six pairs give 6 − 1 = 5.
            Assert.Equal(5, t.DegreesOfFreedom());
            Near(0.0048, t.p(), 4);
            // Unequal columns are refused while Fill adds them.
            Assert.Throws<BiostatisticsException>(() => Fill(new PairedT_TestGroupsCollection(), A, new[] { 1m, 2m }));
        }

        [Fact]
        public void OneWayANOVA()
        {
            ANOVAGroupsCollection anova = Fill(new ANOVAGroupsCollection(), A, B, C);
            Near(18.611, anova.F(), 3);
            Near(0.0000865, anova.p(), 7);
            // Filling with one group succeeds; only asking for the between-groups degrees of
            // freedom throws.
            Assert.Throws<BiostatisticsException>(() => Fill(new ANOVAGroupsCollection(), A).DegreesOfFreedomBetweenGroups());
        }

        [Fact]
        public void RepeatedMeasuresANOVA()
        {
            RepeatedMeasuresANOVAGroupsCollection rm = Fill(new RepeatedMeasuresANOVAGroupsCollection(),
                new[] { 8m, 7m, 9m, 6m, 8m }, new[] { 10m, 9m, 11m, 9m, 10m }, new[] { 12m, 10m, 13m, 11m, 12m });
            Near(133.78, rm.F(), 2);
            // The subject means are 10, 8.667, 11, 8.667 and 10 around a grand mean of 9.667, and
            // three times their squared deviates gives 3·4 = 12.
            Assert.Equal(12m, rm.SumOfSquaredDeviatesForSubjects());
            // (3 − 1)·(5 − 1) = 8.
            Assert.Equal(8, rm.DegreesOfFreedomError());
            // A group of 2 values is refused when the others have 5.
            Assert.Throws<BiostatisticsException>(() => rm.Add(G(4, 1m, 2m)));
        }

        [Fact]
        public void KruskalWallisThroughAddAndThroughTheList()
        {
            KruskalWallisGroupsCollection added = Fill(new KruskalWallisGroupsCollection(), A, B, C);
            KruskalWallisGroupsCollection listed = new KruskalWallisGroupsCollection(new List<Group> { G(1, A), G(2, B), G(3, C) });
            KruskalWallisGroupsCollection ranged = new KruskalWallisGroupsCollection();
            ranged.AddRange(new List<Group> { G(1, A), G(2, B), G(3, C) });
            // Add, the list constructor and AddRange must reach the same N, H and p.
            foreach (KruskalWallisGroupsCollection kw in new[] { added, listed, ranged })
            {
                Assert.Equal(18, kw.N());
                Near(12.173, kw.H(), 3);
                Near(0.0023, kw.p(), 4);
            }
            // A group with no values is refused.
            Assert.Throws<BiostatisticsException>(() => added.Add(new Group(4)));
        }

        [Fact]
        public void Friedman()
        {
            FriedmanGroupsCollection f = Fill(new FriedmanGroupsCollection(), A, B, C);
            // Rank sums of 7, 18 and 11 over six subjects give 12/72·494 − 72 = 10.333.
            Near(10.333, f.FriedmanStatistic(), 3);
            Near(0.0057, f.p(), 4);
            Assert.Equal(0.002m, f.CriticalValue());
            // A fourth treatment with two values is refused when the others have six.
            Assert.Throws<BiostatisticsException>(() => f.Add(G(4, 1m, 2m)));
        }

        /// <summary>
        /// Ranks of 14 subjects under 3 treatments (statistic 13.0), and of 13 and 14 subjects under
        /// 4 treatments (8.908 and 7.714), each between two levels of its row of the table.
        /// </summary>
        [Fact]
        public void FriedmanCriticalValuesFollowTheTable()
        {
            // The rank sums are 18, 29 and 37, so 12/(14·3·4)·2534 − 3·14·4 = 181 − 168 = 13.0.
            Assert.Equal(0.002m, Fill(new FriedmanGroupsCollection(), Values("1 1 1 2 1 1 3 1 2 1 1 1 1 1"),
                Values("2 3 2 1 2 2 2 2 3 2 2 2 2 2"), Values("3 2 3 3 3 3 1 3 1 3 3 3 3 3")).CriticalValue());
            Assert.Equal(0.05m, Fill(new FriedmanGroupsCollection(), Values("1 3 1 2 1 1 3 3 2 2 2 1 1"), Values("2 2 3 3 3 2 2 2 1 4 1 3 2"),
                Values("3 1 2 1 4 3 1 4 3 3 3 4 3"), Values("4 4 4 4 2 4 4 1 4 1 4 2 4")).CriticalValue());
            Assert.Equal(0.1m, Fill(new FriedmanGroupsCollection(), Values("2 1 3 2 1 1 3 3 3 1 1 2 2 1"), Values("1 3 2 3 3 2 2 2 4 2 2 3 1 2"),
                Values("3 2 1 1 4 3 1 4 2 3 3 4 4 3"), Values("4 4 4 4 2 4 4 1 1 4 4 1 3 4")).CriticalValue());
        }

        [Fact]
        public void FriedmanCriticalValueOutsideTheTableIsAMessage()
        {
            // The rank sums 7, 7 and 10 give 12/48·198 − 48 = 1.5.
            FriedmanGroupsCollection f = Fill(new FriedmanGroupsCollection(), new[] { 1m, 2m, 3m, 1m }, new[] { 2m, 1m, 1m, 3m }, new[] { 3m, 3m, 2m, 2m });
            // A value beyond the table comes back as the exception's message, not as a number.
            Assert.Equal("p > 0.5", Assert.Throws<BiostatisticsException>(() => f.CriticalValue()).Message);
        }

        [Fact]
        public void MannWhitney()
        {
            MannWhitneyGroupsCollection mw = Fill(new MannWhitneyGroupsCollection(), A, B);
            // B takes ranks 7 to 12 (sum 57), and 57 − 6·7/2 = 36.
            Assert.Equal(36m, mw.U());
            Assert.Equal(57m, mw.t());
            // pT() is nullable, and here it holds a value.
            Near(0.0051, mw.pT().Value, 4);
            Assert.Throws<BiostatisticsException>(() => mw.Add(G(3, C)));
            // AddRange refuses a third group as Add does.
            Assert.Throws<BiostatisticsException>(() => new MannWhitneyGroupsCollection().AddRange(new List<Group> { G(1, A), G(2, B), G(3, C) }));
            Assert.Throws<BiostatisticsException>(() => new MannWhitneyGroupsCollection().U());
        }

        [Fact]
        public void Wilcoxon()
        {
            WilcoxonGroupsCollection w = Fill(new WilcoxonGroupsCollection(),
                new[] { 125m, 115m, 130m, 140m, 140m, 115m, 140m, 125m, 140m, 135m },
                new[] { 110m, 122m, 125m, 120m, 140m, 124m, 123m, 137m, 135m, 145m });
            Assert.Equal(9, w.n());
            Assert.Equal(9, w.W());
            Assert.Equal(27m, w.Tplus());
            Assert.Equal(18m, w.Tminus());
            Near(0.615, w.p(), 3);
            Assert.Equal(0.2m, w.CriticalValue());
            // Pairs need columns of equal length.
            Assert.Throws<BiostatisticsException>(() => Fill(new WilcoxonGroupsCollection(), A, new[] { 1m }));
            // 55 differences of 1 to 55, those of 3 and 43 to 55 negative: T- = 640, between the
            // table's 0.1 and 0.2 levels.
            WilcoxonGroupsCollection large = Fill(new WilcoxonGroupsCollection(),
                Enumerable.Range(1, 55).Select(i => (decimal)(i == 3 || i >= 43 ? -i : i)).ToArray(), new decimal[55]);
            // The second column is all zeros, so each difference is the first column's value. T− =
            // 3 + (43 + … + 55) = 3 + 13·98/2 = 640.
            Assert.Equal(640m, large.Tminus());
            Assert.Equal(0.2m, large.CriticalValue());
        }

        [Fact]
        public void CochranQ()
        {
            CochranQGroupsCollection q = Fill(new CochranQGroupsCollection(),
                new[] { 1m, 1m, 0m, 1m, 1m, 0m, 1m, 1m }, new[] { 0m, 1m, 0m, 0m, 1m, 0m, 0m, 1m }, new[] { 0m, 0m, 0m, 1m, 0m, 0m, 0m, 1m });
            Near(5.2, q.Q(), 4);
            // For 2 degrees of freedom the upper tail is e^(−Q/2) = e^(−2.6) ≈ 0.0743.
            Near(0.0743, q.p(), 4);
            // A fourth group with one value is refused when the others have eight.
            Assert.Throws<BiostatisticsException>(() => q.Add(G(4, 1m)));
        }

        [Fact]
        public void CorrelationAndRegression()
        {
            CorrelationRegressionGroupsCollection cr = Fill(new CorrelationRegressionGroupsCollection(),
                new[] { 1m, 2m, 3m, 4m, 5m, 6m, 7m, 8m }, new[] { 2.1m, 3.9m, 6.2m, 7.8m, 10.1m, 12.2m, 13.8m, 16.1m });
            Near(0.99942, cr.R(), 5);
            Near(1.99762, cr.Slope(), 5);
            Near(0.03571, cr.YIntercept(), 5);
            // 8 pairs − 2 = 6.
            Assert.Equal(6, cr.DegreesOfFreedom());
            Assert.True(cr.p() < 0.0001m);
            // Only two columns are taken.
            Assert.Throws<BiostatisticsException>(() => cr.Add(G(3, 1m)));
        }

        [Fact]
        public void PerfectFitGivesPZero()
        {
            CorrelationRegressionGroupsCollection cr = Fill(new CorrelationRegressionGroupsCollection(), new[] { 1m, 2m, 3m }, new[] { 2m, 4m, 6m });
            // y = 2x exactly gives a p of exactly 0m, not a small rounded value.
            Assert.Equal(0m, cr.p());
        }

        [Fact]
        public void Spearman()
        {
            SpearmanRankSumGroupsCollection s = Fill(new SpearmanRankSumGroupsCollection(),
                new[] { 86m, 97m, 99m, 100m, 101m, 103m, 106m, 110m, 112m, 113m }, new[] { 0m, 20m, 28m, 27m, 50m, 29m, 7m, 17m, 6m, 12m });
            Near(-0.17576, s.Rs(), 5);
            // p() returns text, so the number is parsed before it is compared.
            Assert.Equal(0.627, double.Parse(s.p()), 3);
            SpearmanRankSumGroupsCollection few = Fill(new SpearmanRankSumGroupsCollection(), new[] { 1m, 2m, 3m, 4m }, new[] { 1m, 3m, 2m, 4m });
            Assert.Throws<BiostatisticsException>(() => few.p());
            // Six pairs reach the tabled critical values 0.886 and 0.943 exactly (31/35 and 33/35).
            Assert.Equal("< 0.05", Fill(new SpearmanRankSumGroupsCollection(), Values("1 2 3 4 5 6"), Values("2 1 4 3 5 6")).p());
            // Here Σd² = 2, so rs = 1 − 12/210 = 33/35.
            Assert.Equal("< 0.02", Fill(new SpearmanRankSumGroupsCollection(), Values("1 2 3 4 5 6"), Values("2 1 3 4 5 6")).p());
        }

        [Fact]
        public void ChiSquaredContingencyTable()
        {
            // Add takes column, then row, then count, so observed[column, row] lines up with the
            // sheet's columns.
            ChiSquaredArray chi = new ChiSquaredArray(2, 3);
            int[,] observed = { { 10, 30, 15 }, { 20, 25, 40 } };
            for (int column = 0; column < 2; column++)
                for (int row = 0; row < 3; row++)
                    chi.Add(column, row, observed[column, row]);
            Near(9.143, chi.ChiSquared(), 3);
            // (2 − 1)(3 − 1) = 2.
            Assert.Equal(2, chi.DegreesOfFreedom());
            Near(0.0103, chi.p(), 4);
        }

        /// <summary>
        /// a and b share row 0, and a and c share column 0, so the arguments read across the rows:
        /// a, b, then c, d.
        /// </summary>
        static T Table<T>(T table, int a, int b, int c, int d) where T : ChiSquaredArray
        {
            table.Add(0, 0, a);
            table.Add(1, 0, b);
            table.Add(0, 1, c);
            table.Add(1, 1, d);
            return table;
        }

        [Fact]
        public void YatesCorrectedTwoByTwo()
        {
            ChiSquaredArray chi = Table(new ChiSquaredArray(2, 2), 12, 5, 7, 15);
            // The expected counts are 8.282, 8.718, 10.718 and 11.282, and each |O − E| is 3.718.
            // Less 0.5, squared and summed over 1/E, that gives 3.218²·0.4174 ≈ 4.322; without the
            // 0.5 it would be about 5.77.
            Near(4.322, chi.ChiSquared(), 3);
            Near(0.0376, chi.p(), 4);
        }

        [Fact]
        public void FisherExactSmallAndLargeTables()
        {
            Near(0.002759, Table(new FisherExactArray(), 1, 9, 11, 3).p(), 6);
            Near(0.02484, Table(new FisherExactArray(), 12, 5, 7, 15).p(), 5);
        }

        [Fact]
        public void OddsRatio()
        {
            OddsRatioTest odds = new OddsRatioTest(12, 5, 7, 15);
            // 12·15 / (5·7) = 180/35 ≈ 5.143.
            Near(5.143, odds.OddsRatio(), 3);
            Near(1.299, odds.ConfidenceIntervalLowerLimit(), 3);
            Near(20.36, odds.ConfidenceIntervalUpperLimit(), 2);
            // A zero count is refused by the constructor.
            Assert.Throws<BiostatisticsException>(() => new OddsRatioTest(0, 5, 7, 15));
        }

        [Fact]
        public void RelativeRiskKeepsBAndCInPlace()
        {
            RelativeRiskTest risk = new RelativeRiskTest(12, 5, 7, 15);
            Assert.Equal(5, risk.B());
            Assert.Equal(7, risk.C());
            // (12/17) / (7/22) = 0.7059 / 0.3182 ≈ 2.219.
            Near(2.219, risk.RelativeRisk(), 3);
            // (10/100) / (5/100) = 2 exactly in decimal.
            Assert.Equal(2m, new RelativeRiskTest(10, 90, 5, 95).RelativeRisk());
            Assert.Throws<BiostatisticsException>(() => new RelativeRiskTest(1, -1, 1, 1));
        }

        [Fact]
        public void McNemar()
        {
            // The mismatched counts are 7 (second of group 1) and 5 (first of group 2), so the
            // adjusted value is (|7 − 5| − 1)²/12 = 0.0833 and the unadjusted one is 2²/12 =
            // 0.3333.
            McNemarsGroupsCollection m = new McNemarsGroupsCollection(new List<Group> { G(1, 12m, 7m), G(2, 5m, 15m) });
            Near(0.0833, m.ChiSquared(), 4);
            Near(0.773, m.p(), 3);
            Near(0.3333, m.ChiSquaredUnadjusted(), 4);
            McNemarsGroupsCollection none = new McNemarsGroupsCollection(new List<Group> { G(1, 3m, 0m), G(2, 0m, 4m) });
            // With both mismatched counts 0, the statistic throws instead of dividing by zero.
            Assert.Throws<BiostatisticsException>(() => none.ChiSquared());
        }

        [Fact]
        public void ZTestOfTwoProportions()
        {
            ZTest z = new ZTest(17, 22, 12m / 17, 7m / 22);
            // The pooled proportion is 19/39, giving a standard error of 0.1614. The difference
            // 0.3877, less half of 1/17 + 1/22, gives 0.3356 / 0.1614 = 2.079; 2.079² ≈ 4.322, the
            // corrected chi-squared of the same table.
            Near(2.079, z.Z(), 3);
            Near(0.0376, z.p(), 4);
            Assert.Throws<BiostatisticsException>(() => new ZTest(1, 22, 0.5m, 0.5m));
            // The limits take the standard error of each proportion, not the pooled one.
            ZTest apart = new ZTest(100, 100, 0.9m, 0.1m);
            Near(0.7168, apart.ConfidenceLevelLowerLimit(), 4);
            // The standard error is √(0.09/100 + 0.09/100) = 0.0424, and 0.8 ± 1.96·0.0424 gives
            // 0.7168 and 0.8832. The pooled 0.5 would widen this to ±0.139.
            Near(0.8832, apart.ConfidenceLevelUpperLimit(), 4);
        }
    }
}
