using Xunit;

// The app keeps its state in statics (data folder, user, DB path): tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]
