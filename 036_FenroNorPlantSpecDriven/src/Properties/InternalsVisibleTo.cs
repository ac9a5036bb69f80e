using System.Runtime.CompilerServices;

// The tests start the plug-in's jobs behind its licence check with its own internal classes.
[assembly: InternalsVisibleTo("FenroNor.Tests")]
