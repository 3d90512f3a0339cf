using System.Collections.Generic;

namespace ZaltaLix.Biostatistics
   {
   /// <summary>
   /// Slightly specialized collection of groups.
   /// Its Add method forbids more than 20 groups.
   /// </summary>
   public class KruskalWallisGroupsCollection : GroupsCollection
      {
      /// <summary>
      /// total of N in all groups
      /// </summary>
      private int iN;
      /// <summary>
      /// formula H test statistic calculated by Initialize
      /// </summary>
      private decimal decH;
      /// <summary>
      /// H corrected for ties
      /// </summary>
      private decimal decHc;
      /// <summary>
      /// correction for ties
      /// </summary>
      private decimal decCorrection;

      /// <summary>
      /// sums of ranks per group, publicly readable
      /// </summary>
      public decimal[] R;

      /// <summary>
      /// parameterless constructor
      /// </summary>
      public KruskalWallisGroupsCollection() : base()
         {
         }

      /// <summary>
      /// new collection from list
      /// </summary>
      public KruskalWallisGroupsCollection(List<Group> groups)
         : base(groups)
         {
         // As in Add, the statistic is computed once there are two groups.
         if (k() > 1)
            Initialize();
         }

      /// <summary>
      /// Groups can be added only until there are 20 groups.
      /// One can cause an exception by trying a 21st.
      /// </summary>
      override public void Add(Group group)
         {
         // overriden Add to initialize on the second add
         if (group == null)
            throw new BiostatisticsException("group is a null reference.");
         // More than 19 groups means 20 are already held.
         if (groupsArray != null && k() > 19)
            throw new BiostatisticsException("Addition of Group to a full KruskalWallisGroupsCollection.");
         // Empty groups are refused because each group's rank sum is divided by its size in
         // Initialize.
         if (group.n() == 0)
            throw new BiostatisticsException("Group has no members.");
         if (groupsArray == null || k() < 20)
            {
            base.Add(group);
            // Initialize throws with fewer than two groups, so the statistic is first computed on
            // the second Add and recomputed on each later one.
            if (groupsArray != null && k() > 1)
               Initialize();
            }
         }

      /// <summary>
      /// Adds the groups one by one through Add, so the 20-group limit holds and the statistic is
      /// recomputed.
      /// </summary>
      override public void AddRange(List<Group> groups)
         {
         if (groups == null)
            throw new BiostatisticsException("groups is a null reference.");
         foreach (Group group in groups)
            Add(group);
         }

      /// <summary>
      /// set the fields
      /// </summary>
      private void Initialize()
         {
         if (groupsArray == null)
            throw new BiostatisticsException("groupsArray contains no Groups");
         if (k() < 2)
            throw new BiostatisticsException("Fewer than 2 Groups for Kruskal-Wallis Test.");
         foreach (Group g in groupsArray)
            if (g.n() == 0)
               throw new BiostatisticsException(
                  "KruskalWallisGroupsCollection contains a Group with no members.");
         
         // list of data along with their group index
         List<Rank> data = new List<Rank>();
         // Each value keeps its group index so the rank sums can be returned to the right group
         // after the pooled sort.
         for (int i = 0; i < k(); i++)
            {
            foreach (decimal element in groupsArray[i]) 
               {
               data.Add(new Rank(i, element, 0));
               }
            }

         // sort data by value
         data.Sort(Rank.CompareRanks);
         // replace zero ranks by ranks 1, 2, etc. according to sorted order
         for (int i = 0; i < data.Count; i++)
            {
            // Ranks are 1-based in sorted order. Tied values get consecutive ranks here, and
            // AdjustTies then replaces them with their average.
            data[i] = new Rank(data[i].iGroup, data[i].decValue, (decimal) (i+1));
            }

         // convert ranks to averages for ties and sum counts of ties
         int iSumCountsOfTies = Rank.AdjustTies(ref data);

         // N is summed from the groups, so it equals the number of ranked values.
         iN = 0;
         foreach (Group g in groupsArray)
            iN = iN + g.n();

         // R is indexed by group position in groupsArray.
         R = new decimal[k()];
         // set each group's rank sum
         for (int i = 0; i < k(); i++)
            R[i] = 0M;
         // for each rank belonging to group
         foreach (Rank r in data)
            R[r.iGroup] = R[r.iGroup] + r.decRank;

         decimal decTemp = 0M;
         // Sum of R squared over n per group. Example: ranks 1,2,3 and 4,5,6 give 36/3 + 225/3 =
         // 87.
         for (int i = 0; i < k(); i++)
            decTemp = decTemp + R[i] * R[i] / groupsArray[i].n();

         decimal decFirstFactor = 12M / (N() * (N() + 1));
         // H = 12/(N(N+1)) * sum - 3(N+1). With N = 6 and the example sum of 87, this is 12*87/42
         // - 21, about 3.857.
         decH = decFirstFactor * decTemp - 3M * (N() + 1);

         // The tie counts are divided by N cubed minus N, which is 210 for N = 6.
         decimal decCountsOfTies = (decimal)iSumCountsOfTies / (decimal)(N()*N()*N() - N()) ;
         decCorrection = 1M - decCountsOfTies;
         // Dividing by the correction makes Hc at least H whenever there are ties. If the
         // correction is zero, decimal division throws DivideByZeroException.
         decHc = decH / decCorrection;
         }

      /// <summary>
      /// Number of members in all groups, set by Initialize() from base-class members only.
      /// </summary>
      /// <returns>total N</returns>
      public int N()
         {
         return iN;
         }

      /// <summary>
      /// value of H, corrected for ties
      /// </summary>
      /// <returns>H</returns>
      public decimal H()
         {
         // Returns the tie-corrected value, not the raw H.
         return decHc;
         }

      /// <summary>
      /// degrees of freedom, k-1
      /// </summary>
      /// <returns>DF(H)</returns>
      public int DegreesOfFreedom()
         {
         return k() - 1;
         }

      /// <summary>
      /// P-value for H-test
      /// </summary>
      /// <returns>P-value</returns>
      public decimal p()
         {
         // Converted to double for the chi-square distribution with k-1 degrees of freedom.
         return (decimal)Distributions.ProbabilityChiSq((double)H(), DegreesOfFreedom());
         }

      }
   }
