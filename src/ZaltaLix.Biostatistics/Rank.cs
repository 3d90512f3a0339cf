/*
 * Pairs a value with its group index and rank for rank-based tests, and provides tie averaging and
 * two sort comparisons over lists of these entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaltaLix.Biostatistics
{
    public struct Rank
    {
        public int iGroup;
        public decimal decValue;
        public decimal decRank;

        public Rank(int iGrp, decimal decVal, decimal decRnk)
        {
            this.iGroup = iGrp;
            this.decValue = decVal;
            this.decRank = decRnk;
        }

        /// <summary>
        /// For every value shared by t entries, gives each of those entries the mean of their ranks
        /// and adds (t − 1)t(t + 1) to the returned correction. Three entries ranked 2, 3 and 4 on
        /// one value all become 3 and add 2 × 3 × 4 = 24. With no ties the result is 0.
        /// </summary>
        public static int AdjustTies(ref List<Rank> lstRanks)
        {
            //---Adjust Ranks for Ties
            int iTieCorrectionFactor = 0;

            List<decimal> lstValues = new List<decimal>();

            foreach (Rank rnk in lstRanks) {
                if (!lstValues.Contains(rnk.decValue))
                    lstValues.Add(rnk.decValue);
            }

            foreach (decimal decValue in lstValues) {
                int iNumEquallyRanked = 0;
                decimal decTotalTies = 0M;

                foreach (Rank rnk in lstRanks) {
                    if (rnk.decValue == decValue) {
                        iNumEquallyRanked++;
                        decTotalTies += rnk.decRank;
                    }
                }

                if (iNumEquallyRanked > 1) {
                //---Change ranks to averages
                    for (int i = 0; i < lstRanks.Count(); i++) {
                        if (lstRanks[i].decValue == decValue)
                            lstRanks[i] = new Rank(lstRanks[i].iGroup, lstRanks[i].decValue,
                                decTotalTies / (decimal)iNumEquallyRanked);
                    }

                    iTieCorrectionFactor += (iNumEquallyRanked - 1) *
                        iNumEquallyRanked * (iNumEquallyRanked + 1);
                }
            }

            return iTieCorrectionFactor;
        }

        /// <summary>
        /// Matches Comparison&lt;Rank&gt;, so it can be passed to List&lt;Rank&gt;.Sort; it orders
        /// by value, ascending.
        /// </summary>
        public static int CompareRanks(Rank x, Rank y)
        {
            return x.decValue.CompareTo(y.decValue);
        }

        /// <summary>
        /// Orders by magnitude, so −3 and 3 compare equal.
        /// </summary>
        public static int CompareRanksByAbsoluteValues(Rank x, Rank y)
        {
            decimal decXAbsValue = DecMath.Abs(x.decValue);
            decimal decYAbsValue = DecMath.Abs(y.decValue);

            return decXAbsValue.CompareTo(decYAbsValue);
        }
    }
}
