using Xunit;

// The SQL Server stand-in listens on one port, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
