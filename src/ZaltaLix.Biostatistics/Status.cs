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
    Undetermined,

    /// <summary>
    /// The states the data-entry sheets' validators give a column: a column with no values,
    /// one that is usable, one with too few values (its message already shown), and the
    /// outcomes that tell a sheet to go on, to stop or that the check failed.
    /// </summary>
    GROUP_UNINITIALIZED,
    GROUP_VALID,
    GROUP_INPUT_ERROR,
    VALID_DATA_AND_CALCULATED,
    EMPTY,
    SUCCESS,
    RETURN,
    FAILURE,
    Valid
  }    // END OF enum Status

  #endregion

  #region Delegates
  /// <summary>
  /// Checks a column of text boxes at columnIndex and returns its data with a Status.
  /// </summary>
  public delegate ColumnData GroupValidatorDelegateClass(TextBox[] textBoxesArray, int columnIndex);
  #endregion
}
