using Xunit;

// The plug-ins keep process-wide singletons (logs, localisation, settings): run tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
