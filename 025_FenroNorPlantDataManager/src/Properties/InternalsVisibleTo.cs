using System.Runtime.CompilerServices;

// The tests drive the data manager's own classes (manager, project manager, main form) directly.
[assembly: InternalsVisibleTo("FenroNor.Tests")]
