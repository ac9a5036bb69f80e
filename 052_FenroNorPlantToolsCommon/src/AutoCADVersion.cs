namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The AutoCAD (Plant) releases the tools know. The value is the release year, so versions
    /// compare by their numeric value; a negative value means no valid version is set. Stored
    /// by name in the settings files.
    /// </summary>
    public enum AutoCADVersion
    {
        Undefined = -1,
        /// <summary>The program runs without AutoCAD.</summary>
        IndependentApplication = 1,
        AC2009 = 2009,
        AC2010 = 2010,
        AC2011 = 2011,
        AC2012 = 2012,
        AC2013 = 2013,
        AC2014 = 2014,
        AC2015 = 2015,
        AC2016 = 2016,
        AC2017 = 2017,
        AC2018 = 2018,
        AC2019 = 2019,
        AC2020 = 2020,
        AC2021 = 2021,
        AC2022 = 2022,
        AC2023 = 2023,
        AC2024 = 2024,
        AC2025 = 2025,
        AC2026 = 2026,
        AC2027 = 2027,
    }
}
