using System;
using System.Collections.Generic;

namespace ZaltaLix.Biostatistics
{
  /// <summary>
  /// Two groups of matched samples used for Wilcoxon Signed Rank Test.
  /// </summary>
  public class WilcoxonGroupsCollection: GroupsCollection
  {
    #region Methods
    /// <summary>
    /// Only two groups of equal size are accepted; the first is stored as is, and all rank
    /// statistics are computed when the second arrives.
    /// </summary>
    public override void Add(Group group)
    {
      if (group == null)
        throw new BiostatisticsException("group is a null reference.");

      // A null array or zero groups means this is the first group, so there is nothing to pair
      // with yet.
      if (groupsArray == null || this.k() == 0)
      {
        base.Add(group);
      }
      else if (this.k() == 1 && group.n() == groupsArray[0].n())
      {
        base.Add(group);

        // Each Rank is built with group 0 and rank 0; only the signed difference matters until
        // ranks are given below.
        List<Rank> list = new List<Rank>();
        // Compute the paired differences ignoring 0 differences.
        for (int i = 0; i < group.n(); i++)
        {
          // A zero difference is dropped, so iN counts only nonzero pairs; if every pair ties, iN
          // is 0 and every later sum stays 0.
          if (groupsArray[0][i] - groupsArray[1][i] != .0M)
            list.Add(new Rank(0, groupsArray[0][i] - groupsArray[1][i], .0M));
        }

        // Number of pairs not-already removed as ties.
        // Ties refers to the target values of each pair being identical;
        // therefore, these pairs are already ordered;
        // they have no effect on W, T+, T-.
        this.iN = list.Count;

        // Sort the list by absolute value.
        list.Sort(Rank.CompareRanksByAbsoluteValues);

        // Give the ranks to the elements of the list.
        for (int i = 0; i < list.Count; i++)
          list[i] = new Rank(list[i].iGroup, list[i].decValue, (decimal)(i + 1));

        // Now adjust for ties.
        this.iTieAdjustment = Rank.AdjustTies(ref list);

        // Ranks are given by absolute value, so the sign of the difference is moved onto the rank
        // here; W then becomes the signed rank sum.
        for (int i = 0; i < list.Count; i++)
        {
          if (list[i].decValue < .0M)
            list[i] = new Rank(list[i].iGroup, list[i].decValue, -list[i].decRank);
        }

        // Sum the ranks.
        this.decW = .0M;
        // T- is built from the negated negative ranks, so both T+ and T- are positive; for ranks
        // +1, -2, +3 this gives T+ = 4, T- = 2, W = 2.
        this.decTminus = .0M;
        this.decTplus = .0M;
        foreach (Rank iRank in list)
        {
          decimal decRank = iRank.decRank;
          decimal decValue = iRank.decValue;
          if (decValue > .0M)
            this.decTplus += decRank;
          else
            this.decTminus += -decRank;
          this.decW += decRank;
        }
        // W is kept as a magnitude so the z-scores below do not depend on which group was added
        // first.
        this.decW = DecMath.Abs(this.decW);

        // This uses iN, the count of nonzero differences, so pairs dropped as ties never widen the
        // spread; for n = 4 this gives 4*5*9 = 180.
        decimal decN2 = (decimal)(this.n() * (this.n() + 1) * (2 * this.n() + 1));
        decimal decTest1 = decN2 / 6.0M;
        decimal decTestTieAdjust = ((decimal)this.iTieAdjustment) / 12.0M;
        // The tie term is subtracted from the variance before the root, so enough ties lower the
        // standard deviation of W; for n = 4 with no ties the variance is 30.
        decimal decSDw = decTest1 - decTestTieAdjust;
        this.decStandardDeviationW = DecMath.Sqrt(decSDw);

        decimal decTestTieAdjust2 = ((decimal)this.iTieAdjustment) / 2.0M;
        // Variance of T+ is a quarter of that of W; for n = 4 with no ties this is 180 / 24 = 7.5.
        decimal decSDt = (decN2 - decTestTieAdjust2) / 24.0M;
        this.decStandardDeviationT = DecMath.Sqrt(decSDt);
      }   // END OF if (this.k() == 1 && groupsArray[0].n() == group.n())
      else
      {
        // The throws only cover a second group of a different size or a third group; every other
        // case returns with the collection unchanged.
        if (this.k() == 1 && group.n() != groupsArray[0].n())
        {
          throw new BiostatisticsException("WilcoxonGroupsCollection Groups must have equal sizes.");
        }
        // Adding group to a Collection that alreaady contains 
        // more than one group.
        if (this.k() > 1)
        {
          throw new BiostatisticsException("Addition of Group to WilcoxonGroupsCollection that contains more than 1 Group.");
        }
      }
    }

    /// <summary>
    /// Gets the critical value from tables for display or test purposes.
    /// 0.05 is formated mathematically, 0.05, but infering a TWO-TAILED p value.
    /// 0.1 is formated mathematically, 0.01, but infering a TWO-TAILED p value.
    /// So, it can really be thought of as (p=0.05) or P = (0.05).
    /// NOTE: Gibbons goes further by suggesting interpolation between 40 and 50
    /// and then extrapolation beyond 50.
    /// Should he have mentioned interpolation <40 or extrapolation >50
    /// we may have considered extrapolation for <4 and interpolation for >50.
    /// </summary>
    public decimal CriticalValue()
    {
      // Index 1 is read without checking the array length, so calling this before a second group
      // is added may throw an index error rather than this message.
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");

      // Table rows start at n = 4 and end at n = 55, so row n - 4 is used; n counts only nonzero
      // differences, not the entered pairs.
      if (this.n() < 4 || this.n() > 55)
        throw new BiostatisticsException("n() outside the range of the critical values table.");

      // The smaller of T+ and T- is compared with the table, since a smaller value means a more
      // extreme result.
      decimal decTdash;
      if (this.decTplus < this.decTminus)
        decTdash = this.decTplus;
      else
        decTdash = this.decTminus;

      // Column 1 pairs with alpha 0.2; a T above that entry falls outside the table, so the test
      // reports a large p.
      if (this.CriticalValues[this.n() - 4, 1] < decTdash &&
          this.CriticalValues[this.n() - 4, 1] != null)
        throw new BiostatisticsException("p > 0.5");

      // IMPORTANT to do this case first to enable the following loop
      // to simply test for table missings.
      if (this.CriticalValues[this.n() - 4, 1] == decTdash &&
          this.CriticalValues[this.n() - 4, 1] != null)
        return .5M;  // p = 0.5

      // Test for table missings.
      short i;
      // Each row lists columns in order of falling alpha and ends in nulls for small n; this finds
      // the first null column.
      for (i = 3; i < 9; i++)
      {
        if (this.CriticalValues[this.n() - 4, i] == null)
        {
          break;
        }
      }

      // From what we discovered above regarding table missings,
      // work backwards.
      for (short s = (short)(i - 1); s > 0; s--)
      {
        // Going from the smallest alpha back up, the first entry not below T gives the strongest
        // level the data reach.
        if (decTdash <= this.CriticalValues[this.n() - 4, s] &&
            this.CriticalValues[this.n() - 4, s] != null)
          return this.alphas[s];
      }
      // Reached only when T exceeds every non-null entry; column 0, with alpha 0, is never tested.
      throw new BiostatisticsException("Error in computation of critical value.");
    }      // END OF CriticalValue()

    /// <summary>
    /// Mean of T+ under the null hypothesis; for n = 4 this gives 4*5/4 = 5.
    /// </summary>
    public decimal MuT()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");

      decimal decN = ((decimal)(this.n() * (this.n() + 1)));
      return decN / 4.0M;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Counts only pairs whose difference is nonzero, so it can be smaller than the size of either
    /// group.
    /// </summary>
    public int n()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");

      return this.iN;
    }

    public decimal p()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");
      return Distributions.ProbabilityZ(this.Zw());
    }

    public decimal pUncorrected()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");
      return Distributions.ProbabilityZ(this.ZwUncorrected());
    }

    public decimal StandardDeviationW()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");
      return this.decStandardDeviationW;
    }

    public decimal StandardDeviationT()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");
      return this.decStandardDeviationT;
    }

    public decimal Tminus()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");
      return this.decTminus;
    }

    public decimal Tplus()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");
      return this.decTplus;
    }

    public int W()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");

      // Convert.ToInt32 rounds, so a W ending in .5 from tied ranks loses its half.
      return Convert.ToInt32(this.decW);
    }

    public decimal Zt()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");
      // Only T+ is used; the absolute value makes the result the same as with T-, since T+ + T- =
      // 2*MuT.
      decimal decTDiff = DecMath.Abs(Tplus() - MuT());
      decimal decResult;
      try
      {
        // The 0.5 continuity correction; with no nonzero pairs the standard deviation is 0 and the
        // division throws, wrapped below.
        decResult = (decTDiff - 0.5M) / this.StandardDeviationT();
      }
      catch (Exception e)
      {
        throw new BiostatisticsException(e.Source + ": " + e.Message, e);
      }

      return decResult;
    }

    public decimal ZtUncorrected()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");
      decimal decTDiff = DecMath.Abs(Tplus() - MuT());
      decimal decResult;
      try
      {
        decResult = decTDiff / this.StandardDeviationT();
      }
      catch (Exception e)
      {
        throw new BiostatisticsException(e.Source + ": " + e.Message, e);
      }

      return decResult;
    }

    public decimal Zw()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");
      // Uses the untied variance n(n+1)(2n+1)/6, not the tie-adjusted StandardDeviationW.
      decimal decW = DecMath.Abs((decimal)this.W()) - 0.5M;
      decimal decTest1 = (decimal)(this.n() * (this.n() + 1) * (2 * this.n() + 1)) / 6.0M;
      decimal decTest = DecMath.Sqrt(decTest1);
      decimal decResult;
      try
      {
        decResult = decW / decTest;
      }
      catch (Exception e)
      {
        throw new BiostatisticsException(e.Source + ": " + e.Message, e);
      }

      return decResult;
    }

    public decimal ZwUncorrected()
    {
      if (this.groupsArray == null || this.groupsArray[0] == null || this.groupsArray[1] == null)
        throw new BiostatisticsException("groupsArray not complete.");
      decimal decW = DecMath.Abs((decimal)this.W());
      decimal decTest1 = (decimal)(this.n() * (this.n() + 1) * (2 * this.n() + 1)) / 6.0M;
      decimal decTest = DecMath.Sqrt(decTest1);
      decimal decResult;
      try
      {
        decResult = decW / decTest;
      }
      catch (Exception e)
      {
        throw new BiostatisticsException(e.Source + ": " + e.Message, e);
      }

      return decResult;
    }
    #endregion

    #region Variables
    private decimal decW;
    private decimal decTplus;
    private decimal decTminus;
    private int iTieAdjustment;
    private decimal decStandardDeviationW;
    private decimal decStandardDeviationT;
    private int iN;
    // Critical values (Appendix 1.10)
    private readonly decimal[] alphas = new decimal[]
    {
      .0M, .2M, .1M, .05M, .02M, .01M,
      .005M, .002M, .001M
    };
    /// <summary>
    /// Rows are n = 4 to 55; columns line up with alphas, and column 0 pairs with alpha 0. A null
    /// cell means the table gives no value at that level (for n = 55, none at 0.001).
    /// </summary>
    private readonly short?[,] CriticalValues = new short?[,]
      {
        { 0, 9, null, null, null, null, null, null, null },
        { 2, 10, 8, null, null, null, null, null, null },
        { 4, 12, 10, 6, null, null, null, null, null },
        { 6, 13, 11, 8, null, null, null, null, null },
        { 8, 17, 14, 11, 6, 3, null, null, null },
        { 11, 21, 17, 14, 9, 5, 3, 1, null },
        { 14, 26, 21, 17, 12, 7, 5, 2, 0 },
        { 17, 30, 25, 20, 15, 10, 7, 4, 2 },
        { 21, 36, 30, 24, 18, 13, 9, 6, 4 },
        { 26, 41, 35, 28, 21, 16, 12, 8, 6 },
        { 30, 47, 40, 33, 25, 19, 15, 11, 8 },
        { 36, 54, 46, 38, 30, 23, 18, 14, 11 },
        { 41, 60, 52, 43, 35, 28, 22, 17, 13 },
        { 47, 68, 59, 49, 40, 32, 26, 21, 16 },
        { 54, 75, 66, 56, 46, 37, 31, 25, 20 },
        { 60, 83, 73, 62, 52, 43, 36, 30, 24 },
        { 68, 92, 81, 69, 59, 49, 41, 35, 28 },
        { 75, 101, 90, 77, 66, 56, 47, 40, 33 },
        { 83, 110, 098, 85, 73, 62, 53, 46, 38 },
        { 92, 120, 107, 93, 81, 69, 60, 52, 44 },
        { 101, 130, 117, 102, 90, 77, 67, 59, 50 },
        { 110, 141, 127, 111, 98, 85, 74, 66, 56 },
        { 120, 152, 137, 120, 107, 93, 83, 73, 63 },
        { 130, 163, 148, 130, 117, 102, 91, 81, 71 },
        { 141, 175, 159, 141, 127, 111, 100, 90, 79 },
        { 152, 188, 171, 153, 137, 120, 109, 98, 87 },
        { 163, 201, 183, 165, 148, 130, 118, 107, 96 },
        { 175, 214, 195, 177, 159, 141, 128, 117, 104 },
        { 188, 228, 208, 189, 171, 153, 138, 127, 114 },
        { 201, 242, 222, 202, 183, 165, 150, 137, 124 },
        { 214, 256, 235, 214, 195, 177, 163, 148, 134 },
        { 228, 271, 250, 229, 208, 189, 174, 159, 145 },
        { 242, 287, 264, 243, 222, 202, 186, 171, 157 },
        { 256, 303, 279, 257, 235, 214, 198, 183, 167 },
        { 271, 319, 295, 271, 250, 229, 211, 195, 179 },
        { 287, 336, 311, 286, 264, 243, 224, 208, 190 },
        { 303, 353, 327, 302, 279, 257, 238, 221, 203 },
        { 319, 371, 344, 319, 295, 271, 252, 234, 216 },
        { 336, 389, 361, 336, 311, 286, 266, 248, 230 },
        { 353, 408, 379, 353, 327, 302, 281, 262, 242 },
        { 371, 427, 397, 370, 344, 319, 296, 277, 256 },
        { 389, 446, 415, 387, 361, 336, 312, 292, 270 },
        { 408, 466, 434, 405, 379, 353, 328, 307, 284 },
        { 427, 476, 453, 424, 397, 371, 345, 323, 300 },
        { 446, 507, 473, 444, 415, 389, 362, 339, 316 },
        { 466, 529, 494, 463, 434, 407, 379, 356, 332 },
        { 485, 549, 514, 483, 453, 426, 397, 373, 348 },
        { 507, 569, 536, 503, 473, 444, 416, 390, 364 },
        { 529, 589, 557, 523, 494, 463, 434, 408, 380 },
        { 550, 610, 579, 545, 514, 483, 454, 425, 396 },
        { 570, 632, 600, 566, 536, 503, 473, 443, 413 },
        { 593, 656, 623, 586, 557, 523, 493, 460, null }
      };
    #endregion
  }   // END OF WilcoxonGroupsCollection
}
