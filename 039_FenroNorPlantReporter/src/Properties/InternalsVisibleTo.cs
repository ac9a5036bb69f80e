using System.Runtime.CompilerServices;

// The tests drive the report program's own classes (project manager, query runner) directly.
[assembly: InternalsVisibleTo("FenroNor.Tests")]
