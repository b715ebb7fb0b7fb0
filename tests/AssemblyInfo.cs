using Xunit;

// The simulated PLC and the native service state are one per process: run test classes one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
