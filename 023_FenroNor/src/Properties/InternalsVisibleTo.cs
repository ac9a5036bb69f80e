using System.Runtime.CompilerServices;

// The suite's tests reach the migration's database processor (DBProcessor), which is internal to the program.
[assembly: InternalsVisibleTo("FenroNor.Tests")]
