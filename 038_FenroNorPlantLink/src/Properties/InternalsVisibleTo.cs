using System.Runtime.CompilerServices;

// The tests drive the plug-in's own classes (manager, project and link managers) directly.
[assembly: InternalsVisibleTo("FenroNor.Tests")]
