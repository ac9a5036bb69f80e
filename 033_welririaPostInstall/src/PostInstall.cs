/*
 * Reads license-setup parameters from the command line and passes them to the license manager's
 * InitializeLicense, returning 0 on success or a negative code on failure. Named options are
 * parsed by the CommandLine library into ProgramArguments. When that parse fails and at least two
 * arguments are present, they are read by position instead, in the order name, file, regkey,
 * trial, keep, licensereset, setdate. A license file given without a drive letter is placed under
 * the system directory before the call, and any exception is returned as -1.
 */
using System;
using System.Collections.Generic;
using CommandLine;


namespace welriria.PostInstall
{
	class PostInstall
	{    
		public static int PostInstallExecute(string[] args)
		{
			try
			{
				// These defaults match the Default values on ProgramArguments, so the positional
				// path starts from the same settings as the named one.
				string name = null;
				string file = null;
				string regkey = null;
				int trialDays = 14;
				bool keep = false;
				int setTestStartDate = 0;
				bool licenseReset = false;

				// Both callbacks do nothing; the outcome is read from the result's Tag below.
				var result = Parser.Default.ParseArguments<ProgramArguments>(args)
				.WithParsed(RunOptions)
				.WithNotParsed(HandleParseError);

				if (result.Tag == ParserResultType.Parsed)
				{
					var parsedResult = (Parsed<ProgramArguments>)result;
					ProgramArguments arguments = parsedResult.Value;

					name = arguments.Name;
					file = arguments.File;
					regkey = arguments.Regkey;
					trialDays = arguments.Trial;
					keep = arguments.Keep;
					setTestStartDate = arguments.SetTestStartDate;
					licenseReset = arguments.LicenseReset;
				}
				else if (args.Length >= 2) // parameter given
				{
					// An option name here means named syntax was intended but failed to parse, so
					// the call returns -1 instead of taking a token such as "--name" as the
					// product name; Trim and ToLower let " -N " match too.
					foreach (var arg in args)
					{
						if (ProgramArguments.AllOptions.Contains(arg.Trim().ToLower()))
							return -1;
					}

					name = args[0]; //--name <name>
					file = args[1]; //--file <file>
					// An empty regkey is skipped without stopping the read, but an empty trial,
					// keep or licensereset value stops all later positions; for example "Prod
					// abc.def \"\" 30" gives trial 30 and a null regkey.
					if (args.Length > 2) // regkey is optional
					{
						if (!string.IsNullOrEmpty(args[2]))
							regkey = args[2]; //--regkey <regkey>
						if (args.Length > 3 && !string.IsNullOrEmpty(args[3])) // trial is optional
						{
							if (!int.TryParse(args[3], out trialDays)) //--trial <trial>
								return -3;
							if (args.Length > 4 && !string.IsNullOrEmpty(args[4])) // keep is optional
							{
								if (!bool.TryParse(args[4], out keep)) //--keep <keep>
									return -4;
								if (args.Length > 5 && !string.IsNullOrEmpty(args[5]))
								{
									// In the positional form licensereset is position 5 and
									// setdate is position 6, which is not the declaration order
									// below.
									if (!bool.TryParse(args[5], out licenseReset))
										return -5;
									if (args.Length > 6 && !string.IsNullOrEmpty(args[6]))
									{
										if (!int.TryParse(args[6], out setTestStartDate)) //--setdate <setdate>
											return -6;
									}
								}
							}
						}
					}
				}

				if (string.IsNullOrEmpty(name))
					return -1;

				if (string.IsNullOrEmpty(file))
					return -2;
				// "abc.def" has no separator at index 1 and becomes SystemDirectory\abc.def, while
				// "C:\x\abc.def" is kept; Path.Combine returns a rooted second path such as
				// "\x\abc.def" unchanged.
				if (file.Length < 2 || file[1] != System.IO.Path.VolumeSeparatorChar) // drive given?
				{
					file = System.IO.Path.Combine(Environment.SystemDirectory, file); // assume system directory, otherwise argument must be full path
				}
				FenroNor.Swp.LicenseManager.InitializeLicense(name, file, regkey, trialDays, keep, licenseReset, setTestStartDate);
			}
			catch (Exception)
			{
				return -1;
			}
			return 0;
		}

		private static void RunOptions(ProgramArguments opts)
		{
			return;
		}

		private static void HandleParseError(IEnumerable<Error> errs)
		{
			return;
		}

		class ProgramArguments
		{
			/// <summary>
			/// A new list is built on every access; add any new option's short and long forms here,
			/// or the positional fallback will accept it as a plain value.
			/// </summary>
			public static List<string> AllOptions {
				get {
					return new List<string>()
					{ "-n", "--name", "-f", "--file", "-r", "--regkey", "-t", "--trial", "-k", "--keep", "-l", "--licensereset", "-s", "--setdate", "--version", "--help"
					};
				}
			}

			/// <summary>
			/// Name and file are Required, so leaving either out makes the named parse fail and
			/// sends control to the positional fallback.
			/// </summary>
			[Option('n', "name", Required = true, HelpText = "Product name (like \"ProductName\").", Default = null)]
			public string Name { get; set; }
			[Option('f',"file", Required = true, HelpText = "License file name or license full file path (like \"abc.def\").", Default = null)]
			public string File { get; set; }
			[Option('r', "regkey", Required = false, HelpText = "HKLM registry key for license settings (like \"HKEY_LOCAL_MACHINE\\Software\\FenroNor\\PlantTools\\ProductName\" ).", Default = null)]
			public string Regkey { get; set; }
			[Option('t', "trial", Required = false, HelpText = "Trial days.", Default = 14)]
			public int Trial { get; set; }
			[Option('k', "keep", Required = false, HelpText = "Keep License If Active.", Default = false)]
			public bool Keep { get; set; }

			[Option('s', "setdate", Required = false, HelpText = "Set start date (like 20270312).", Default = 0)]
			public int SetTestStartDate { get; set; }

			[Option('l', "licensereset", Required = false, HelpText = "Create a complete fresh license.", Default = false)]
			public bool LicenseReset { get; set; }


		}
	}
}
