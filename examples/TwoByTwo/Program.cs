/*
 * Reads four counts a, b, c and d from the command line and prints a set of 2 x 2 statistics for
 * the table [[a, b], [c, d]], one labelled line per test. The same four counts go into a
 * chi-squared array, a Fisher array, an odds ratio test, a relative risk test, a McNemar
 * collection and a z-test of two proportions. Each figure is computed inside Print, so a test that
 * throws only replaces its own line with the exception's message.
 */
using System;
using System.Collections.Generic;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.Examples
{
    /// <summary>
    /// Prints the library's 2 x 2 statistics for the table [[a, b], [c, d]] given as four whole
    /// numbers on the command line: TwoByTwo a b c d.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Any other argument count prints the usage line and exits with 1.
            if (args.Length != 4)
            {
                Console.WriteLine("usage: TwoByTwo a b c d   (the table [[a, b], [c, d]])");
                return 1;
            }
            // Parsing is outside Print, so text that is not a whole number ends the program with
            // the parse exception before anything is printed.
            int a = int.Parse(args[0]), b = int.Parse(args[1]), c = int.Parse(args[2]), d = int.Parse(args[3]);

            ChiSquaredArray chi = new ChiSquaredArray(2, 2);
            FisherExactArray fisher = new FisherExactArray();
            // A FisherExactArray can sit in this array, so it is a ChiSquaredArray. The loop fills
            // both objects with the same four cells. b goes to (1, 0) and c to (0, 1), so the
            // first index runs across a row of the table in the usage line.
            foreach (ChiSquaredArray table in new ChiSquaredArray[] { chi, fisher })
            {
                table.Add(0, 0, a);
                table.Add(1, 0, b);
                table.Add(0, 1, c);
                table.Add(1, 1, d);
            }
            // The format call sits in a lambda so that its exceptions happen inside Print.
            Print("Chi-squared (Yates)", () => string.Format("{0:N4}  p = {1:N4}", chi.ChiSquared(), chi.p()));
            Print("Fisher exact", () => string.Format("p = {0:N5}", fisher.p()));

            Print("Odds ratio", () =>
            {
                OddsRatioTest odds = new OddsRatioTest(a, b, c, d);
                return string.Format("{0:N4}  95% limits {1:N4} to {2:N4}  p = {3:N4}",
                odds.OddsRatio(), odds.ConfidenceIntervalLowerLimit(), odds.ConfidenceIntervalUpperLimit(), odds.P());
            });

            Print("Relative risk", () =>
            {
                RelativeRiskTest risk = new RelativeRiskTest(a, b, c, d);
                return string.Format("{0:N4}  95% limits {1:N4} to {2:N4}  p = {3:N4}",
                risk.RelativeRisk(), risk.ConfidenceLevelLowerLimit(), risk.ConfidenceLevelUpperLimit(), risk.p());
            });

            // Group 1 holds the table's first column {a, c}, and group 2 holds its second column
            // {b, d}.
            McNemarsGroupsCollection mcNemar = new McNemarsGroupsCollection(new List<Group> {
                new Group(1, new int[] { a, c }), new Group(2, new int[] { b, d }) });
            Print("McNemar", () => string.Format("{0:N4}  p = {1:N4}  (uncorrected {2:N4}  p = {3:N4})",
                mcNemar.ChiSquared(), mcNemar.p(), mcNemar.ChiSquaredUnadjusted(), mcNemar.pUnadjusted()));

            Print("z-test of proportions", () =>
            {
                // The sample sizes are the row totals and the proportions are each row's first
                // cell over its total. For example, a = 3 and b = 1 give n = 4 and 0.75. An empty
                // row divides by zero, which Print catches.
                ZTest z = new ZTest(a + b, c + d, (decimal)a / (a + b), (decimal)c / (c + d));
                return string.Format("z = {0:N4}  p = {1:N4}  difference 95% limits {2:N4} to {3:N4}",
                    z.Z(), z.p(), z.ConfidenceLevelLowerLimit(), z.ConfidenceLevelUpperLimit());
            });
            return 0;
        }

        /// <summary>
        /// A calculation that throws prints its message, and the others go on.
        /// </summary>
        static void Print(string label, Func<string> figures)
        {
            string text;
            // Any exception is caught, and its message is printed in place of the figures.
            try { text = figures(); }
            catch (Exception error) { text = error.Message; }
            // The label and its colon are left-aligned in 24 characters, so the figures start in
            // the same column.
            Console.WriteLine("{0,-24}{1}", label + ":", text);
        }
    }
}
