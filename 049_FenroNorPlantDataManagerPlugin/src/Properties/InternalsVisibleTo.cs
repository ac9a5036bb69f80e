using System.Runtime.CompilerServices;

// The tests call the plug-in's own classes (its manager, controllers and page views) as its commands do.
[assembly: InternalsVisibleTo("FenroNor.Tests")]
