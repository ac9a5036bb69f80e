/*
 * Supplies nominal pipe diameter definitions from two sources held in static caches. The base list
 * is read from a CSV, found by searching the AutoCAD Plant support paths, and is built lazily on
 * first access. Lookups by display text, key, or value and unit return entries from that list and
 * append new entries for unknown sizes. Per-unit lists come from the imperial and metric parts
 * catalogs in the shared content folder. They are resolved through those same lookups, so they
 * share instances with the base list, and they are sorted and then cached by unit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using FenroNor.AcPlant;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PartsRepository;
using DevExpress.XtraSplashScreen;
using log4net;
using Microsoft.VisualBasic.FileIO;
using FenroNor.DevExpressUtils;


namespace FenroNor.PlantProjectConfig.Utilities
{
    using Exception = System.Exception;
    public static class PlantNominalDiameters
    {       
        /// <summary>
        /// Null or empty means not yet found, so the getter searches again on every access until a
        /// folder holding the CSV turns up. The setter can point it elsewhere directly.
        /// </summary>
        private static string _nominalDiameterFolder = null;
        /// <summary>
        /// Null means not loaded. Once built, including as an empty list after a failure, it is not
        /// reloaded, and later lookups append to it.
        /// </summary>
        private static List<NominalDiameterClass> _baseNominalDefinitions = null;
        /// <summary>
        /// Keyed by unit, "in" or "mm", and holds only non-empty catalog lists.
        /// </summary>
        private static Dictionary<string, List<NominalDiameterClass>> _predefinedNominalDiameters = null;
        private static string _sharedContentFolder = null;

        private static readonly string _nominalDiameterFileName = "NominalDiameterMap.csv";
        private static ILog Log => LogHelper.Log();

        public static string NominalDiameterFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_nominalDiameterFolder))
                {
                    // Each support path is searched recursively and the first hit wins. Paths that
                    // throw, for example because they no longer exist, are skipped. If none
                    // matches, the property returns null, and Path.Combine in
                    // BaseNominalDefinitions then throws ArgumentNullException, which its catch
                    // reports as a missing file.
                    foreach (string path in AutoCADRegistryUtil.GetAutocadSuportPathCollection(AutoCADVersionHelper.GetVersionFromMajor(Application.Version), PlantType.PlantProject))
                    {
                        try
                        {
                            string[] files = Directory.GetFiles(path, _nominalDiameterFileName, System.IO.SearchOption.AllDirectories);
                            if (files.Length > 0)
                            {
                                _nominalDiameterFolder = Path.GetDirectoryName(files[0]);
                                break;
                            }
                        }
                        catch (Exception exc)
                        {

                        }

                    }

                }
                
                return _nominalDiameterFolder;
            }

            set
            {
                _nominalDiameterFolder = value;
            }
        }

        public static List<NominalDiameterClass> BaseNominalDefinitions
        {
            get
            {
                if (_baseNominalDefinitions == null)
                {
                    try
                    {
                        string file = Path.Combine(NominalDiameterFolder, _nominalDiameterFileName);
                        if (File.Exists(file))
                        {
                            using (TextFieldParser p = new TextFieldParser(file))
                            {
                                // Lines starting with # are skipped and the first remaining row is
                                // the header. Columns are therefore located by name and may appear
                                // in any order.
                                p.CommentTokens = new string[] { "#" };
                                p.SetDelimiters(new string[] { "," });
                                p.HasFieldsEnclosedInQuotes = true;
                                List<string> keys = p.ReadFields().ToList();
                                int valueIndex = keys.IndexOf("NominalSizeValue");
                                int unitIndex = keys.IndexOf("NominalSizeUnit");
                                int displayIndex = keys.IndexOf("NominalSizeDisplay");

                                int alternativeValueIndex = keys.IndexOf("AlternativeSizeValue");
                                int alternativeValueUnit = keys.IndexOf("AlternativeSizeUnit");
                                int alternativeValueDisplay = keys.IndexOf("AlternativeSizeDisplay");

                                // If a required column is missing, its index is -1 and the first
                                // data row throws. The outer catch then reports the file as not
                                // found. A missing file skips this block, so it leaves the field
                                // null and the next access tries the file again.
                                _baseNominalDefinitions = new List<NominalDiameterClass>();
                                while (!p.EndOfData)
                                {
                                    string[] fields = p.ReadFields();
                                    // The invariant culture makes a value such as 12.5 parse the
                                    // same way on machines that use a comma as decimal separator.
                                    double value = Convert.ToDouble(fields[valueIndex], CultureInfo.InvariantCulture);
                                    string unit = fields[unitIndex];
                                    string display = fields[displayIndex];
                                    // -1 marks a row without an alternative size. A missing
                                    // alternative column (index -1), or an empty or non-numeric
                                    // value, throws inside this try and is swallowed, so the row
                                    // keeps only its primary size. If the value parses but a later
                                    // column is missing, the blank unit still blocks the mirrored
                                    // entry below.
                                    double aValue = -1;
                                    string aUnit = null;
                                    string aDisplay = null;
                                    try
                                    {
                                        aValue = Convert.ToDouble(fields[alternativeValueIndex], CultureInfo.InvariantCulture);
                                        aUnit = fields[alternativeValueUnit];
                                        aDisplay = fields[alternativeValueDisplay];
                                    }
                                    catch (Exception exc)
                                    {

                                    }
                                    
                                    NominalDiameterClass nominalDiameter = new NominalDiameterClass(value, unit, display, aValue, aUnit, aDisplay);
                                    // A row equal to an entry already in the list, judged by
                                    // NominalDiameterClass's own equality, is dropped.
                                    if (!_baseNominalDefinitions.Contains(nominalDiameter))
                                    {
                                        _baseNominalDefinitions.Add(nominalDiameter);
                                    }
                                    // A row with a complete alternative also yields the reverse
                                    // entry, so a lookup in either unit finds it. Example: 25, mm,
                                    // 25 with alternative 1, in, 1" adds (25 mm, alt 1 in) and (1
                                    // in, alt 25 mm).
                                    if (aValue > -1 && !string.IsNullOrWhiteSpace(aUnit) && !string.IsNullOrWhiteSpace(aDisplay))
                                    {
                                        NominalDiameterClass alternativeDiameter = new NominalDiameterClass(aValue, aUnit, aDisplay, value, unit, display);
                                        if (!_baseNominalDefinitions.Contains(alternativeDiameter))
                                        {
                                            _baseNominalDefinitions.Add(alternativeDiameter);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Any failure while locating or parsing the file ends here. It is logged
                        // together with the support-path list, an error dialog is shown, and an
                        // empty list is cached so the dialog appears only once.
                        Log.Error("Nominaldiameter definition file " + _nominalDiameterFileName + " not found.", exc);
                        List<string> paths = AutoCADRegistryUtil.GetAutocadSuportPathCollection(AutoCADVersionHelper.GetVersionFromMajor(Application.Version), PlantType.PlantProject);
                        string tpString = string.Empty;
                        if (paths != null && paths.Count > 0)
                        {
                            string delimiter = "-> ";
                            // Example: two paths A and B give "-> A" and "-> B" on separate lines.
                            tpString = delimiter + string.Join(Environment.NewLine + delimiter, paths);
                        }
                        Log.Info("TRUSTEDPATH contains:\n" + tpString);

                        string title = PlantToolsResources.NominalDimeterFileNotFoundHeader;
                        string footer = string.Format(PlantToolsResources.NominalDimeterFileNotFoundMessage, _nominalDiameterFileName, tpString);
                        var details = string.Join("|", new List<string>() 
                        { 
                            footer
                        });
                        GenericDialog.ShowError(1197, null, title, details, exc);
                        _baseNominalDefinitions = new List<NominalDiameterClass>();
                    }
                    
                }
                return _baseNominalDefinitions;
            }
        }

        public static NominalDiameterClass GetNominalDiameterClass(string key)
        {
            List<NominalDiameterClass> nds = null;
            try
            {
                // Either the display text or the key may be used, and the first match in list
                // order wins.
                nds = BaseNominalDefinitions.Where(o => o.NominalDiameterDisplay == key || o.NominalDiameterKey == key).ToList();
            }
            catch (Exception exc )
            {
                Log.Error("No nominal diameters defined for <" + key + ">", exc);
            }



            if (nds != null && nds.Count > 0)
            {
                return nds[0];
            }

            double value = 0;
            string unit = "mm";

            // With no match, the text is parsed instead. Example: "2 in" loses "in", becomes 2"
            // and is read as 2 inches by the architectural parser, while "50mm" becomes 50 and is
            // read as millimetres. The millimetre branch parses with the current culture, and null
            // or unparsable text throws to the caller.
            string pKey = key.Replace("mm", string.Empty).Trim();
            if (pKey.Contains("in"))
            {
                pKey = key.Replace("in", string.Empty).Trim();
                if (!pKey.EndsWith("\""))
                {
                    pKey += "\"";

                }
            }
            if (pKey.Contains("/") || pKey.Contains("\""))
            {
                unit = "in";
                value = Converter.StringToDistance(pKey, DistanceUnitFormat.Architectural);

            }
            else
            {
                unit = "mm";
                value = Convert.ToDouble(pKey);
            }

            // Resolving through the value overload means an unknown parsed size is added to the
            // base list.
            return GetNominalDiameterClass(value, unit);
        }

        public static NominalDiameterClass GetNominalDiameterClass(double nominalDiameter, string nominalUnit)
        {
            List<NominalDiameterClass> nds = null;
            try
            {
                // Matching uses exact double equality and case-sensitive unit equality.
                nds = BaseNominalDefinitions.Where(o => o.NominalDiameter == nominalDiameter && o.NominalUnit == nominalUnit)?.ToList();
            }
            catch (Exception exc)
            {
                Log.Error($"No nominal diameters defined for <{nominalDiameter}, {nominalUnit}>", exc);
            }

            if (nds != null && nds.Count > 0)
            {
                return nds[0];
            }
            // An unknown size is created without display text and appended to the shared base
            // list. Repeated lookups therefore return that same instance, and catalog loads can
            // grow the list.
            NominalDiameterClass createdNominalDimeter = new NominalDiameterClass(nominalDiameter, nominalUnit, null);
            BaseNominalDefinitions.Add(createdNominalDimeter);


            return createdNominalDimeter;
        }

        public static List<NominalDiameterClass> GetPredefinedNominalDiameters(SplashScreenManager runningWaitForm = null, string nominalUnit = null)
        {
            List<NominalDiameterClass> result = null;
            // A wait form passed in by the caller is reused and left open. Only a form created
            // here is closed in the finally block.
            bool showingWaitform = runningWaitForm != null;
            if (runningWaitForm == null)
            {
                runningWaitForm = new SplashScreenManager(null, typeof(FenroNor.DevExpressUtils.WaitFormDlg), true, true);
                if(runningWaitForm != null)
                {
                    if (!runningWaitForm.IsSplashFormVisible)
                    {
                        runningWaitForm.ShowWaitForm();
                    }
                    runningWaitForm.SetWaitFormLocation();
                    runningWaitForm.SetWaitFormCaption(PlantToolsResources.Loding_NominalDiameters_Caption);
                
                }
                
            }

            try
            {
                // When no unit is given, both catalogs are loaded, imperial first, so imperial
                // sizes come before metric ones in the combined list.
                if (string.IsNullOrEmpty(nominalUnit) || nominalUnit == "in")
                {
                    runningWaitForm.SetWaitFormDescription(PlantToolsResources.Loding_ImperialNominalDiameters_Caption);
                    result = GetCatalogNominalDiameters("in", "PlaceHolder Imperial.pspc", result);
                }

                if (string.IsNullOrEmpty(nominalUnit) || nominalUnit == "mm")
                {
                    runningWaitForm.SetWaitFormDescription(PlantToolsResources.Loding_MetricNominalDiameters_Caption);
                    result = GetCatalogNominalDiameters("mm", "PlaceHolder Metric.pspc", result);
                }
            }
            finally
            {
                if (!showingWaitform)
                {
                    if (runningWaitForm != null)
                    {
                        if (runningWaitForm.IsSplashFormVisible)
                        {
                            runningWaitForm.CloseWaitForm();
                            runningWaitForm = null;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A catalog list is cached for its unit only when it is non-empty, so a missing catalog,
        /// or one without sizes, is searched for again on every call. Whenever cached sizes are
        /// added, the returned list is a new one, so callers cannot change the cached list through
        /// it.
        /// </summary>
        private static List<NominalDiameterClass> GetCatalogNominalDiameters(string unit, string catalogName, List<NominalDiameterClass> result)
        {
            List<NominalDiameterClass> nominalDiameters = null;
            if (_predefinedNominalDiameters == null)
            {
                _predefinedNominalDiameters = new Dictionary<string, List<NominalDiameterClass>>();
            }

            if (!_predefinedNominalDiameters.ContainsKey(unit))
            {
                
                // The shared content folder is looked up once. If the lookup gives null or empty,
                // Directory.GetFiles throws and the exception propagates to the caller.
                if (string.IsNullOrEmpty(_sharedContentFolder))
                {
                    _sharedContentFolder = AutoCADRegistryUtil.GetPlantContentFolder(AutoCADVersionHelper.GetVersionFromMajor(Application.Version), PlantType.PlantProject);
                }

                string catalog = null;
                // The first file with this name anywhere under the folder is used. If none is
                // found, null is passed on, which yields no sizes.
                string[] files = Directory.GetFiles(_sharedContentFolder, catalogName, System.IO.SearchOption.AllDirectories);
                if (files.Length > 0)
                {
                    catalog = files[0];
                }

                nominalDiameters = GetNominalDiametersFromCatalog(catalog);
                SortNominals(nominalDiameters);
            }
            else
            {
                nominalDiameters = _predefinedNominalDiameters[unit];
            }



            if (nominalDiameters != null && nominalDiameters.Count > 0)
            {
                _predefinedNominalDiameters[unit] = nominalDiameters;

                if (result == null)
                {
                    result = new List<NominalDiameterClass>(nominalDiameters);
                }
                else
                {
                    result = result.Concat(nominalDiameters).ToList();
                }
            }

            return result;
        }

        public static List<NominalDiameterClass> GetNominalDiametersFromCatalog(string catalogPath)
        {
            List<NominalDiameterClass> catalogNominalDiameters = null;
            if (!string.IsNullOrEmpty(catalogPath) && File.Exists(catalogPath))
            {
                // The catalog is read as an SQLite database through the data handler of the
                // bolt-calculation settings.
                DataHandler.DataHandler dataHandler = SettingsManager.Instance.BoltCalculationData.GetDataHandler(catalogPath, BoltCalculationData.DatabaseType.SQLite); ;
                string table = "EngineeringItems";
                List<string> columns = new List<string>();
                columns.Add("NominalDiameter");
                columns.Add("NominalUnit");

                DataTable result = dataHandler.GetValues(table, columns);
                foreach (DataRow row in result.Rows)
                {
                    // The list is created on the first row, so a missing file or an empty table
                    // returns null rather than an empty list.
                    if (catalogNominalDiameters == null)
                    {
                        catalogNominalDiameters = new List<NominalDiameterClass>();
                    }

                    string unit = null;
                    object value = row["NominalDiameter"];
                    object uValue = row["NominalUnit"];
                    // Rows lacking either value are skipped. Each size goes through
                    // GetNominalDiameterClass, so catalog entries are the base list's instances,
                    // and sizes not in the CSV are added to that list.
                    if (value != null && value != DBNull.Value && uValue != null && uValue != DBNull.Value)
                    {
                        double number = Convert.ToDouble(value);
                        unit = uValue.ToString();
                        NominalDiameterClass nominalDiameter = GetNominalDiameterClass(number, unit);

                        if (!catalogNominalDiameters.Contains(nominalDiameter))
                        {
                            catalogNominalDiameters.Add(nominalDiameter);
                        }

                    }
                }
            }

            return catalogNominalDiameters;
        }

        public static void SortNominals(List<NominalDiameterClass> catalogNominalDiameters)
        {
            if (catalogNominalDiameters != null)
            {
                Dictionary<string, string[]> sortDict = new Dictionary<string, string[]>();
                // Sorts in place using StringUtils.NaturalCompare on the upper-cased keys. The
                // dictionary is created anew for each call and shared by all comparisons of that
                // sort.
                catalogNominalDiameters.Sort((x, y) => StringUtils.NaturalCompare(x.NominalDiameterKey.ToUpper(), y.NominalDiameterKey.ToUpper(), sortDict));
            }
        }

        public static NominalDiameter NominalDiameterFromDisplayStringByUnit(string size, Autodesk.ProcessPower.PartsRepository.Units requestedNominalDiameterUnit)
        {
            // Parses the display text with the parts repository's NominalDiameter. It is returned
            // when its units already match the request; otherwise its alternative size is
            // returned.
            NominalDiameter foundND = NominalDiameter.FromDisplayString(null, size);

            foundND = requestedNominalDiameterUnit == foundND.EUnits ? foundND : foundND.GetAlternativeND(null);

            return foundND;
        }
    }
}
