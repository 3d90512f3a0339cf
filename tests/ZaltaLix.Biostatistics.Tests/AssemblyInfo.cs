using Xunit;

// Windows Forms is single-threaded: the tests that make forms run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
