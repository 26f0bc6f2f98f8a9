using Xunit;

// The app keeps its container, registered views and Xamarin.Forms platform in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
