/*
 * Dimensions dialog for a repeated measures ANOVA that reuses the chi-squared dimensions form. It
 * sets limits of 20 columns and 200 rows on load and resizes the rows box to take up to three
 * digits.
 */
namespace ZaltaLix.Biostatistics.WindowsForms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class RepeatedMeasuresANOVADimensionsForm : ChiSquaredDimensionsForm
    {
        private System.ComponentModel.IContainer components;

        public RepeatedMeasuresANOVADimensionsForm()
        {
            this.InitializeComponent();
        }

        public RepeatedMeasuresANOVADimensionsForm(SpreadsheetDimensions sd) : base(sd)
        {
            this.InitializeComponent();
            // This replaces the title set by InitializeComponent; the parameterless constructor
            // keeps that earlier title.
            this.Text = "Repeated Measure ANOVA Dimensions";
            this.tbRows.Size = new Size(32, 23);
        }

        private void RepeatedMeasuresANOVADimensionsForm_Load(object sender, EventArgs e)
        {
            base.byColumnsMaximum = 20;
            base.byRowMaximum = 200;
            // Three digits are enough for the 200-row maximum.
            this.tbRows.MaxLength = 3;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.AutoScaleDimensions = new SizeF(9f, 16f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(345, 196);
            base.Name = "RepeatedMeasuresANOVADimensionsForm";
            this.Text = "Repeated Measures ANOVA Dimensions";
            base.Load += new EventHandler(this.RepeatedMeasuresANOVADimensionsForm_Load);
            base.ResumeLayout(false);
        }
    }
}
