using Xunit;

// The engine stand-in is one static player loop, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
