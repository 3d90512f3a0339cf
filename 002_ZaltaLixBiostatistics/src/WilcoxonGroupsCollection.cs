using System.Windows.Forms;

namespace ZaltaLix.Biostatistics {
    public partial class WilcoxonGroupsCollection : GroupsCollection {
        #region Private members
        decimal decW;
        decimal decTplus;
        decimal decTminus;
        int iTieAdjustment;
        decimal decStandardDeviationW;
        decimal decStandardDeviationT;
        int iN;
        /// <summary>
        /// Ordered from least to most strict; the order has to stay in step with the critical value
        /// columns.
        /// </summary>
        readonly decimal[] alphas = {0.05m, 0.01m, 0.001m, 0.0001m, 0.00001m, 0.000001m, 0.0000001m};
        /// <summary>
        /// Rows are indexed by sample size and columns match the alphas array by position, so
        /// column 0 is the 5% level. A null cell means no critical value exists at that level for
        /// that row's sample size.
        /// </summary>
        readonly short?[,] CriticalValues = new short?[11, 7] {
      { 0,    null, null,  null,   null,   null,   null   },
      { 1,    null, null,  null,   null,   null,   null   },
      { 0,    null, null,  null,   null,   null,   null   },
      { 3,    null, null,  null,   null,   null,   null   },
      { 5,    0,    null,  null,   null,   null,   null   },
      { 8,    1,    null,  null,   null,   null,   null   },
      { 10,   2,    0,     null,   null,   null,   null   },
      { 13,   4,    2,     0,      null,   null,   null   },
      { 17,   6,    3,     2,      0,      null,   null   },
      { 21,   9,    5,     3,      2,      0,      null   },
      { 25,   12,   7,     5,      3,      2,      0      }
    };
    #endregion Private members
    }
}
