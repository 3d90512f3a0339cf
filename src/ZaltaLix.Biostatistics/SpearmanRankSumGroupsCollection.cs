/*
 * Computes Spearman's rank correlation between the first two groups, paired element by element,
 * and its significance. Add and AddRange reject any group whose count differs from the first
 * group's, so N() is the number of pairs. SpearmanCoefficient ranks each group and applies 1 −
 * 6Σd²/(n(n²−1)) to the rank differences. p gives tabled bounds for five or six pairs and a
 * distribution value for more.
 */
using System;
using System.Collections.Generic;

namespace ZaltaLix.Biostatistics {
	/// <summary>
	/// A class for computing correlation using a collection of 2
	/// groups.
	/// </summary>

	public class SpearmanRankSumGroupsCollection : GroupsCollection {
		#region Constructors

		public SpearmanRankSumGroupsCollection() {
			// Empty.
		}

		public SpearmanRankSumGroupsCollection(List<Group> lstGroups) :
			base(lstGroups) {
			// Empty.
		}

		#endregion

		#region Methods

		public override void Add(Group group) {
			if (group == null) {
				throw new BiostatisticsException("group parameter in the Add " +
					"method of the SpearmanRankSumGroupsCollection is null.");
			}
			// Only the first group is compared, but since every accepted group matched it, all
			// groups share one count.
			if (groupsArray != null && groupsArray.Length > 0) {
				if (groupsArray[0].n() != group.n()) {
					throw new BiostatisticsException("Addition of Group with a " +
						"different number of elements than other Groups in " +
						"SpearmanRankSumGroupsCollection.");
				}
			}
			base.Add(group);
		}

		public override void AddRange(List<Group> lstGroups) {
			if (lstGroups == null) {
				throw new BiostatisticsException("lstGroups parameter in " +
					"AddRange method of SpearmanRankSumGroupsCollection is null.");
			}
			// Going through Add applies the null and count checks to each group, and groups added
			// before a failing one stay in the collection.
			foreach (Group group in lstGroups) {
				Add(group);
			}
		}

		public int N() {
			return groupsArray[0].n();
		}

		/// <summary>
		/// Computes Spearman Rank Order Correlation coefficient.
		/// </summary>
		public decimal SpearmanCoefficient() {
			if (k() < 2) {
				throw new BiostatisticsException("SpearmanRankSumGroupsCollection " +
					"contains fewer than 2 Groups.");
			}
			// Only groupsArray[0] and groupsArray[1] are read, so any further groups are ignored.
			List<Spearman> lstOne = new List<Spearman>(N());
			List<Spearman> lstTwo = new List<Spearman>(N());
			List<decimal> lstOneRanks = new List<decimal>(N());
			List<decimal> lstOneRanks2 = new List<decimal>(N());

			foreach (decimal dec in groupsArray[0]) {
				lstOne.Add(new Spearman(dec));
			}
			foreach (decimal dec in groupsArray[1]) {
				lstTwo.Add(new Spearman(dec));
			}

			foreach (Spearman sp in lstOne) {
				lstOneRanks.Add(sp.Data);
			}
			// lstOneRanks holds the values in ascending order and lstOneRanks2 in descending
			// order. GetRank on each gives the zero-based position of a value's first occurrence
			// from either end.
			lstOneRanks.Sort();
			lstOneRanks2.AddRange(lstOneRanks);
			lstOneRanks2.Reverse();

			foreach (Spearman sp in lstOne) {
				decimal decMax = GetRank(sp.Data, lstOneRanks2);
				decimal decMin = GetRank(sp.Data, lstOneRanks);
				// Ties get their mean rank and the largest value gets rank 1. For 1, 2, 2, 3 the
				// value 2 yields (1 + 4 − 1 + 1) / 2 = 2.5, the value 3 yields 1 and the value 1
				// yields 4. Both groups are ranked the same way, so the coefficient is unaffected.
				sp.Rank = (decMax + N() - decMin + 1.0M) / 2.0M;
			}

			// Both lists are cleared so the second group's ranking doesn't mix in the first
			// group's values.
			lstOneRanks.Clear();
			lstOneRanks2.Clear();

			foreach (Spearman sp in lstTwo) {
				lstOneRanks.Add(sp.Data);
			}
			lstOneRanks.Sort();
			lstOneRanks2.AddRange(lstOneRanks);
			lstOneRanks2.Reverse();

			foreach (Spearman sp in lstTwo) {
				decimal decMax = GetRank(sp.Data, lstOneRanks2);
				decimal decMin = GetRank(sp.Data, lstOneRanks);
				sp.Rank = (decMax + N() - decMin + 1.0M) / 2.0M;
			}

			decimal sum = 0.0M;
			for (int i = 0; i < N(); i++) {
				// Pairs are matched by position: element i of one group belongs with element i of
				// the other.
				decimal diff = lstOne[i].Rank - lstTwo[i].Rank;
				sum += diff * diff;
			}

			return 1.0M - (6.0M * sum / (N() * (N() * N() - 1)));
		}

		public string p() {
			decimal value = SpearmanCoefficient();
			// The tabled cases test the absolute coefficient, so negative correlations are judged
			// like positive ones.
			if (value < 0) {
				value = -value;
			}
			switch (N()) {
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
					throw new BiostatisticsException("Sample size too small to reach " +
						"statistical significance.");
				// With five pairs only a perfect correlation reaches significance.
				case 5:
					if (value == 1.0M) {
						return "< 0.02";
					} else {
						return "> 0.05";
					}
				case 6:
					if (value == 1.0M) {
						return "< 0.01";
					} else {
						// The tabled critical values 0.943 and 0.886 are the coefficients 33/35 and
						// 31/35 rounded, which six pairs reach exactly.
						if (value >= 33.0M / 35.0M) {
							return "< 0.02";
						} else {
							if (value >= 31.0M / 35.0M) {
								return "< 0.05";
							} else {
								return "> 0.05";
							}
						}
					}
				default:
					// Larger samples use the distribution function, printed with 27 decimals and
					// trailing zeros trimmed.
					return Distributions.ProbabilityRho(
						SpearmanCoefficient(), (short)N()).ToString("N27").TrimEnd('0');
			}
		}

		/// <summary>
		/// Just a wrapper method to emulate SigmaStat functionality.
		/// </summary>
		public decimal Rs() {
			return SpearmanCoefficient();
		}

		/// <summary>
		/// Returns the index of the first element equal to decTarget, or 0 if none. In
		/// SpearmanCoefficient every value searched for comes from the same list, so a match is
		/// always found.
		/// </summary>
		ushort GetRank(decimal decTarget, List<decimal> lstRanks) {
			for (ushort i = 0; i < N(); i++) {
				if (decTarget == lstRanks[i]) {
					return i;
				}
			}
			return 0;
		}

		#endregion
	}
}
