/*
 * Drives the Windows Forms program end to end through the Ui helpers. Each test runs inside
 * WithMainWindow, which shows a MainForm on its own STA thread. A test opens a sheet from the
 * Tests menu, answering the dimensions dialog for items that end in "...", and types columns into
 * the cells. It then clicks Calculate and checks that the report's text holds the expected
 * figures. Other tests load and save CSV files through the file dialog, clear the sheet with New,
 * move with the arrow keys, compare menu access keys and read error messages. Columns A, B and C
 * hold the same numbers as in LibraryTests, and many tests here expect the same figures as the
 * library tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using ZaltaLix.Biostatistics.WindowsForms;
using static ZaltaLix.Biostatistics.Tests.Ui;

namespace ZaltaLix.Biostatistics.Tests
{
    public class FormsTests
    {
        /// <summary>
        /// Six values per column, kept as strings because Type sets each cell's Text; Values splits
        /// on single spaces only.
        /// </summary>
        static readonly string[] A = Values("5.1 4.9 6.2 5.8 6.0 5.5"), B = Values("6.8 7.1 6.5 7.4 6.9 7.7"),
            C = Values("5.9 6.1 6.3 5.7 6.6 6.0");

        /// <summary>
        /// The report holds each figure; runs of spaces count as one.
        /// </summary>
        static void Shows(string report, params string[] figures)
        {
            // The expected figure is collapsed the same way, so "t:     -4.831" matches a report
            // line "t: -4.831". Newlines are left alone, so a figure such as "\n 1 5 " can still
            // pin the start of a row. A failing assertion prints the whole report.
            string text = Regex.Replace(report, " +", " ");
            foreach (string figure in figures) Assert.True(text.Contains(Regex.Replace(figure, " +", " ")), figure + " not in:\n" + report);
        }

        [Fact]
        public void DescriptiveStatistics()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Descriptive Statistics");
                Type(sheet, A);
                // With the spaces collapsed, these are the figures LibraryTests gets for column A:
                // n 6, mean 5.583, median 5.650, minimum 4.900, maximum 6.200, standard deviation
                // 0.512 and standard error 0.209.
                Shows(Calculate(sheet), "    1     6       5.583       5.650       4.900       6.200       0.512        0.209");
            });
        }

        [Fact]
        public void TTest()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "t-Test");
                Type(sheet, A, B);
                // Degrees of freedom 10 = 6 + 6 − 2.
                Shows(Calculate(sheet), "Degrees of Freedom: 10", "t: -5.426", "p: 0.000");
                Button(sheet, "New").PerformClick();
                // After New, a second column of four values is accepted, and the degrees of
                // freedom become 6 + 4 − 2 = 8.
                Type(sheet, A, Values("6.8 7.1 6.5 7.4"));
                Shows(Calculate(sheet), "Degrees of Freedom: 8");
            });
        }

        [Fact]
        public void SpearmanRankOrder()
        {
            WithMainWindow(main =>
            {
                // Spearman first asks for its size: Dimensions types 2 columns and 10 rows and
                // clicks OK before the sheet opens.
                Form sheet = Menu(main, "Spearman Rank Order...", Dimensions("2", "10"));
                Type(sheet, Values("86 97 99 100 101 103 106 110 112 113"), Values("0 20 28 27 50 29 7 17 6 12"));
                Shows(Calculate(sheet), "N: 10", "rs: -0.17576", "p: 0.627");
                Form few = Menu(main, "Spearman Rank Order...", Dimensions("2", "4"));
                Type(few, Values("1 2 3 4"), Values("1 3 2 4"));
                // With four pairs the report shows a sentence in place of p, where the library's
                // p() throws for the same pairs.
                Shows(Calculate(few), "N: 4", "p: Sample size too small to reach statistical significance.");
            });
        }

        [Fact]
        public void PairedTTest()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Paired t-Test");
                Type(sheet, A, B);
                // The same A and B taken as pairs by row give a different t from the unpaired test
                // (−4.831 against −5.426), with five degrees of freedom.
                Shows(Calculate(sheet), "t:     -4.831", "p:      0.005");
            });
        }

        [Fact]
        public void OneWayANOVA()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "One-Way ANOVA");
                Type(sheet, A, B, C);
                Shows(Calculate(sheet), "F:        18.611", "p:         0.000");
            });
        }

        /// <summary>
        /// The sheets that autoscale in their constructor keep their cells and row numbers in step.
        /// </summary>
        [Fact]
        public void CellsStandBesideTheirRowNumbers()
        {
            WithMainWindow(main =>
            {
                // Each item opens a fresh sheet, and the same checks run on all three.
                foreach (string item in new[] { "t-Test", "Paired t-Test", "One-Way ANOVA" })
                {
                    Form sheet = Menu(main, item);
                    Type(sheet, Values("1 2 3 4 5 6 7 8 9 10 11 12 13 14 15 16 17 18 19 20"));
                    // pnlRowNumbers is private and is read by reflection, so renaming that field
                    // breaks this test at run time, not at compile time.
                    Panel rowNumbers = (Panel)typeof(SpreadsheetForm).GetField("pnlRowNumbers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sheet);
                    Assert.Equal(Cell(sheet, 0, 1).Size, Cell(sheet, 0, 0).Size);
                    // Each side adds a panel's Top to its child's Top, so the twentieth cell and
                    // the twentieth row-number control are compared in the coordinates of the
                    // panels' container. This relies on Controls[19] being the twentieth row
                    // number.
                    Assert.Equal(Cell(sheet, 0, 19).Parent.Top + Cell(sheet, 0, 19).Top, rowNumbers.Top + rowNumbers.Controls[19].Top);
                }
            });
        }

        [Fact]
        public void RepeatedMeasuresANOVA()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Repeated Measures ANOVA...", Dimensions("3", "5"));
                Type(sheet, Values("8 7 9 6 8"), Values("10 9 11 9 10"), Values("12 10 13 11 12"));
                string report = Calculate(sheet);
                // "\n 1 5 " and "\n 3 5 " are the rows of columns 1 and 3, each with 5 values. The
                // subjects' 12.000 has 5 − 1 = 4 degrees of freedom, and the error 1.200 over (3 −
                // 1)(5 − 1) = 8 gives 0.150. F is the treatment sum of squares 40.133 over 2, that
                // is 20.067, divided by 0.150, which gives 133.778.
                Shows(report, "\n 1 5 ", "\n 3 5 ", "within subjects 12.000 4", "error 1.200 8 0.150", "F: 133.778");
            });
        }

        [Fact]
        public void ChiSquared()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Chi-Squared...", Dimensions("2", "3"));
                Type(sheet, Values("10 30 15"), Values("20 25 40"));
                // Degrees of freedom (2 − 1)(3 − 1) = 2.
                Shows(Calculate(sheet), "Chi-squared: 9.1428", "Degrees of Freedom:        2", "p:        0.0103");
            });
        }

        [Fact]
        public void FisherExactTest()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Fisher Exact Test");
                // Columns (1, 11) and (9, 3) form the same table as LibraryTests' Table(…, 1, 9,
                // 11, 3), so p matches its 0.002759.
                Type(sheet, Values("1 11"), Values("9 3"));
                Shows(Calculate(sheet), "p (two-tailed):       0.00276");
            });
        }

        [Fact]
        public void MannWhitney()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Mann-Whitney Test");
                Type(sheet, A, B);
                // B's six values take ranks 7 to 12 of the combined twelve, so T = 57, and U = 57
                // − 6·7/2 = 36.
                Shows(Calculate(sheet), "U:     36", "T:     57", "Pt:      0.0051");
            });
        }

        [Fact]
        public void Wilcoxon()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Wilcoxon Signed Rank Test");
                Type(sheet, Values("125 115 130 140 140 115 140 125 140 135"), Values("110 122 125 120 140 124 123 137 135 145"));
                // The differences are 15, −7, 5, 20, 0, −9, 17, −12, 5 and −10. The zero is
                // dropped, leaving n = 9. The two 5s share rank 1.5, so the positive ranks sum to
                // 7 + 1.5 + 9 + 8 + 1.5 = 27 and the negative ones to 3 + 4 + 6 + 5 = 18, and W =
                // 27 − 18 = 9.
                Shows(Calculate(sheet), "n:        9", "W:        9", "T+:       27.0", "T-:       18.0", "p:        0.6146");
            });
        }

        [Fact]
        public void KruskalWallis()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Kruskal-Wallis Test");
                Type(sheet, A, B, C);
                Shows(Calculate(sheet), "H: 12.1734", "p:        0.0023");
            });
        }

        [Fact]
        public void Friedman()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Friedman Test");
                Type(sheet, A, B, C);
                // Within each row, A ranks lowest in five rows, and the rank sums are 7, 18 and
                // 11. That gives 12/(6·3·4)·(49 + 324 + 121) − 3·6·4 = 10.333. Two p figures are
                // shown: the tabled level 0.0020 and 0.0057.
                Shows(Calculate(sheet), "(χ²r):      10.3333", "p <=      0.0020", "distribution):       0.0057");
            });
        }

        [Fact]
        public void CochranQ()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Cochran Q Test");
                Type(sheet, Values("1 1 0 1 1 0 1 1"), Values("0 1 0 0 1 0 0 1"), Values("0 0 0 1 0 0 0 1"));
                // This sheet's cells are BinaryTextBox, checked at the last typed cell.
                Assert.IsType<BinaryTextBox>(Cell(sheet, 2, 7));
                // The column totals are 6, 3 and 2, and the row totals square to a sum of 23, so Q
                // = 2·(3·49 − 11²)/(3·11 − 23) = 5.2.
                Shows(Calculate(sheet), "Q:       5.2000", "p:       0.0743");
            });
        }

        [Fact]
        public void CorrelationAndRegression()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Correlation and Regression...", Dimensions("2", "8"));
                Type(sheet, Values("1 2 3 4 5 6 7 8"), Values("2.1 3.9 6.2 7.8 10.1 12.2 13.8 16.1"));
                Shows(Calculate(sheet), "r:      0.99942", "Slope:      1.99762", "Y Intercept:      0.03571");
            });
        }

        /// <summary>
        /// Each item of the Tests menu has a letter of its own, so that its key opens it.
        /// </summary>
        [Fact]
        public void TestsMenuItemsHaveTheirOwnKeys()
        {
            WithMainWindow(main =>
            {
                List<char> keys = new List<char>();
                // Items[1] is taken to be the Tests menu. An item with no '&' gives IndexOf −1, so
                // its first letter is used as the key.
                foreach (ToolStripItem item in ((ToolStripMenuItem)main.MainMenuStrip.Items[1]).DropDownItems)
                    keys.Add(char.ToUpper(item.Text[item.Text.IndexOf('&') + 1]));
                // Any repeated letter makes the set smaller than the list.
                Assert.Equal(keys.Count, new HashSet<char>(keys).Count);
            });
        }

        [Fact]
        public void NewClearsTheSheet()
        {
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Kruskal-Wallis Test");
                Type(sheet, A, B);
                Button(sheet, "New").PerformClick();
                // New emptied a cell that had held a value, and Calculate on the emptied sheet
                // reports an error rather than a result.
                Assert.Equal("", Cell(sheet, 1, 5).Text);
                Shows(Calculate(sheet), "Spreadsheet Error");
            });
        }

        [Fact]
        public void OpenLoadsACsvFile()
        {
            // GetTempFileName creates the file, and each line joins row i of A, B and C with
            // commas.
            string path = Path.GetTempFileName();
            List<string> lines = new List<string>();
            for (int row = 0; row < A.Length; row++) lines.Add(A[row] + "," + B[row] + "," + C[row]);
            System.IO.File.WriteAllLines(path, lines);
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Kruskal-Wallis Test");
                Answer(() => Button(sheet, "Open").PerformClick(), File(path, "Open"));
                // An H equal to KruskalWallis typed in by hand shows the three file columns landed
                // in the sheet's three columns.
                Shows(Calculate(sheet), "H: 12.1734");
            });
        }

        [Fact]
        public void SaveWritesACsvThatOpenReadsBack()
        {
            // ChangeExtension turns "name.csv" into "name.table.csv", so both files share the
            // unique name.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv"), table = Path.ChangeExtension(path, ".table.csv");
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Descriptive Statistics");
                Type(sheet, A, Values("6.8 7.1"));
                Answer(() => Button(sheet, "Save").PerformClick(), File(path, "Save"));
                // The shorter column leaves an empty field after each comma, and values are
                // written as typed ("6.0", not "6").
                Assert.Equal(new[] { "5.1,6.8", "4.9,7.1", "6.2,", "5.8,", "6.0,", "5.5," }, System.IO.File.ReadAllLines(path));

                Form chiSquared = Menu(main, "Chi-Squared...", Dimensions("2", "2"));
                Type(chiSquared, Values("12 7"), Values("5 15"));
                Answer(() => Button(chiSquared, "Save").PerformClick(), File(table, "Save"));
                // The typed columns (12, 7) and (5, 15) are written row by row, so each line holds
                // one row across both columns.
                Assert.Equal(new[] { "12,5", "7,15" }, System.IO.File.ReadAllLines(table));

                Form reopened = Menu(main, "Descriptive Statistics");
                Answer(() => Button(reopened, "Open").PerformClick(), File(path, "Open"));
                // The second column reads back as n 2 with mean (6.8 + 7.1)/2 = 6.950.
                Shows(Calculate(reopened), "1 6 5.583 5.650", "2 2 6.950");
                Form reopenedTable = Menu(main, "Chi-Squared...", Dimensions("2", "2"));
                Answer(() => Button(reopenedTable, "Open").PerformClick(), File(table, "Open"));
                // 4.3221 is the corrected value LibraryTests gets for the same 2×2 table.
                Shows(Calculate(reopenedTable), "Chi-squared: 4.3221");
            });
        }

        /// <summary>
        /// A file with blank fields leaves gaps in the chi-squared grid: Save writes every value back
        /// in its place, the arrows move into the gaps, and a cancelled Save leaves the file alone.
        /// </summary>
        [Fact]
        public void ChiSquaredSheetKeepsTheGapsOfAFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv"), saved = Path.ChangeExtension(path, ".saved.csv");
            string[] lines = { "1,,7", ",,", "3,,9" };
            System.IO.File.WriteAllLines(path, lines);
            WithMainWindow(main =>
            {
                Form sheet = Menu(main, "Chi-Squared...", Dimensions("3", "3"));
                Answer(() => Button(sheet, "Open").PerformClick(), File(path, "Open"));
                Answer(() => Button(sheet, "Save").PerformClick(), File(saved, "Save"));
                // The blank fields come back in their places, including the all-blank middle row.
                Assert.Equal(lines, System.IO.File.ReadAllLines(saved));

                // Up from row 2 of column 0 heads into blank row 1, and Left from column 2 of row
                // 2 heads into blank column 1. Neither press may throw.
                Press(Cell(sheet, 0, 2), Keys.Up);
                Press(Cell(sheet, 2, 2), Keys.Left);
                // Both edits fill gaps, so a Save that went through would change the file.
                Cell(sheet, 0, 1).Text = "2";
                Cell(sheet, 1, 0).Text = "4";
                Answer(() => Button(sheet, "Save").PerformClick(), form => Button(form, "Cancel").PerformClick());
                // Cancel in the file dialog leaves the saved file as it was.
                Assert.Equal(lines, System.IO.File.ReadAllLines(saved));
            });
        }

        /// <summary>
        /// On the sheets whose rows are subjects, a blank cell among a column's values would pair the
        /// values below it with the wrong subjects: the sheet says so instead of calculating.
        /// </summary>
        [Fact]
        public void PairedSheetsRefuseABlankCellAmongTheValues()
        {
            WithMainWindow(main =>
            {
                // Each entry opens a fresh sheet, and the two with "..." answer a 2 × 4 dimensions
                // dialog.
                foreach (Func<Form> open in new Func<Form>[] { () => Menu(main, "Paired t-Test"), () => Menu(main, "Wilcoxon Signed Rank Test"),
                    () => Menu(main, "Friedman Test"), () => Menu(main, "Cochran Q Test"),
                    () => Menu(main, "Correlation and Regression...", Dimensions("2", "4")), () => Menu(main, "Spearman Rank Order...", Dimensions("2", "4")) })
                {
                    Form sheet = open();
                    // Splitting "1  0 1" on single spaces gives "1", "", "0", "1": a blank second
                    // cell with values below it. The second column has its blank third.
                    Type(sheet, Values("1  0 1"), Values("0 1  1"));
                    Shows(Calculate(sheet), "Spreadsheet Error");
                }
            });
        }

        [Fact]
        public void MistakesGetTheirMessages()
        {
            WithMainWindow(main =>
            {
                // Calculate on a sheet with nothing typed gives this error.
                Shows(Calculate(Menu(main, "Descriptive Statistics")), "SpreadsheetForm Error");

                Form paired = Menu(main, "Paired t-Test");
                Type(paired, A, Values("6.8 7.1"));
                // Columns of 6 and 2 values on the paired sheet give this message.
                Shows(Calculate(paired), "Insufficient Data");

                Form correlation = Menu(main, "Correlation and Regression...", Dimensions("2", "4"));
                Type(correlation, Values("1 2 3 4"), Values("2 4 6"));
                // Three y values against four x values give this error.
                Shows(Calculate(correlation), "SpreadsheetForm Error");

                List<string> said = new List<string>();
                Menu(main, "Chi-Squared...", form =>
                {
                    // The dialog's OK with 25 columns opens a message. Read keeps it and closes
                    // it, and the dialog is then cancelled.
                    Dimensions("25", "3", Read(said))(form);
                    Button(form, "Cancel").PerformClick();
                });
                Shows(said[0], "Dimensions Error");
                // After the refused size and Cancel, no chi-squared sheet became the active child.
                Assert.IsNotType<ChiSquaredForm>(main.ActiveMdiChild);
            });
        }
    }
}
