/*
 * Computes McNemar's test for paired yes/no data from the two discordant counts, b (second group,
 * first element) and c (first group, second element). Each statistic, with or without the
 * continuity correction, becomes a p-value from the chi-squared distribution with one degree of
 * freedom.
 */
namespace ZaltaLix.Biostatistics {
	public class McNemarsGroupsCollection : GroupsCollection {
		public McNemarsGroupsCollection() {
			// Empty.
		}

		public McNemarsGroupsCollection(System.Collections.Generic.List<Group> lstGroups) :
			base(lstGroups) {
			// Empty.
		}

		public decimal ChiSquared() {
			decimal a = groupsArray[0][0];
			decimal b = groupsArray[1][0];
			decimal c = groupsArray[0][1];
			decimal d = groupsArray[1][1];
			decimal n = b + c; // n is actually number of discordant pairs
			if (n == 0) {
				throw new BiostatisticsException("b + c cannot equal 0.");
			}
			// Subtracting 1 before squaring is the continuity correction. With b = 10 and c = 4
			// this gives (6 - 1)² / 14 ≈ 1.786, against 36 / 14 ≈ 2.571 unadjusted.
			decimal temp = System.Math.Abs(b - c) - 1.0M;
			return temp * temp / n;
		}

		public decimal ChiSquaredUnadjusted() {
			decimal a = groupsArray[0][0];
			decimal b = groupsArray[1][0];
			decimal c = groupsArray[0][1];
			decimal d = groupsArray[1][1];
			decimal n = b + c; // n is actually number of discordant pairs
			if (n == 0) {
				throw new BiostatisticsException("b + c cannot equal 0.");
			}
			decimal temp = System.Math.Abs(b - c);
			return temp * temp / n;
		}

		public decimal p() {
			return System.Convert.ToDecimal(Distributions.ProbabilityChiSq(
				System.Convert.ToDouble(ChiSquared()), 1));
		}

		public decimal pUnadjusted() {
			return System.Convert.ToDecimal(Distributions.ProbabilityChiSq(
				System.Convert.ToDouble(ChiSquaredUnadjusted()), 1));
		}
	}
}
