/*
 * Builds the text of a Friedman test report from a FriedmanGroupsCollection. The constructor
 * stores the collection and caches its sums of ranks. The load handler then writes a table of each
 * treatment's identification number and rank sum, followed by N, the Friedman statistic, the
 * critical value when it can be obtained, and p from the χ² distribution.
 */
using System;
using System.Windows.Forms;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
    /// <summary>
    /// Provides the main window for Rank Order ANOVA.
    /// </summary>
    public class FriedmanReport : DescriptiveStatisticsReport
    {
        #region Attributes

        private FriedmanGroupsCollection FGC;

        private decimal[] ranks;

        #endregion
        
        #region Constructors
        
        public FriedmanReport(FriedmanGroupsCollection fgc) 
            : base(fgc)
        {
            FGC = fgc;
            // Rank sums are computed once here, and Report_Load only reads them.
            ranks = FGC.SumsOfRanks();
        }

        #endregion

        #region Events

        // OnLoad
        protected override void Report_Load(Object sender, EventArgs e)
        {
            //Set the form's text.
            this.Text = "Friedman Test Report";

            this.textBox.Text = String.Format("{0,30}\n\n", "Friedman Test Report");

            // Add the results to the textBox.
            this.textBox.Text += "Treatment  Sum of Ranks\n";
            this.textBox.Text += "---------  ------------\n";
            // Pairs ranks[i] with FGC[i], so the rank array must have at least k() entries in the
            // same order as the groups.
            for (int i = 0; i < FGC.k(); ++i) 
            {
                // The identification number is right-aligned in 5 characters with no decimals, and
                // the rank sum in 14 characters with one decimal; for example, 12.5 prints as 10
                // spaces then "12.5".
                this.textBox.Text += String.Format("{0,5:N0}{1,14:N1}\n", 
                    FGC[i].IdentificationNumber(), ranks[i]);
            }
            this.textBox.Text += String.Format("\n{0,29}{1,6:N0}\n", "N:  ", FGC.N());
            this.textBox.Text += String.Format("{0,29}{1,11:N4}\n", 
                "Friedman Statistic (χ²r):  ", FGC.FriedmanStatistic());
            // critical value - N < 6 - Critical Value still gets calculated.
            try
            {
                // If CriticalValue throws, neither the critical value line nor its footnote is
                // appended; the catch writes the out-of-range note instead.
                decimal criticalValue = FGC.CriticalValue();
                this.textBox.Text += String.Format("{0,29}{1,11:N4}*\n",
                    "Critical Value of p <= ", criticalValue);
                this.textBox.Text += "*The value of p for χ²r based on the χ² distribution\n" +
                    "(set forth below) is unacceptable for small values of N.\n" +
                    "Use the critical value data set forth above.\n";
            }
            catch (Exception)
            {
                this.textBox.Text += "χ²r is outside the range of the table " +
                    "of critical values.\n";
            }
            // p is appended whether or not the critical value was found, and it has no trailing
            // newline.
            this.textBox.Text += String.Format("{0,29}{1,11:N4}", "p (based on χ² distribution):  ", FGC.p());
        }//Report_Load
        #endregion

    }//FriedmanReport
}//namespace
