using System.Runtime.CompilerServices;

// The suite's tests reach the licence rules that a start applies (LicenseManager.ApplyLicenseDateRules).
[assembly: InternalsVisibleTo("FenroNor.Tests")]
