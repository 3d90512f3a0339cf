/*
 * Adds repeated-measures ANOVA to the base ANOVA collection. Each group is one condition, and
 * index i in every group is the same subject. N holds the subject count; the first group sets it
 * and later groups must match. The subjects' sum of squares and degrees of freedom are removed
 * from the within-groups terms to give the error terms behind F and p.
 */
using System;
using System.Collections.Generic;

namespace ZaltaLix.Biostatistics
{
    public class RepeatedMeasuresANOVAGroupsCollection : ANOVAGroupsCollection
    {
        /// <summary>
        /// 0 means no group has been added yet.
        /// </summary>
        private int N;

        public RepeatedMeasuresANOVAGroupsCollection() : base()
        {
            this.N = 0;
        }

        public RepeatedMeasuresANOVAGroupsCollection(List<Group> groups) : base(groups)
        {
            // Requires a non-empty list, and every later group must match the first one's size.
            this.N = groups[0].n();

            int intN = this.N;
            for (int i = 1; i < this.k(); i++)
                if (groups[i].n() != intN)
                    throw (new BiostatisticsException("Groups in " +
                    "RepeatedMeasuresANOVAGroupsCollection have unequal sizes."));
        }

        public override void Add(Group group)
        {
            if (group == null)
                throw (new BiostatisticsException("group parameter in Add method of " +
                    "RepeatedMeasuresGroupsCollection is null."));

            if (this.N == 0)
                this.N = group.n();
            else if (this.N != group.n()) {
                throw (new BiostatisticsException("Group to be added to " +
                "RepeatedMeasuresGroupsCollection does not have the same number of elements" +
                " as the other Groups in the collection."));
            }
            base.Add(group);
        }

        public override void AddRange(List<Group> lstGroups)
        {
                base.AddRange(lstGroups);
        }

        /// <summary>
        /// With 5 subjects, if the base reports 12 within-group degrees of freedom, this gives 12 −
        /// 4 = 8.
        /// </summary>
        public int DegreesOfFreedomError()
        {
        // Df w/in groups - Df subjects
            return (this.DegreesOfFreedomWithinGroups() - this.DegreesOfFreedomSubjects());
        }

        public int DegreesOfFreedomSubjects()
        {
            return (this.N - 1);
        }

        public decimal F()
        {
            return (this.MeanSquareBetweenGroups() / this.MeanSquareError());
        }

        public decimal MeanSquareError()
        {
            return (this.SumOfSquaredDeviatesError() / (decimal)this.DegreesOfFreedomError());
        }

        /// <summary>
        /// Tests F against the between-group and error degrees of freedom.
        /// </summary>
        public override decimal p()
        {
            return Distributions.ProbabilityF(this.F(),
            this.DegreesOfFreedomBetweenGroups(), this.DegreesOfFreedomError());
        }

        public decimal SumOfSquaredDeviatesError()
        {
    // SSwithingroups - SSsubjects
            return this.SumOfSquaredDeviatesWithinGroups() -
                this.SumOfSquaredDeviatesForSubjects();
        }

        /// <summary>
        /// Σ(subject total)² ÷ k − (grand sum)² ÷ element count. With groups 1, 3 and 2, 4, subject
        /// totals 3 and 7 give (9 + 49) ÷ 2 = 29. If elementsANOVAGroup holds all four values, 10²
        /// ÷ 4 = 25, leaving 4.
        /// </summary>
        public decimal SumOfSquaredDeviatesForSubjects()
        {
            Group totSquares = new Group();

            for (int i = 0; i < this.N; i++) {
                decimal temp = 0.0M;

                for (int j = 0; j < this.k(); j++) {
                    // Reads subject i from every group, which is why all groups must share size N.
                    temp += this.groupsArray[j][i];
                }

                totSquares.Add(temp * temp);
            }

            decimal decSumOfTotSquares = 0.0M;
            for (int i = 0; i < this.N; i++)
                decSumOfTotSquares += totSquares[i];

            decimal result;
            try {
                decimal decA = decSumOfTotSquares / (decimal)this.k();
                decimal decB = this.elementsANOVAGroup.Sum() * this.elementsANOVAGroup.Sum()
                    / (decimal)this.elementsANOVAGroup.n();
                result = decA - decB;
        }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
    }

            return result;
    }
}
}
