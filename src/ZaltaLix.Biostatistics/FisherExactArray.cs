/*
 * Computes a two-sided Fisher exact p for the 2x2 observed counts of the inherited table. p()
 * passes the four cells to FisherProbability. FisherProbability reorders the table, sums the
 * one-tail hypergeometric probabilities, then adds tables from the opposite tail that are no more
 * likely than the observed one. LogFactorial supplies every term as a sum of logarithms.
 */
using System;

namespace ZaltaLix.Biostatistics
{
  /// <summary>
  /// Fisher's exact test on a 2x2 table.
  /// </summary>
  public class FisherExactArray: ChiSquaredArray
  {
    #region Constructors
    public FisherExactArray() : base(2, 2)
    {
    }    // END OF FisherExactArray() constructor.
    #endregion

    #region Methods
    public override Decimal p()
    {
      // Cells go in row order a11, a12, a21, a22, each cast to ushort.
      return FisherProbability((ushort)outcomesArray[0, 0].iObserved, (ushort)outcomesArray[0, 1].iObserved,
        (ushort)outcomesArray[1, 0].iObserved, (ushort)outcomesArray[1, 1].iObserved);
    }     // END OF p()

    private decimal FisherProbability(ushort uA1, ushort uB1, ushort uA2, ushort uB2)
    {
      int[,] iA = new int[2, 2];
      int[,] iS = new int[2, 2];
      int[] row = new int[2];
      int[] col = new int[2];
      int n, i, j, Q, P;
      decimal probA, prob, ss;
      ushort[,] u = new ushort[2, 2];
      ss = .0M;
      u[0, 0] = uA1;
      u[0, 1] = uB1;
      u[1, 0] = uA2;
      u[1, 1] = uB2;
      n = 0;
      for (i = 0; i < 2; i++)
      {
        for (j = 0; j < 2; j++)
        {
          iA[i, j] = u[i, j];
          n += iA[i, j];
        }
      }

      // Determine the sign of a11*a22-a12*a21
      if (iA[0, 0] * iA[1, 1] - iA[0, 1] * iA[1, 0] <= 0)
      {
        if (iA[0, 0] < iA[1, 1])
        {
          Q = 1;
          P = 1;
        }
        else
        {
          Q = 2;
          P = 2;
        }
      }
      else
      {
        if (iA[0, 1] < iA[1, 0])
        {
          Q = 1;
          P = 2;
        }
        else
        {
          Q = 2;
          P = 1;
        }
      }

      // A double swap keeps a11*a22 - a12*a21, while a single swap negates it. Each branch
      // therefore leaves iS with that value at or below zero, so lowering iS[0,0] with fixed
      // margins moves further into the observed table's own tail.
      if (Q == 1 && P == 1)
      {
        iS[0, 0] = iA[0, 0];
        iS[0, 1] = iA[0, 1];
        iS[1, 0] = iA[1, 0];
        iS[1, 1] = iA[1, 1];
      }
      else if (Q == 1 && P == 2)
      {
        iS[0, 0] = iA[0, 1];
        iS[0, 1] = iA[0, 0];
        iS[1, 0] = iA[1, 1];
        iS[1, 1] = iA[1, 0];
      }
      else if (Q == 2 && P == 1)
      {
        iS[0, 0] = iA[1, 0];
        iS[0, 1] = iA[1, 1];
        iS[1, 0] = iA[0, 0];
        iS[1, 1] = iA[0, 1];
      }
      else if (Q == 2 && P == 2)
      {
        iS[0, 0] = iA[1, 1];
        iS[0, 1] = iA[1, 0];
        iS[1, 0] = iA[0, 1];
        iS[1, 1] = iA[0, 0];
      }

      for (i = 0; i < 2; i++)
      {
        row[i] = iS[i, 0] + iS[i, 1];
        col[i] = iS[0, i] + iS[1, i];
      }

      // Compute the constant probability, kept as a log so that large margins stay in range.
      probA = LogFactorial(row[0]) + LogFactorial(row[1]) +
        LogFactorial(col[0]) + LogFactorial(col[1]) - LogFactorial(n);

      decimal prob0 = .0M;
      prob = .0M;
      // Each term is the hypergeometric probability of the table with iS[0,0] lowered by i. For
      // [[1,3],[3,1]]: i=0 gives 0.2286, kept as prob0, and i=1 gives 0.0143.
      for (i = 0; i <= iS[0, 0]; i++)
      {
        prob = DecMath.Exp(probA - (LogFactorial(iS[0, 0] - i) + LogFactorial(iS[0, 1] + i) +
          LogFactorial(iS[1, 0] + i) + LogFactorial(iS[1, 1] - i)));
        if (i == 0)
          prob0 = prob;
        ss += prob;
      }

      // The scan starts at the far extreme, where iS[0,0] is raised by the smaller off-diagonal
      // cell, and steps back. It adds each table no likelier than prob0 and stops at the first
      // likelier one.
      if (iS[0, 1] > iS[1, 0])
        i = iS[1, 0];
      else
        i = iS[0, 1];
      while (i != 0 && prob <= prob0)
      {
        prob = DecMath.Exp(probA - (LogFactorial(iS[0, 0] + i) + LogFactorial(iS[0, 1] - i) +
          LogFactorial(iS[1, 0] - i) + LogFactorial(iS[1, 1] + i)));
        if (prob <= prob0)
          ss += prob;
        i--;
      }
      return ss;
    }      // END OF FisherProbability()

    /// <summary>
    /// Returns ln f! as a sum of ln i. Any f at or below zero gives 0, and each call does f steps.
    /// </summary>
    private decimal LogFactorial(int f)
    {
      decimal result = .0M;
      for (int i = 1; i <= f; i++)
        result += DecMath.Log(i);
      return result;
    }     // END OF LogFactorial()
    #endregion
  }      // END OF FisherExactArray
}
