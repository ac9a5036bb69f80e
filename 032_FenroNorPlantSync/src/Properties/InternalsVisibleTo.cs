using System.Runtime.CompilerServices;

// The tests drive the plug-in's own classes (the Vault project picker of the add-target menu) directly.
[assembly: InternalsVisibleTo("FenroNor.Tests")]
