using Xunit;

// The stand-in keeps one model, one work plane and one UI selection per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
