/*
 * Runs a Mann–Whitney rank-sum test on exactly two groups held by the base GroupsCollection. Once
 * two groups are present (through the list constructor, Add or AddRange), Initialize pools and
 * ranks all values and caches the results in fields: rank sums, U, the smaller group's rank sum T,
 * its standard deviation, z scores, p values and a text verdict. The public accessors only return
 * these cached values and throw until initialization has happened. When the larger group has at
 * most 8 members, the normal-approximation fields are cleared and the verdict comes from a fixed
 * table of T bounds.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;

#endregion using
namespace ZaltaLix.Biostatistics
	{
	public class MannWhitneyGroupsCollection: GroupsCollection
		{
		#region field
		/// <summary>
		/// Total member count of both groups, set during Initialize.
		/// </summary>
		int iN;
		
		int iN1;
		int iN2;

		decimal decR1;
		decimal decR2;
		/// <summary>
		/// Holds the larger of the two U values once Initialize has swapped them.
		/// </summary>
		decimal decU;

		/// <summary>
		/// Nullable because the small-sample path in Initialize sets these back to null.
		/// </summary>
		decimal? decSDt;
		decimal? decT;
		decimal? decZt;
		decimal? decZtUncorrected;

		decimal? decPt;
		decimal? decPtUncorrected;
		/// <summary>
		/// Gates every accessor, and must be true before Initialize calls N().
		/// </summary>
		bool bInitialized;
		string sPt;
		string sPtUncorrected;
		#endregion		  //field

		#region Constructor
		public MannWhitneyGroupsCollection()
			{
			bInitialized =  false;
			}

		public MannWhitneyGroupsCollection(List<Group> lstGroups):
			base(lstGroups)
			{
			// With any count other than two nothing is computed, and the accessors throw until Add
			// or AddRange completes the pair.
			if (lstGroups.Count == 2)
				{
				Initialize();
				bInitialized =  true;
				}
			else
				bInitialized =  false;
			}
		#endregion

		public override void Add(Group group)
			{
			if (group == null)
				throw new BiostatisticsException("Addition of null Group to MannWhitneyGroupsCollection.");
			// The first and second groups are accepted; a third is rejected before the base
			// collection changes.
			if ((groupsArray == null) || (groupsArray.Length < 2))
				base.Add(group);
			else
				throw new BiostatisticsException("Addition of Group would result in MannWhitneyGroupsCollection with more than 2 Groups.");
			// Recomputes all statistics as soon as the second group arrives.
			if (k() == 2)
				Initialize();
			}

		public override void AddRange(List<Group> lstGroups)
			{
			if (lstGroups == null)
				throw new BiostatisticsException("lstGroups is a null reference.");
            // The list is accepted or rejected as a whole, so a list that would push the count
            // past two adds nothing.
            if (k() + lstGroups.Count <= 2)
				base.AddRange(lstGroups);
			else
				throw new BiostatisticsException("Addition of a Group would result in a MannWhitneyGroupsCollection with more than 2 Groups.");

			if (groupsArray.Length == 2)
				Initialize();
			}

		#region Public Methods
		public int N()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before N can be calculated.");
			// Reads the current group sizes instead of the cached iN.
			return groupsArray[0].n() + groupsArray[1].n();
			}

		public int N1()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before N1 can be calculated.");
			return iN1;
			}

		public int N2()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before N2 can be calculated.");
			return iN2;
			}

		public decimal R1()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before R1 can be calculated.");
			return decR1;
			}

		public decimal R2()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before R2 can be calculated.");
			return decR2;
			}

		public decimal? t()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before T can be calculated.");
			return decT;
			}

		public decimal U()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before U can be calculated.");
			return decU;
			}

		public decimal? Zt()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before Zt can be calculated.");
			return decZt;
			}

		public decimal? ZtUncorrected()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before Zt can be calculated.");
			return decZtUncorrected;
			}

		public decimal? pT()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before Pt can be calculated.");
			return decPt;
			}

		public decimal? pTUncorrected()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before PtUncorrected can be calculated.");
			return decPtUncorrected;
			}

		public string StringPt()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before StringPt can be calculated.");
			return sPt;
			}

		public decimal? StandardDeviationT()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before StandardDeviationT can be calculated.");
			return decSDt;
			}

		public decimal UPrime()
			{
			if (!bInitialized)
				throw new BiostatisticsException("The MannWhitneyGroupsCollection must contain 2 Groups before UPrime can be calculated.");
			// U holds the larger value, so this gives the smaller one: for n1=3, n2=4 and U=9,
			// UPrime is 12-9=3.
			return (decimal)(groupsArray[0].n() * groupsArray[1].n()) - U();
			}

		#endregion Public Methods

		#region Initialization
		private void Initialize()
			{
			// Both groups need members; this also keeps N()-1 in the variance denominator at 1 or
			// more.
			if ((groupsArray == null) || (groupsArray[0] == null) || (groupsArray[0].n() == 0) ||
				(groupsArray[1] == null) || (groupsArray[1].n() == 0))
				throw new BiostatisticsException("groupsArray in MannWhitneyGroupsCollection does not contain 2 Groups with a positive number of members.");
			iN1 = groupsArray[0].n();
			iN2 = groupsArray[1].n();
			// Each value is tagged with its group index (0 or 1) and a placeholder rank of 0.
			List<Rank> lstRank = new List<Rank>(groupsArray[0].n() + groupsArray[1].n());
			int iTotal = groupsArray[0].n() + groupsArray[1].n();
			for (int i = 0; i < groupsArray[0].n(); ++i)
				lstRank.Add(new Rank(0, groupsArray[0][i], 0));
			for (int i = 0; i < groupsArray[1].n(); ++i)
				lstRank.Add(new Rank(1, groupsArray[1][i], 0));
			lstRank.Sort(Rank.CompareRanks);
			// After sorting, each entry is replaced by a copy whose rank is its 1-based position;
			// AdjustTies then receives the whole list by ref.
			for (int i = 0; i < iTotal; ++i)
				lstRank[i] = new Rank(lstRank[i].iGroup, lstRank[i].decValue, i + 1);
			// The returned count becomes the tie correction term in the variance of T below.
			int iCountTies = Rank.AdjustTies(ref lstRank);

			// Set here, ahead of the end of the method, because the variance step calls N(), which
			// throws while this is false.
			bInitialized = true;
			List<Rank> lstRank1 = new List<Rank>();
			List<Rank> lstRank2 = new List<Rank>();
			foreach (Rank rank in lstRank)
				if (rank.iGroup == 0)
					lstRank1.Add(rank);
				else
					lstRank2.Add(rank);
			decR1 = 0;
			decR2 = 0;
			// For example, group 0 = {1.0, 3.0} and group 1 = {2.0} rank as 1, 2, 3, giving R1 =
			// 1+3 = 4 and R2 = 2.
			foreach (Rank rank in lstRank)
				{
				if (rank.iGroup == 0)
					decR1 += rank.decRank;
				else
					decR2 += rank.decRank;
				}
			// U = n1·n2 + n1(n1+1)/2 − R1; continuing the example, 2 + 3 − 4 = 1, and the
			// complement n1·n2 − U is also 1.
			decU = (decimal)(groupsArray[0].n() * groupsArray[1].n());
			decU += (decimal)(groupsArray[0].n() * (groupsArray[0].n() + 1))/2M;
			decU -= decR1;
			decimal decU1 = (decimal)(iN1 * iN2) - decU;
			// The swap leaves decU holding the larger of U and its complement.
			if (decU1 > decU)
				{
				decimal decTemp = decU1;
				decU1 = decU;
				decU = decTemp;
				}

			List<Rank> lstRankMin;
			List<Rank> lstRankMax;
			// When the groups are equal in size, the group at index 1 becomes the "min" group
			// whose ranks form T.
			if (lstRank2.Count() > lstRank1.Count())
				{
				lstRankMax = lstRank2;
				lstRankMin = lstRank1;
				}
			else
				{
				lstRankMax = lstRank1;
				lstRankMin = lstRank2;
				}
			int iNMax = lstRankMax.Count();
			int iNmin = lstRankMin.Count();

			decT = 0M;
			foreach (Rank rank in lstRankMin)
				decT += rank.decRank;

			iN = iNmin + iNMax;
			// E(T) = nmin(N+1)/2 and Var(T) = nmin·nmax(N+1)/12 minus the tie term; for nmin=3,
			// nmax=4 and no ties, E=12 and Var=3·4·8/12=8.
			decimal decExpt = (decimal)(iNmin * (iN + 1))/2M;
			decimal decVART = (decimal)(iNmin * iNMax * (iN + 1)) / 12M;
			decVART -= (decimal)(iNmin * iNMax * iCountTies) / (12M * N() * (N() - 1));
			// After this line decVART holds the standard deviation, not the variance.
			decVART = DecMath.Sqrt(decVART);
			decSDt = decVART;

			// The corrected z subtracts 0.5 from |T−E| and so is never negative, while the
			// uncorrected z keeps the sign. For T=9, E=12 and SD≈2.83, Zt≈0.88 and the uncorrected
			// z≈−1.06.
			decZt = (DecMath.Abs((decimal)decT - decExpt) - 0.5M) / (decimal)decSDt;
			decZtUncorrected = ((decimal)decT - decExpt) / (decimal)decSDt;
			decPt = Distributions.ProbabilityZ((decimal)decZt);
			decPtUncorrected = Distributions.ProbabilityZ((decimal)decZtUncorrected);
			sPt = decPt.ToString();
			sPtUncorrected = decPtUncorrected.ToString();
			// In the small-sample case the z values, SD and both strings are cleared. decPt and
			// decPtUncorrected keep their approximation values, and only sPt gets a new
			// table-based text.
			if (iNMax <= 8)
				{
				decZtUncorrected = null;
				decZt = null;
				decSDt = null;
				sPt = sPtUncorrected = null;
				char cp;
				// The table is indexed by the smaller size, then the larger one. '<' means T is at
				// or beyond one of the two bounds, '>' means it lies between them, and '!' means
				// sizes 1–2, or 3 against 3. For example, with 3 against 4, T=6 gives '<' and T=12
				// gives '>'.
				switch (iNmin)
					{
					case 1:
					case 2:
						cp = '!';
						break;
					case 3:
						switch (iNMax)
							{
							case 3:
								cp = '!';
								break;
							case 4:
								if (decT <= 6 || decT >= 18)
									cp = '<';
								else
									cp = '>';
								break;
							case 5:
								if (decT <= 6 || decT >= 21)
									cp = '<';
								else
									cp = '>';
								break;
							case 6:
								if (decT <= 7 || decT >= 23)
									cp = '<';
								else
									cp = '>';
								break;
							case 7:
								if (decT <= 7 || decT >= 26)
									cp = '<';
								else
									cp = '>';
								break;
							case 8:
								if (decT <= 8 || decT >= 28)
									cp = '<';
								else
									cp = '>';
								break;
							default:
								cp = '>';
								break;

							}
						break;
					case 4:
						switch (iNMax)
							{
							case 4:
								if (decT <= 11 || decT >= 25)
									cp = '<';
								else
									cp = '>';
								break;
							case 5:
								if (decT <= 12 || decT >= 28)
									cp = '<';
								else
									cp = '>';
								break;
							case 6:
								if (decT <= 12 || decT >= 32)
									cp = '<';
								else
									cp = '>';
								break;
							case 7:
								if (decT <= 13 || decT >= 35)
									cp = '<';
								else
									cp = '>';
								break;
							case 8:
								if (decT <= 14 || decT >= 38)
									cp = '<';
								else
									cp = '>';
								break;
							default:
								cp = '>';
								break;
							}
						break;
					case 5:
						switch (iNMax)
							{
							case 5:
								if (decT <= 18 || decT >= 37)
									cp = '<';
								else
									cp = '>';
								break;
							case 6:
								if (decT <= 19 || decT >= 41)
									cp = '<';
								else
									cp = '>';
								break;
							case 7:
								if (decT <= 20 || decT >= 45)
									cp = '<';
								else
									cp = '>';
								break;
							case 8:
								if (decT <= 21 || decT >= 49)
									cp = '<';
								else
									cp = '>';
								break;
							default:
								cp = '>';
								break;
							}
						break;
					case 6:
						switch (iNMax)
							{
							case 6:
								if (decT <= 26 || decT >= 52)
									cp = '<';
								else
									cp = '>';
								break;
							case 7:
								if (decT <= 28 || decT >= 56)
									cp = '<';
								else
									cp = '>';
								break;
							case 8:
								if (decT <= 30 || decT >= 60)
									cp = '<';
								else
									cp = '>';
								break;
							default:
								cp = '>';
								break;
							}
						break;
					case 7:
						switch (iNMax)
							{
							case 7:
								if (decT <= 37 || decT >= 68)
									cp = '<';
								else
									cp = '>';
								break;
							case 8:
								if (decT <= 39 || decT >= 73)
									cp = '<';
								else
									cp = '>';
								break;
							default:
								cp = '>';
								break;
							}
						break;
					// Here the larger group must also have 8 members, since it is at least as
					// large as the smaller one and at most 8.
					case 8:
						if (decT <= 49 || decT >= 87)
							cp = '<';
						else
							cp = '>';
						break;
					default:
						cp = '>';
						break;
					}
				// Turns the table result into the text that StringPt returns.
				switch (cp)
					{
					case '!':
						sPt = "Sample size too small to reach statistical significance.";
						break;
					case '<':
						sPt = "p < 0.06";
						break;
					case '>':
						sPt = "P > 0.06";
						break;
					case '=':
						break;
					}
				}
			bInitialized = true;
			}
		#endregion	  //Initialization
		}
	}
