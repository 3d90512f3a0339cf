/*
 * Runs a paired t-test by turning two equal-length Groups into one Group of per-index differences
 * and testing whether their mean differs from zero. The constructors and both add methods enforce
 * the pairing rules: at most two Groups, equal sizes, and a rebuild of the differences each time
 * the pair is completed. The statistics read only grpDifferences, so they reflect the pair as it
 * stood when it was last completed. p overrides the base so that it uses this class's t and its
 * pair-based degrees of freedom.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZaltaLix.Biostatistics
{
    /// <summary>
    /// Paired t-test on the per-index differences group 0 minus group 1. The differences are
    /// rebuilt whenever the second Group arrives.
    /// </summary>
    public class PairedT_TestGroupsCollection : T_TestGroupsCollection, IEnumerable
    {
        /// <summary>
        /// Per-index differences, group 0 minus group 1. n, the sum, the mean and the sum of
        /// squares all read this rather than the stored Groups.
        /// </summary>
        private Group grpDifferences;

        public PairedT_TestGroupsCollection() : base()
        {
            // Starts as an empty Group and is replaced when a second Group of matching size
            // completes the pair.
            this.grpDifferences = new Group();
        }

        public PairedT_TestGroupsCollection(List<Group> groups) : base(groups)
        {
            // Throws if the list holds fewer than 2 Groups, because groupsArray[1] is read here.
            if (this.groupsArray[0].n() != this.groupsArray[1].n())
                throw (new BiostatisticsException("Groups have unequal sizes."));

            // The base constructor rejects more than 2 Groups, so once the size check passes this
            // pairs both Groups.
            if (this.k() == 2) {
                // The capacity is cast to short, so it assumes n fits in a short.
                this.grpDifferences = new Group((short)this.groupsArray[0].n());

                // Example: groups {5, 7} and {4, 4} give differences {1, 3}.
                for (int i = 0; i < this.groupsArray[0].n(); i++)
                    this.grpDifferences.Add(this.groupsArray[0][i] - this.groupsArray[1][i]);
            }
        }

        public override void Add(Group group)
        {
            if (group == null)
                throw (new BiostatisticsException("group is a null reference."));

            // The first Group is stored unpaired, and the differences stay as they were until its
            // partner is added.
            if (this.groupsArray == null || this.k() == 0) {
                base.Add(group);
                return;
            }

            // A matching second Group completes the pair, so the differences are rebuilt from both
            // Groups in index order.
            if (this.k() == 1 && this.groupsArray[0].n() == group.n()) {
                base.Add(group);
                this.grpDifferences = new Group((short)this.groupsArray[0].n());

                for (int i = 0; i < this.groupsArray[0].n(); i++)
                    this.grpDifferences.Add(this.groupsArray[0][i] - this.groupsArray[1][i]);

                return;
            }

            // A size mismatch is rejected before base.Add, so the collection keeps its single
            // Group.
            if (this.k() == 1 && this.groupsArray[0].n() != group.n()) {
                throw (new BiostatisticsException("Groups in a PairedT_TestGroupsCollection " +
                                                  "must have an equal number of elements."));
            }

            // With k = 1 and equal sizes the earlier branch returns, so reaching here means the
            // collection already holds 2 Groups.
            if (this.k() > 1)
                throw (new BiostatisticsException("Addition of a Group would result in " +
                        "a PairedT_TestGroupsCollection with more than 2 Groups."));
        }

        public override void AddRange(List<Group> lstGroups)
        {
            if (lstGroups == null)
                throw (new BiostatisticsException("lstGroups is a null reference."));

            if (lstGroups.Count == 0)
                throw (new BiostatisticsException("lstGroups contains no Groups."));

            // The combined count is checked before anything is added, so a rejected call leaves
            // the collection unchanged.
            if ((lstGroups.Count + this.k()) > 2)
                throw (new BiostatisticsException("Addition of Groups would result in " +
                    "a PairedT-TestGroupsList with more than 2 Groups."));

            // A single Group goes through Add, which applies the same size and count checks.
            if (lstGroups.Count == 1) {
                this.Add(lstGroups[0]);
                return;
            }

            // Two Groups are accepted only into an empty collection, because the count check above
            // rules out adding 2 to 1. They must match in size before either is stored.
            if (this.groupsArray == null || this.k() == 0) {
                if (lstGroups[0].n() == lstGroups[1].n()) {
                    base.AddRange(lstGroups);
                    this.grpDifferences = new Group((short)this.groupsArray[0].n());

                    for (int i = 0; i < this.groupsArray[0].n(); i++)
                        this.grpDifferences.Add(this.groupsArray[0][i] -
                            this.groupsArray[1][i]);

                    return;
                }
                throw (new BiostatisticsException("Groups in PairedT-TestGroups Collection " +
                    "must have the same number of elements."));
            }
        }

        /// <summary>
        /// df = pairs - 1, not n1 + n2 - 2 as in the base class.
        /// </summary>
        public int DegreesOfFreedom()
        {
            // Example: 10 pairs give 9, where the base formula on the same data would give 18.
            return this.n() - 1;
        }

        public decimal EstimatedPopulationVariance()
        {
            decimal decSVar;
            try {
                // s² = SS of differences / (n - 1). Example: differences {1, 3} give SS 2 and s²
                // 2.
                decSVar = this.SumOfSquaredDeviatesOfDifferences() /
                    ((decimal)(this.n() - 1));
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decSVar;
        }

        public decimal EstimatedStandardErrorOfDifferencesOfMeans()
        {
            decimal decSStdError;
            try {
                // Example: s² of 2 over 2 pairs gives sqrt(1) = 1.
                decSStdError = DecMath.Sqrt(this.EstimatedPopulationVariance() /
                    (decimal)this.n());
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decSStdError;
        }

        public decimal MeanOfDifferences()
        {
            decimal decDifMeans;
            try {
                // Zero pairs make this divide by zero, which surfaces as BiostatisticsException.
                decDifMeans = this.SumOfDifferences() / (decimal)this.grpDifferences.n();
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return decDifMeans;
        }

        /// <summary>
        /// Counts pairs, not values: two Groups of 10 give 10.
        /// </summary>
        public int n()
        {
            return this.grpDifferences.n();
        }

        /// <summary>
        /// Needed because DegreesOfFreedom here hides rather than overrides the base method, so the
        /// base p would use n1 + n2 - 2.
        /// </summary>
        public override decimal p()
        {
            return Distributions.ProbabilityT(this.t(), this.DegreesOfFreedom());
        }

        public decimal SumOfDifferences()
        {
            decimal decSumDif = 0.0M;
            foreach (decimal dec in this.grpDifferences)
                decSumDif += dec;
            return decSumDif;
        }

        public decimal SumOfSquaredDeviatesOfDifferences()
        {
            return this.grpDifferences.SumOfSquaredDeviates();
        }

        public override decimal t()
        {
            decimal dec;
            try {
                // t = mean difference / sqrt(s² / n). Example: differences {1, 3} give 2 / 1 = 2.
                dec = (this.MeanOfDifferences()) /
                    this.EstimatedStandardErrorOfDifferencesOfMeans();
            }
            catch (Exception exc) {
                throw (new BiostatisticsException(exc.Source + ": " + exc.Message, exc));
            }
            return dec;
        }
    }
}
