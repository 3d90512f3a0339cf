/*
 * Computes Cochran's Q for a set of groups of equal length, where position n in every group is
 * treated as one row and summed as an int. Add keeps every group the same size. G totals each
 * group, B totals each row across groups, and Q combines both. p passes Q and k - 1 degrees of
 * freedom to the chi-squared distribution. G, B and DegreesOfFreedom each reject a null array,
 * fewer than two groups or empty data before computing.
 */
namespace ZaltaLix.Biostatistics
{
    /// <summary>
    /// The <see cref="CochranQGroupsCollection">CochranQGroupsCollection</see> assists in Cochran's 
    /// Q test calculations.
    /// </summary>
    public class CochranQGroupsCollection : GroupsCollection
    {
        #region constructors

        /// <summary>
        /// Costructs an empty <see cref="CochranQGroupsCollection">CochranQGroupsCollection</see> instance.
        /// </summary>
        public CochranQGroupsCollection()
        {
        }

        /// <summary>
        /// Constructs a <see cref="CochranQGroupsCollection">CochranQGroupsCollection</see> instance that is a 
        /// copy of the <c>GroupList</c>instance called "lstGroups".
        /// </summary>
        public CochranQGroupsCollection(System.Collections.Generic.List<Group> groups) : base(groups)
        {
        }
        #endregion

        #region methods
        /// <summary>
        /// Adds a <see cref="Group">Group</see> enstance to a 
        /// <see cref="CochranQGroupsCollection">CochranQGroupsCollection</see> instance.
        /// </summary>
        public override void Add(Group group)
        {
            if (group == null) throw new BiostatisticsException("group is a null reference.");
            if (group.n() == 0) throw new BiostatisticsException("group has no members.");

            // Only the incoming group is compared with those already held, so a size mismatch is
            // caught before base.Add; the first group sets the size every later one must match.
            if (groupsArray != null && k() > 0)
            {
                // The number of people in each group must be the same.
                for (int i = 0; i < k(); ++i)
                {
                    if (group.n() != groupsArray[i].n()) throw new BiostatisticsException("Group sizes do not match.");
                }
            }

            base.Add(group);
        }


        /// <summary>
        /// Row totals: B[n] is the sum of position n over all groups, each value truncated by the
        /// int cast. With groups [1,1], [1,0], [0,0], B is [2,1].
        /// </summary>
        public int[] B()
        {
            if (groupsArray == null) throw new BiostatisticsException ("groupsArray is a null reference.");

            if (k() < 2) throw new BiostatisticsException ("CochranQGroupsCollection contains fewer than two Groups.");

            if (N() == 0) throw new BiostatisticsException ("CochranQGroupsCollection contains no data.");

            int[] B = new int [N()];

            for (int n = 0; n < N(); ++n)
            {
                B[n] = 0;

                for (int i = 0; i < k(); ++i)
                {
                    B[n] += (int) groupsArray[i][n];
                }
            }

            return B;
        }
        
        
        /// <summary>
        /// Gets an CochranQGroupsCollection instance's degrees of freedom.
        /// </summary>
        public int DegreesOfFreedom()
        {
            if (groupsArray == null) throw new BiostatisticsException("groupsArray is a null reference.");
            if (k() < 2) throw new BiostatisticsException("CochranQGroupsCollection contains fewer than two Groups.");
            if (N() == 0) throw new BiostatisticsException("CochranQGroupsCollection contains no data.");

            return k() - 1;
        }


        /// <summary>
        /// Column totals: G[i] sums every row of group i, giving [2,1,0] for the groups in the B
        /// example.
        /// </summary>
        public int[] G()
        {
            if (groupsArray == null) throw new BiostatisticsException("groupsArray is a null reference.");

            if (k() < 2) throw new BiostatisticsException("CochranQGroupsCollection contains fewer than two Groups.");

            if (N() == 0) throw new BiostatisticsException("CochranQGroupsCollection contains no data.");

            int[] G = new int [k()];

            for (int i = 0; i < k(); ++i)
            {
                G[i] = 0;

                for (int n = 0; n < N(); ++n)
                {
                    G[i] += (int) groupsArray[i][n];
                }
            }

            return G;
        }


        /// <summary>
        /// The row count is read from the first group, which Add keeps equal to every other group's
        /// size.
        /// </summary>
        public int N()
        {
            if (groupsArray == null) return 0;

            return groupsArray[0].n();
        }


        /// <summary>
        /// Returns a <see cref="CochranQGroupsCollection">CochranQGroupsCollection</see> instance's "p" (probability) value.
        /// </summary>
        public decimal p()
        {
            // The decimal Q goes through double for the chi-squared call, and the result is cast
            // back to decimal.
            return ((decimal) Distributions.ProbabilityChiSq((double)Q(), DegreesOfFreedom()));
        }


        /// <summary>
        /// Q = (k - 1)(ΣG² - (ΣG)²/k) / (ΣB - ΣB²/k), where ΣG and ΣB are both the grand total of
        /// all values. With the B example and k = 3, the numerator is 2 × (5 - 9/3) = 4 and the
        /// denominator is 3 - 5/3 = 4/3, so Q = 3.
        /// </summary>
        public decimal Q()
        {
            int[] g = G();
            int[] b = B();

            decimal sumG_Square = 0.0m;

            for (int i = 0; i < k(); ++i)
            {
                sumG_Square += g[i] * g[i];
            }

            decimal sumG_all = 0.0m;

            for (int i = 0; i < k(); ++i)
            {
                sumG_all += g[i];
            }

            decimal sumG_allSquareOverK = (sumG_all * sumG_all) / k();

            decimal numerator = (k() - 1) * (sumG_Square - sumG_allSquareOverK);

            decimal sumB_all = 0.0m;

            for (int n = 0; n < N(); ++n)
            {
                sumB_all += b[n];
            }

            decimal sumB_Square = 0.0m;

            for (int n = 0; n < N(); ++n)
            {
                sumB_Square += b [n] * b [n];
            }

            decimal sumB_SquareOverK = sumB_Square / k();

            // This is zero when each B[n] is either 0 or k, and the decimal division below then
            // throws DivideByZeroException, which is not wrapped here.
            decimal denominator = sumB_all - sumB_SquareOverK;

            decimal Q = numerator / denominator;

            return Q;
        }


        #endregion
    }
}
