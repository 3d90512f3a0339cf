using System.Windows.Forms;

namespace ZaltaLix.Biostatistics
{
  #region Enums
  /// <summary>
  /// For Disposition of columns when creating ColumnData.
  /// </summary>
  public enum Status
  {
    /// <summary>
    /// Input Group contains only one element.
    /// This would represent an input error.
    /// </summary>
    OneElement = 0,

    /// <summary>
    /// Input Group contains only two elements.
    /// This could be considered an input error, but 
    /// tests at this level will branch to two-element tests.
    /// </summary>
    TwoElements,

    /// <summary>
    /// Input Group contains >2 and <4 elements.
    /// This is not an input error.
    /// </summary>
    MoreThanTwoElements,

    /// <summary>
    /// Input Group contains no elements.
    /// </summary>
    Empty,

    /// <summary>
    /// In the case of a Wilcoxon Two-sample Test,
    /// the values are fewer than three. 
    /// </summary>
    FewerThanThree,

    /// <summary>
    /// Input is valid.
    /// </summary>
    OK,

    /// <summary>
    /// Default before a column has been checked.
    /// </summary>
    Undetermined
  }    // END OF enum Status

  #endregion

  #region Delegates
  /// <summary>
  /// Checks a column of text boxes at columnIndex and returns its data with a Status.
  /// </summary>
  public delegate ColumnData GroupValidatorDelegateClass(TextBox[] textBoxesArray, int columnIndex);
  #endregion
}
