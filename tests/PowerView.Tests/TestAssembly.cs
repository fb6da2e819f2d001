using Xunit;

// The program's serializer caches and settings are process-wide and not made for concurrent use,
// so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
