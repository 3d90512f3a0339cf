/*
 * Holds at most two groups and runs an independent two-sample t-test with a pooled variance. The
 * constructor, Add and AddRange each refuse anything that would push the count past two. Each
 * statistic requires exactly two groups, checking directly or through t. t builds on
 * EstimatedStandardErrorOfDifferenceOfMeans, which in turn builds on EstimatedPopulationVariance.
 * p pairs t with n1 + n2 − 2 degrees of freedom.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZaltaLix.Biostatistics
{
    public class T_TestGroupsCollection : GroupsCollection, IEnumerable
    {
        public T_TestGroupsCollection() : base() { }
        public T_TestGroupsCollection(List<Group> lstGroups)
            : base(lstGroups) {
            // The base constructor has already run with the list, so the size is checked
            // afterwards.
            if (this.k() > 2) {
                throw (new BiostatisticsException("T_TestGroupsCollection contains " +
                "more than 2 Groups."));
            }
        }

        public override void Add(Group group)
        {
            if (group == null) {
                throw (new BiostatisticsException("group parameter in Add method of " +
                    "T_TestGroupsCollection is null."));
            }

            // No array yet means an empty collection. One existing group leaves room for a second;
            // anything else throws.
            if (this.groupsArray == null) {
                base.Add(group);
                return;
            }

            if (this.k() == 1) {
                base.Add(group);
                return;
            }
            throw (new BiostatisticsException("Addition of Group would result in " +
                "T_TestGroupsCollection with more than 2 Groups."));
        }

        public override void AddRange(List<Group> lstGroups)
        {
            if (lstGroups == null) {
                throw (new BiostatisticsException("groups parameter in AddRange method " +
                    "of T_TestGroupsCollection is null."));
            }

            // On a collection with no array yet, lists of up to two groups are accepted directly.
            if (this.groupsArray == null && lstGroups.Count <= 2) {
                base.AddRange(lstGroups);
                return;
            }

            // Checks the combined count, so adding 2 to an empty collection is allowed but adding
            // 2 to 1, or 3 to none, is not.
            if ((this.k() + lstGroups.Count) <= 2) {
                base.AddRange(lstGroups);
                return;
            }
            throw (new BiostatisticsException("Addition of a Group would result " +
                "in a T_TestGroupsCollection with more than 2 Groups."));
        }

        public decimal EstimatedPopulationVariance()
        {
            if (this.k() != 2)
                throw (new BiostatisticsException("T-TestGroupsList " +
                    "does not contain 2 Groups."));

            Group grpOne = this.groupsArray[0];
            Group grpTwo = this.groupsArray[1];

            decimal decEstimate;
            try {
                // Pooled variance is (SS1 + SS2) ÷ (n1 + n2 − 2). Two single-element groups make
                // the divisor zero, and that error is rethrown as BiostatisticsException.
                decEstimate = (grpOne.SumOfSquaredDeviates() + grpTwo.SumOfSquaredDeviates())
                    / (decimal)(grpOne.n() + grpTwo.n() - 2);
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }

            return decEstimate;
        }

        public decimal EstimatedStandardErrorOfDifferenceOfMeans()
        {
            if (this.k() != 2)
                throw (new BiostatisticsException("T-TestGroupsList " +
                    "does not contain 2 Groups."));

            decimal decStandardError;
            try {
                decimal decVariance = this.EstimatedPopulationVariance();
                // √(s²/n1 + s²/n2). With s² = 4, n1 = 4 and n2 = 4 this is √2 ≈ 1.414.
                decStandardError = DecMath.Sqrt((decVariance / (decimal)this.groupsArray[0].n()) +
                    (decVariance / (decimal)this.groupsArray[1].n()));
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }

            return decStandardError;
        }

        public virtual decimal t()
        {
            if (this.k() != 2)
                throw (new BiostatisticsException("T-TestGroupsList " +
                    "does not contain 2 Groups."));

            decimal decTScore;
            try {
                // The sign follows group order: t is positive when the first group's mean is
                // larger.
                decTScore = (this.groupsArray[0].Mean() - this.groupsArray[1].Mean()) /
                this.EstimatedStandardErrorOfDifferenceOfMeans();
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }

            return decTScore;
        }

        public int DegreesOfFreedom()
        {
            if (this.k() != 2)
                throw (new BiostatisticsException("T-TestGroupsList " +
                    "does not contain 2 Groups."));

            // Groups of 5 and 7 give 10.
            return (this.groupsArray[0].n() + this.groupsArray[1].n() - 2);
        }

        public virtual decimal p()
        {
            // Passes t and its degrees of freedom to Distributions.ProbabilityT.
            return Distributions.ProbabilityT(t(), DegreesOfFreedom());
        }
    }
}
