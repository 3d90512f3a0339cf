using System.Collections.Generic;

namespace ZaltaLix.Biostatistics
{
    /// <summary>
    /// The <see cref="ANOVAGroupsCollection">ANOVAGroupsCollection</see> assists in 
    /// analysis-of-variance calculations.
    /// </summary>
    public class ANOVAGroupsCollection : GroupsCollection
    {
        #region fields
        /// <summary>
        /// A flattened copy of every element from all groups, kept for the total statistics. Each
        /// path that changes the groups must also rebuild or extend this copy.
        /// </summary>
        protected Group elementsANOVAGroup;
        #endregion

        #region constructors

        /// <summary>
        /// Constructs an empty ANOVAGroupsCollection instance.
        /// </summary>
        public ANOVAGroupsCollection() { elementsANOVAGroup = new Group(); }

        /// <summary>
        /// Constructs an ANOVAGroupsCollection instance that is a copy of the GroupList instance called "lstGroups".
        /// </summary>
        public ANOVAGroupsCollection(List<Group> groups) : base(groups)
        {
            this.elementsANOVAGroup = new Group();
            // A null list fails in the base constructor before this loop runs.
            foreach (Group group in groups) this.elementsANOVAGroup.AddRange(group.ToArray());
        }
        #endregion

        #region methods
        /// <summary>
        /// Adds an item of type "Group" to an ANOVAGroupsCollection instance.
        /// </summary>
        public override void Add(Group group)
        {
            // The base add runs first, so a group it rejects is never added to the flattened
            // elements.
            base.Add(group);
            this.elementsANOVAGroup.AddRange(group.ToArray());
        }

        
        /// <summary>
        /// Adds the items of a <c>List&lt;Group&gt;</c> to an <c>ANOVAGroupsCollection</c> instance.
        /// </summary>
        public override void AddRange(List<Group> lstGroups)
        {
            base.AddRange(lstGroups);
            foreach (Group group in lstGroups) this.elementsANOVAGroup.AddRange(group.ToArray());
        }

        
        /// <summary>
        /// Gets and sets a <see cref="Group">Group</see> instance at this 
        /// <see cref="ANOVAGroupsCollection">ANOVAGroupsCollection</see> instance's specified index.
        /// </summary>
        public Group this[int index]
        {
            get
            {
                Group group;

                try
                {
                    group = groupsArray[index];
                }
                catch (System.Exception error)
                {
                    throw new BiostatisticsException(error.Source + ": " + error.Message, error);
                }

                return group;
            }

            set
            {
                try
                {
                    groupsArray[index] = value;
                }
                catch (System.Exception error)
                {
                    throw new BiostatisticsException(error.Source + ": " + error.Message, error);
                }


                // Replacing a group would leave the old values in the flattened copy, so the copy
                // is rebuilt from all groups.
                this.elementsANOVAGroup = new Group();
                foreach (Group group in groupsArray) elementsANOVAGroup.AddRange(group.ToArray());
            }
        }

        /// <summary>
        /// Gets an ANOVAGroupsCollection instance's degrees of freedom between groups.
        /// </summary>
        public int DegreesOfFreedomBetweenGroups()
        {
            // With a single group there is no between-group variation to measure.
            if (k() < 2) throw new BiostatisticsException("ANOVAGroupsCollection DegreesOfFreedomBetweenGroups requires more than 1 Group.");
            return k() - 1;
        }


        /// <summary>
        /// Gets an ANOVAGroupsCollection instance's total degrees of freedom.
        /// </summary>
        public int DegreesOfFreedomTotal()
        {
            if (k() < 2) throw new BiostatisticsException("ANOVAGroupsCollection DegreesOfFreedomTotal requires more than 1 Group.");
            return nTotal() - 1;
        }


        /// <summary>
        /// Gets an ANOVAGroupsCollection instance's degrees of freedom within groups.
        /// </summary>
        public int DegreesOfFreedomWithinGroups()
        {
            // Has no check on the number of groups; for example, 3 groups of 4 values give 12 - 3
            // = 9.
            return nTotal() - k();
        }


        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's "F" statistic value.
        /// </summary>
        public decimal F()
        {
            decimal fRatio;

            try
            {
                // A mean square within groups of zero raises DivideByZeroException, and it comes
                // back wrapped in the library exception.
                fRatio = MeanSquareBetweenGroups() / MeanSquareWithinGroups();
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return fRatio;
        }

        
        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's mean square between groups.
        /// </summary>
        public decimal MeanSquareBetweenGroups()
        {
            decimal ms;

            try
            {
                // For example, a between-group sum of squares of 8 over 2 degrees of freedom gives
                // 4.
                ms = SumOfSquaredDeviatesBetweenGroups() / DegreesOfFreedomBetweenGroups();
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return ms;
        }


        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's mean square within groups.
        /// </summary>
        public decimal MeanSquareWithinGroups()
        {
            decimal ms;

            try
            {
                ms = SumOfSquaredDeviatesWithinGroups() / DegreesOfFreedomWithinGroups();
            }
            catch (System.Exception error)
            {
                throw new BiostatisticsException(error.Source + ": " + error.Message, error);
            }

            return ms;
        }


        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's mean of all elements.
        /// </summary>
        public decimal MeanTotalElements()
        {
            return this.elementsANOVAGroup.Mean();
        }


        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's total number of elements.
        /// </summary>
        public int nTotalElements()
        {
            return this.elementsANOVAGroup.n();
        }


        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's "p" probability value.
        /// </summary>
        public virtual decimal p()
        {
            // Passes F with its two degrees of freedom, between groups and then within groups, in
            // that order.
            return Distributions.ProbabilityF(F(), DegreesOfFreedomBetweenGroups(), DegreesOfFreedomWithinGroups());
        }


        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's sample standard deviation of all elements.
        /// </summary>
        public decimal SampleStandardDeviation()
        {
            return this.elementsANOVAGroup.SampleStandardDeviation();
        }


        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's standard error of the mean for all elements.
        /// </summary>
        public decimal StandardErrorOfMean()
        {
            return this.elementsANOVAGroup.StandardErrorOfMean();
        }

        
        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's sum of all elements.
        /// </summary>
        public decimal SumTotalElements()
        {
            return this.elementsANOVAGroup.Sum();
        }


        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's sum of squares of all elements.
        /// </summary>
        public decimal SumOfSquaresTotal()
        {
            return this.elementsANOVAGroup.SumOfSquares();
        }


        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's total sum of squared deviations of all elements.
        /// </summary>
        public decimal SumOfSquaredDeviatesTotal()
        {
            return this.elementsANOVAGroup.SumOfSquaredDeviates();
        }


        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's sum of squared deviations between groups.
        /// </summary>
        public decimal SumOfSquaredDeviatesBetweenGroups()
        {
            // Computed as the total minus the within-group part, not summed directly, so rounding
            // in either term shows up here.
            return SumOfSquaredDeviatesTotal() - SumOfSquaredDeviatesWithinGroups();
        }


        /// <summary>
        /// Returns an ANOVAGroupsCollection instance's sum of squared deviations within groups.
        /// </summary>
        public decimal SumOfSquaredDeviatesWithinGroups()
        {
            decimal sum = 0M;

            foreach (Group group in this.groupsArray)
            {
                // Throws if any group is empty, because SumOfSquaredDeviates requires at least one
                // element.
                sum += group.SumOfSquaredDeviates();
            }

            return sum;
        }
        #endregion
    }
}
