using System.Xml.Serialization;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The AutoCAD (Plant) releases the tools know. The value is the release year, so versions
    /// compare by their numeric value; a negative value means no valid version is set. Stored
    /// in the settings files as the launchers (020, 048) read and write it: "v" and the year
    /// (v2024). Files written with the release names (AC2024) are still read.
    /// </summary>
    public enum AutoCADVersion
    {
        Undefined = -1,
        /// <summary>The program runs without AutoCAD.</summary>
        IndependentApplication = 1,
        [XmlEnum("v2009")]
        AC2009 = 2009,
        [XmlEnum("v2010")]
        AC2010 = 2010,
        [XmlEnum("v2011")]
        AC2011 = 2011,
        [XmlEnum("v2012")]
        AC2012 = 2012,
        [XmlEnum("v2013")]
        AC2013 = 2013,
        [XmlEnum("v2014")]
        AC2014 = 2014,
        [XmlEnum("v2015")]
        AC2015 = 2015,
        [XmlEnum("v2016")]
        AC2016 = 2016,
        [XmlEnum("v2017")]
        AC2017 = 2017,
        [XmlEnum("v2018")]
        AC2018 = 2018,
        [XmlEnum("v2019")]
        AC2019 = 2019,
        [XmlEnum("v2020")]
        AC2020 = 2020,
        [XmlEnum("v2021")]
        AC2021 = 2021,
        [XmlEnum("v2022")]
        AC2022 = 2022,
        [XmlEnum("v2023")]
        AC2023 = 2023,
        [XmlEnum("v2024")]
        AC2024 = 2024,
        [XmlEnum("v2025")]
        AC2025 = 2025,
        [XmlEnum("v2026")]
        AC2026 = 2026,
        [XmlEnum("v2027")]
        AC2027 = 2027,

        // The release names as older settings files hold them: read as the same releases, never
        // written (the serializer writes the first name of a value).
        [XmlEnum("AC2009")] AC2009Name = 2009,
        [XmlEnum("AC2010")] AC2010Name = 2010,
        [XmlEnum("AC2011")] AC2011Name = 2011,
        [XmlEnum("AC2012")] AC2012Name = 2012,
        [XmlEnum("AC2013")] AC2013Name = 2013,
        [XmlEnum("AC2014")] AC2014Name = 2014,
        [XmlEnum("AC2015")] AC2015Name = 2015,
        [XmlEnum("AC2016")] AC2016Name = 2016,
        [XmlEnum("AC2017")] AC2017Name = 2017,
        [XmlEnum("AC2018")] AC2018Name = 2018,
        [XmlEnum("AC2019")] AC2019Name = 2019,
        [XmlEnum("AC2020")] AC2020Name = 2020,
        [XmlEnum("AC2021")] AC2021Name = 2021,
        [XmlEnum("AC2022")] AC2022Name = 2022,
        [XmlEnum("AC2023")] AC2023Name = 2023,
        [XmlEnum("AC2024")] AC2024Name = 2024,
        [XmlEnum("AC2025")] AC2025Name = 2025,
        [XmlEnum("AC2026")] AC2026Name = 2026,
        [XmlEnum("AC2027")] AC2027Name = 2027,
    }
}
