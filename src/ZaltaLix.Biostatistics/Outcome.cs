/*
 * Holds one ChiSquaredArray cell: observed count, expected count and squared deviation, the last
 * zeroed by the constructor.
 */
namespace ZaltaLix.Biostatistics
{
    public struct Outcome
    {
        public int iObserved;
        public decimal decExpected;
        public decimal decDifferenceSquared;

        public Outcome(int observed, int expected)
        {
            this.iObserved = observed;
            this.decExpected = expected;
            this.decDifferenceSquared = 0.0M;
        }
    }
}
