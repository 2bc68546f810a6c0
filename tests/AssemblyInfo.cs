using Xunit;

// The Tekla Structures stand-in reads its model folder from a process-wide setting.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
