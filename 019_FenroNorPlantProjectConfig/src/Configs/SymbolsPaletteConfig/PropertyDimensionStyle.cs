namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using log4net;
    using PlantToolLogger;
    using PlantToolsCommon;
    using PlantToolResources.Resources;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using DevExpressUtils;


    public partial class PropertyDimensionStyle : IPropertyDimensionStyle
    {
        /// <summary>
        /// This holds the snapshot made by MakeSaveCopy. It is not serialized and is not copied by
        /// AssignFrom, so a clone has no snapshot of its own.
        /// </summary>
        private PropertyDimensionStyle _saveCopy;
        private static ILog Log
        {
            // The logger is fetched from LogHelper on every access and is not cached in the class.
            get { return LogHelper.Log(); }
        }



        /// <summary>
        /// Number of decimal places to which formatting imperial values are calculated. Internal maxiumum is 8 which means that a maximum of 7 decimals places in the formatting,
        /// because a decimal place is always reserved for rounding.
        /// </summary>
        [XmlAttribute("dimadec")]
        public int Dimadec { get; set; } = DimadecDefault;
        /// <summary>
        /// XmlSerializer calls each ShouldSerializeX method by naming convention. Returning false
        /// leaves the attribute out, so only values that differ from the static defaults below are
        /// saved.
        /// </summary>
        public bool ShouldSerializeDimadec() { return Dimadec != DimadecDefault; }

        /// <summary>
        /// Displays dimension measurements in alternate units if value is true. Alternate units are always displayed inside square brackets [ ]. Any dimension settings that control alternate units will be ignored if it is false.
        /// </summary>
        [XmlAttribute("dimalt")]
        public bool Dimalt { get; set; } = DimaltDefault;
        public bool ShouldSerializeDimalt() { return Dimalt != DimaltDefault; }

        /// <summary>
        /// Sets the number of digits to the right of the decimal point of the alternate units value for a dimension, or the values in tolerance. For scaled values, DimaltD is the number of decimal places shown in a tolerance override.
        /// </summary>
        [XmlAttribute("dimaltd")]
        public int Dimaltd { get; set; } = DimaltdDefault;
        public bool ShouldSerializeDimaltd() { return Dimaltd != DimaltdDefault; }

        /// <summary>
        /// Sets the scaling factor for dimensions that include a secondary unit display. Primary dimensions in tolerances are not affected by this value.
        /// </summary>
        [XmlAttribute("dimaltf")]
        public double Dimaltf { get; set; } = DimaltfDefault;
        /// <summary>
        /// Doubles are compared with exact Equals, so any tiny difference from the default causes
        /// the value to be written.
        /// </summary>
        public bool ShouldSerializeDimaltf() { return !Dimaltf.Equals(DimaltfDefault); }

        /// <summary>
        /// Rounds the alternate units distance value for the 4th decimal in Dimensions. If DimaltRnd is, for example, set to 0.25, all alternate distances of 4th decimal value are rounded to the nearest 0.25 - .
        /// This function only applies to the unit that is being displayed (DimaltU unit.) For example, if primary is set to Imperial and alternate is set to Metric, Dimaltrnd applies only to the Metric values.
        /// </summary>
        [XmlAttribute("dimaltrnd")]
        public double Dimaltrnd { get; set; } = DimaltrndDefault;
        public bool ShouldSerializeDimaltrnd() { return !Dimaltrnd.Equals(DimaltrndDefault); }

        /// <summary>
        /// Sets the number of digits to the right of the decimal point for the alternate units value in a tolerance dimension.
        /// </summary>
        [XmlAttribute("dimalttd")]
        public int Dimalttd { get; set; } = DimalttdDefault;
        public bool ShouldSerializeDimalttd() { return Dimalttd != DimalttdDefault; }

        /// <summary>
        /// Controls suppression of zeros in alternate unit tolerance values. Values 0-3 affect feet-and-inch dimensions only.
        /// </summary>
        [XmlAttribute("dimalttz")]
        public int Dimalttz { get; set; } = DimalttzDefault;
        public bool ShouldSerializeDimalttz() { return Dimalttz != DimalttzDefault; }

        /// <summary>
        /// Sets units format for alternate units of all dimension substyles except Angular
        /// </summary>
        [XmlAttribute("dimaltu")]
        public int Dimaltu { get; set; } = DimaltuDefault;
        public bool ShouldSerializeDimaltu() { return Dimaltu != DimaltuDefault; }

        /// <summary>
        /// Controls suppression of zeros in primary unit tolerance values. Values 0-3 affect feet-and-inch dimensions only.
        /// </summary>
        [XmlAttribute("dimaltz")]
        public int Dimaltz { get; set; } = DimaltzDefault;
        public bool ShouldSerializeDimaltz() { return Dimaltz != DimaltzDefault; }

        /// <summary>
        /// Stores the prefix and suffix to use with alternate dimension measurements. Format of value is any text placed to the left of the angle brackets, then "<>" and then any text placed to the right of the angle brackets. For example, ABC<>DEF, where ABC is the prefix and DEF is the suffix, or ABC<> where great care must be taken to place any spaces needed in the prefix and suffix strings.
        /// </summary>
        [XmlAttribute("dimapost")]
        public string Dimapost { get; set; } = DimapostDefault;
        /// <summary>
        /// String properties default to null, so an empty string is treated like the default and is
        /// left out of the XML.
        /// </summary>
        public bool ShouldSerializeDimapost() { return !string.IsNullOrEmpty(Dimapost); }

        /// <summary>
        /// Controls placement of arc length dimension symbols. Value is 0, 1 or 2
        /// </summary>
        [XmlAttribute("dimarcsym")]
        public int Dimarcsym { get; set; } = DimarcsymDefault;
        public bool ShouldSerializeDimarcsym() { return Dimarcsym != DimarcsymDefault; }

        /// <summary>
        /// Sets dimensioning arrow size. This value can be a value from 1.0E-6 to 65535.9.
        /// </summary>
        [XmlAttribute("dimasz")]
        public double Dimasz { get; set; } = DimaszDefault;
        public bool ShouldSerializeDimasz() { return !Dimasz.Equals(DimaszDefault); }

        /// <summary>
        /// Dimatfit
        /// </summary>
        [XmlAttribute("dimatfit")]
        public int Dimatfit { get; set; } = DimatfitDefault;
        public bool ShouldSerializeDimatfit() { return Dimatfit != DimatfitDefault; }

        /// <summary>
        /// Sets format for alternate units of all dimension substyles except Angular
        /// </summary>
        [XmlAttribute("dimaunit")]
        public int Dimaunit { get; set; } = DimaunitDefault;
        public bool ShouldSerializeDimaunit() { return Dimaunit != DimaunitDefault; }

        /// <summary>
        /// Controls the suppression of zeros in angular dimension values. For unit format of angular dimension, value is 0-3. DIMAZIN is a bit value with possible values of 0, 1, 2, and 3:
        /// 0 = Displays all leading and trailing zeros.
        /// 1 = Suppresses leading zeros in decimal dimensions. 2 = Suppresses trailing zeros in decimal dimensions.
        /// 3 = Suppresses leading and trailing zeros.
        /// </summary>
        [XmlAttribute("dimazin")]
        public int Dimazin { get; set; } = DimazinDefault;
        public bool ShouldSerializeDimazin() { return Dimazin != DimazinDefault; }

        /// <summary>
        /// Sets the arrow block name. The block should exist but it will result in an error if it is not found.
        /// </summary>
        /// <example>
        /// For Angular up use "_DOT", example:
        /// <Dimblk BlockName="_DOT"></Dimblk>
        /// For ArchTickObliquetstyles use "_ARCHTICK", example:
        /// <Dimblk1 BlockName="_ARCHTICK"></Dimblk1>
        /// For check markstyles use "_CHECK", example:
        /// <Dimblk1 BlockName="_CHECK"></Dimblk1>
        /// For Closed filled style use "", example:
        /// BlockName="_CLOSEDFILLED"
        /// <Dimblk (BlockName="_CLOSEDFILLED" ?></Dimblk>
        /// <Dimblk1>closed filled</Dimblk1>
        /// For Object origin use "_DATUMFILLED", example:
        /// <Dimblk1 BlockName="_DATUMFILLED"></Dimblk1>
        /// For Dot "_DOT", example:
        /// <Dimblk1 BlockName="_DOT"></Dimblk1>
        /// For Dot Blank use "_DOTBLANK", example:
        /// <Dimblk1 BlockName="_DOTBLANK"></Dimblk1>
        /// For Dot smallStyles use "_DOT_DOTSMALL"
        /// <Dimblk1 BlockName="_DOT_DOTSMALL"></Dimblk1>
        /// For Integral symbol use "_INTEGRAL", example:
        /// <Dimblk1 BlockName="_INTEGRAL"></Dimblk1>
        /// For Small tick use "_NONE", example:
        /// <Dimblk1 BlockName="_NONE"></Dimblk1>
        /// For None use "_NONE", example:
        /// <Dimblk1 BlockName="_NONE"></Dimblk1>
        /// For None ArchTickObliquetstyles use "_OBLIQUE", example:
        /// <Dimblk1 BlockName="_OBLIQUE"></Dimblk1>
        /// For Open use "_OPEN", example:
        /// <Dimblk1 BlockName="_OPEN"></Dimblk1>
        /// <Dimblk1 BlockName="_OPEN_90"></Dimblk1>
        /// For Open30Styles use "_OPENDED30", example:
        /// <Dimblk1 BlockName="_OPENDED30"></Dimblk1>
        /// For Origin indication ut use "_ORIGIN", example:
        /// <Dimblk1 BlockName="_ORIGIN"></Dimblk1>
        /// For Origin indication ut use "_ORIGIN2", example:
        /// <Dimblk1 BlockName="_ORIGIN2"></Dimblk1>
        /// For Architectural tick use "_ARCHTICK", example:
        /// <Dimblk1 BlockName="_ARCHTICK"></Dimblk1>
        /// If left blank, closed filled is used.
        /// </example>
        [XmlAttribute("dimblk")]
        public string Dimblk { get; set; } = DimblkDefault;
        /// <summary>
        /// An empty block name is not serialized. AsToolsXml uses the same check to decide whether
        /// to write dimblk and run CheckDimArrow.
        /// </summary>
        public bool ShouldSerializeDimblk() { return !string.IsNullOrEmpty(Dimblk); }

        /// <summary>
        /// Sets the arrow block name for the first end of a dimension line when DimSAH is on. The block should exist but it will result in an error if it is not found.
        /// For examples see <see cref="Dimblk"/>
        /// </summary>
        [XmlAttribute("dimblk1")]
        public string Dimblk1 { get; set; } = Dimblk1Default;
        public bool ShouldSerializeDimblk1() { return !string.IsNullOrEmpty(Dimblk1); }

        /// <summary>
        /// Sets the arrow block name for the second end of a dimension line when DimSAH is on. The block should exist but it will result in an error if it is not found.
        /// For examples see <see cref="Dimblk"/>
        /// </summary>
        [XmlAttribute("dimblk2")]
        public string Dimblk2 { get; set; } = Dimblk2Default;
        public bool ShouldSerializeDimblk2() { return !string.IsNullOrEmpty(Dimblk2); }

        /// <summary>
        /// Controls the size of dimension break gaps.
        /// </summary>
        [XmlAttribute("dimbreaksize")]
        public double Dimbreaksize { get; set; } = DimbreaksizeDefault;
        public bool ShouldSerializeDimbreaksize() { return !Dimbreaksize.Equals(DimbreaksizeDefault); }

        /// <summary>
        /// Controls size of symbol drawn for center marks.
        /// positive = Centermarks
        /// negative = Centerlines
        /// 0 = none
        /// </summary>
        [XmlAttribute("dimcen")]
        public double Dimcen { get; set; } = DimcenDefault;
        public bool ShouldSerializeDimcen() { return !Dimcen.Equals(DimcenDefault); }

        /// <summary>
        /// Sets the color for dimension lines and leaders. This can be a color name "blue", or an index "0-255"
        /// </summary>
        /// <example>
        /// Color index 0: <Dimclrd Color="0" PaletteRed="" PaletteGreen="" PaletteBlue="" ColorMethod="BYBLOCK" ColorIndex="" />
        /// Color RGB: <Dimclrd Color="YELLOW" PaletteRed="255" PaletteGreen="255" PaletteBlue="0" ColorMethod="BYLAYER" Colorindex="" />
        /// </example>
        public PropertyColor Dimclrd { get; set; } = DimclrdDefault;
        /// <summary>
        /// This comparison uses PropertyColor's own inequality, and the default is a shared static
        /// PropertyColor(0) instance.
        /// </summary>
        public bool ShouldSerializeDimclrd() { return Dimclrd != DimclrdDefault; }


        /// <summary>
        /// Controls the color of dimension extension lines. This can be a color name "blue", or an index "0-255"
        /// </summary>
        /// <example>
        /// Color index 0: <Dimclre Color="0" PaletteRed="" PaletteGreen="" PaletteBlue="" ColorMethod="BYBLOCK" ColorIndex="" />
        /// Color RGB: <Dimclre Color="YELLOW" PaletteRed="255" PaletteGreen="255" PaletteBlue="0" ColorMethod="BYLAYER" Colorindex="" />
        /// </example>
        public PropertyColor Dimclre { get; set; } = DimclreDefault;
        public bool ShouldSerializeDimclre() { return Dimclre != DimclreDefault; }

        /// <summary>
        /// Controls the color of dimension text. This can be a color name "blue", or an index "0-255"
        /// </summary>
        /// <example>
        /// Color index 0: <Dimclrt Color="0" PaletteRed="" PaletteGreen="" PaletteBlue="" ColorMethod="BYBLOCK" ColorIndex="" />
        /// Color RGB: <Dimclrt Color="YELLOW" PaletteRed="255" PaletteGreen="255" PaletteBlue="0" ColorMethod="BYLAYER" Colorindex="" />
        /// </example>
        public PropertyColor Dimclrt { get; set; } = DimclrtDefault;
        public bool ShouldSerializeDimclrt() { return Dimclrt != DimclrtDefault; }

        /// <summary>
        /// Sets the number of decimal places in alternate units. If Dimunit = 8, number of significant decimal places is 7.
        /// DimaltD and DimaltDec has the same meaning (e.g. decimal places), but the 2 variables are maintained separately.
        /// replace DimDesc setting
        /// </summary>
        [XmlAttribute("dimdec")]
        public int Dimdec { get; set; } = DimdecDefault;
        public bool ShouldSerializeDimdec() { return Dimdec != DimdecDefault; }

        /// <summary>
        /// Extends dimension lines past extension lines
        /// </summary>
        [XmlAttribute("dimdle")]
        public double Dimdle { get; set; } = DimdleDefault;
        public bool ShouldSerializeDimdle() { return !Dimdle.Equals(DimdleDefault); }

        /// <summary>
        /// Controls spacing of dimension lines in baseline dimensions. If you enter a Dimdli value of 0, baseline dimension lines are drawn on top of each other. If DIMDLI is set to 0, the dimension line spacing for baseline dimensions is 0.38 (for Imperial unit format) or 9.0 for Metric (millimeter) unit format.
        /// </summary>
        [XmlAttribute("dimdli")]
        public double Dimdli { get; set; } = DimdliDefault;
        public bool ShouldSerializeDimdli() { return !Dimdli.Equals(DimdliDefault); }

        /// <summary>
        /// Sets a single-character decimal separator to use when creating dimensions whose unit format is decimal. If Dimdsep = "", the decimal separator is the period.
        /// </summary>
        [XmlAttribute("dimdsep")]
        public char Dimdsep { get; set; } = DimdsepDefault;
        public bool ShouldSerializeDimdsep() { return Dimdsep != DimdsepDefault; }

        /// <summary>
        /// Extends extension lines past dimension lines
        /// </summary>
        [XmlAttribute("dimexe")]
        public double Dimexe { get; set; } = DimexeDefault;
        public bool ShouldSerializeDimexe() { return !Dimexe.Equals(DimexeDefault); }

        /// <summary>
        /// Controls the offset of dimension lines from the origin points.
        /// </summary>
        [XmlAttribute("dimexo")]
        public double Dimexo { get; set; } = DimexoDefault;
        public bool ShouldSerializeDimexo() { return !Dimexo.Equals(DimexoDefault); }

        /// <summary>
        /// Dimfrac
        /// </summary>
        [XmlAttribute("dimfrac")]
        public int Dimfrac { get; set; } = DimfracDefault;
        public bool ShouldSerializeDimfrac() { return Dimfrac != DimfracDefault; }

        /// <summary>
        /// Sets the total length of fixed length extension lines.
        /// </summary>
        [XmlAttribute("dimfxlen")]
        public double Dimfxlen { get; set; } = DimfxlenDefault;
        public bool ShouldSerializeDimfxlen() { return !Dimfxlen.Equals(DimfxlenDefault); }

        /// <summary>
        /// Controls whether fixed length extension lines are on or off.
        /// </summary>
        [XmlAttribute("dimfxlenOn")]
        public bool DimfxlenOn { get; set; } = DimfxlenOnDefault;
        public bool ShouldSerializeDimfxlenOn() { return DimfxlenOn != DimfxlenOnDefault; }

        /// <summary>
        /// Sets the distance around the dimension text when the dimension line is broken to insert the text. Also sets the gap between annotation and a hook line created with the Leader command (if the hook line is enabled). If entered as a negative value, DimGap inserts a box around the dimension text.
        /// </summary>
        [XmlAttribute("dimgap")]
        public double Dimgap { get; set; } = DimgapDefault;
        public bool ShouldSerializeDimgap() { return !Dimgap.Equals(DimgapDefault); }

        /// <summary>
        /// Sets the angle of the oblique segment of a jogged dimension line. Values in degrees should be from 5.0 to 90.0
        /// </summary>
        [XmlAttribute("dimjogang")]
        public double Dimjogang { get; set; } = DimjogangDefault;
        /// <summary>
        /// Both sides are rounded to 8 decimals because the default is Math.PI / 4. A value read
        /// back from XML or the drawing may differ from it only in the last bits, and that should
        /// not count as a change. For example, 0.785398163397448 and Math.PI / 4 both round to
        /// 0.78539816.
        /// </summary>
        public bool ShouldSerializeDimjogang() { return !Math.Round(Dimjogang,8).Equals(Math.Round(DimjogangDefault,8)); }

        /// <summary>
        /// Controls the size of the symbol included in a jogged radius dimension. The dimension symbol is drawn scaled by the size value multiplied by the dimension text height.
        /// </summary>
        [XmlAttribute("dimjogsymbossize")]
        public double Dimjogsymbossize { get; set; } = DimjogsymbossizeDefault;
        /// <summary>
        /// This uses the same 8-decimal rounding as Dimjogang, so a value read back as
        /// 1.5000000000001 is treated as the 1.5 default and is not written.
        /// </summary>
        public bool ShouldSerializeDimjogsymbossize() { return !Math.Round(Dimjogsymbossize, 8).Equals(Math.Round(DimjogsymbossizeDefault, 8)); }

        /// <summary>
        /// Controls the justification of single-line text. Value 0-4 
        /// 0 = Text centered on the dimension line.
        /// 1 = Text next to the first extension line. 
        /// 2 = Text next to the second extension line.
        /// 3 = Text above and aligned with the first extension line. 
        /// 4 = Text above and aligned with the second extension line
        /// </summary>
        [XmlAttribute("dimjust")]
        public int Dimjust { get; set; } = DimjustDefault;
        public bool ShouldSerializeDimjust() { return Dimjust != DimjustDefault; }

        /// <summary>
        /// sets the arrow block name for leaders.
        /// </summary>
        [XmlAttribute("dimldrblk")]
        public string Dimldrblk { get; set; } = DimldrblkDefault;
        public bool ShouldSerializeDimldrblk() { return !string.IsNullOrEmpty(Dimldrblk); }

        /// <summary>
        /// Sets a scaling factor for linear dimensions with the exception of radius dimensions; these dimensions measure actual length. All dimension distances including radii, angles, and ordinates, are multiplied by DimScale.
        /// </summary>
        [XmlAttribute("dimlfac")]
        public double Dimlfac { get; set; } = DimlfacDefault;
        public bool ShouldSerializeDimlfac() { return !Dimlfac.Equals(DimlfacDefault); }

        /// <summary>
        /// Controls tolerance generation. If this value is different from zero, DIMTP and DIMTM values are ignored.
        /// </summary>
        [XmlAttribute("dimlim")]
        public bool Dimlim { get; set; } = DimlimDefault;
        public bool ShouldSerializeDimlim() { return Dimlim != DimlimDefault; }

        /// <summary>
        /// Sets the linetype for the first end of the dimension when DimSAH is on.
        /// </summary>
        public PropertyLineType Dimltex1 { get; set; } = Dimltex1Default;
        public bool ShouldSerializeDimltex1() { return Dimltex1 != Dimltex1Default; }

        /// <summary>
        /// Sets the linetype for the second end of the dimension line when DimSAH is on.
        /// </summary>
        public PropertyLineType Dimltex2 { get; set; } = Dimltex2Default;
        public bool ShouldSerializeDimltex2() { return Dimltex2 != Dimltex2Default; }

        /// <summary>
        /// Sets the linetype for the dimension line.
        /// </summary>
        public PropertyLineType Dimltype { get; set; } = DimltypeDefault;
        public bool ShouldSerializeDimltype() { return Dimltype != DimltypeDefault; }

        /// <summary>
        /// Dimlunit
        /// </summary>
        [XmlAttribute("dimlunit")]
        public int Dimlunit { get; set; } = DimlunitDefault;
        public bool ShouldSerializeDimlunit() { return Dimlunit != DimlunitDefault; }

        /// <summary>
        /// Controls lineweight of dimension lines
        /// </summary>
        public PropertyLineWeight Dimlwd { get; set; } = DimlwdDefault;
        public bool ShouldSerializeDimlwd() { return Dimlwd != DimlwdDefault; }

        /// <summary>
        /// Controls lineweight of extension lines
        /// </summary>
        public PropertyLineWeight Dimlwe { get; set; } = DimlweDefault;
        public bool ShouldSerializeDimlwe() { return Dimlwe != DimlweDefault; }

        /// <summary>
        /// Stores the prefix and suffix to use with dimension measurements.
        /// Format of value is any text placed to the left of the angle brackets, then "<>" and then any text placed to the right of the angle brackets. For example, ABC<>DEF, where ABC is the prefix and DEF is the suffix, or ABC<> or <>DEF
        /// </summary>
        [XmlAttribute("dimpost")]
        public string Dimpost { get; set; } = DimpostDefault;
        public bool ShouldSerializeDimpost() { return !string.IsNullOrEmpty(Dimpost); }

        /// <summary>
        /// Rounds off all dimensioning distances. For example, if Dimrnd is 0.25, all dimension distances are rounded to the nearest 0.25 - *. If Dimrnd is 1.0, all distances are rounded to the nearest integer.
        /// Rounding factor is 0.25 by default for unit format "Architectural".
        /// If seperate rounding factors are needed, we will need mor properties
        /// </summary>
        [XmlAttribute("dimrnd")]
        public double Dimrnd { get; set; } = DimrndDefault;
        public bool ShouldSerializeDimrnd() { return !Dimrnd.Equals(DimrndDefault); }

        /// <summary>
        /// Controls whether arrowheads are drawn when dimensioning a block whose INSUNITS value is set to inches or feet. False = Arrowheads are not drawn. True = Uses the values stored in the DimBlk1 and DimBlk2 to draw the arrowheads.
        /// </summary>
        [XmlAttribute("dimsah")]
        public bool Dimsah { get; set; } = DimsahDefault;
        public bool ShouldSerializeDimsah() { return Dimsah != DimsahDefault; }

        /// <summary>
        /// Sets the overall dimensioning scale factor.
        /// </summary>
        [XmlAttribute("dimscale")]
        public double Dimscale { get; set; } = DimscaleDefault;
        public bool ShouldSerializeDimscale() { return !Dimscale.Equals(DimscaleDefault); }

        /// <summary>
        /// Suppresses display of the first extension line. False = Dimension line extends beyond the extension lines. True = Suppress the dimension line.
        /// </summary>
        [XmlAttribute("dimsd1")]
        public bool Dimsd1 { get; set; } = Dimsd1Default;
        public bool ShouldSerializeDimsd1() { return Dimsd1 != Dimsd1Default; }

        /// <summary>
        /// Suppresses display of the second extension line. False = Dimension line extends beyond the extension lines. True = Suppress the dimension line.
        /// </summary>
        [XmlAttribute("dimsd2")]
        public bool Dimsd2 { get; set; } = Dimsd2Default;
        public bool ShouldSerializeDimsd2() { return Dimsd2 != Dimsd2Default; }

        /// <summary>
        /// Suppresses display of the first dimension line and arrowhead. False = Draw dimension line and arrowhead. True = Suppress display the dimension line and arrowhead.
        /// </summary>
        [XmlAttribute("dimse1")]
        public bool Dimse1 { get; set; } = Dimse1Default;
        public bool ShouldSerializeDimse1() { return Dimse1 != Dimse1Default; }

        /// <summary>
        /// Suppresses display of the second dimension line and arrowhead. False = Draw dimension line and arrowhead. True = Suppress display the dimension line and arrowhead.
        /// </summary>
        [XmlAttribute("dimse2")]
        public bool Dimse2 { get; set; } = Dimse2Default;
        public bool ShouldSerializeDimse2() { return Dimse2 != Dimse2Default; }

        /// <summary>
        /// Suppresses extension lines that would otherwise fall inside or outside (depending on Dimtix variable value) the dimension line. Drawing space objects that make up the dimension (arrowheads, text and leader) overriding the DIMSOXD setting if both DIMSOXD and DIMTIX are 1
        /// </summary>
        [XmlAttribute("dimsoxd")]
        public bool Dimsoxd { get; set; } = DimsoxdDefault;
        public bool ShouldSerializeDimsoxd() { return Dimsoxd != DimsoxdDefault; }

        /// <summary>
        /// dimtad
        /// </summary>
        [XmlAttribute("dimtad")]
        public int Dimtad { get; set; } = DimtadDefault;
        public bool ShouldSerializeDimtad() { return Dimtad != DimtadDefault; }

        /// <summary>
        /// sets the number of decimal places for the tolerance values of a primary dimension.
        /// replaces DimTdSep setting
        /// </summary>
        [XmlAttribute("dimtdec")]
        public int Dimtdec { get; set; } = DimtdecDefault;
        public bool ShouldSerializeDimtdec() { return Dimtdec != DimtdecDefault; }

        /// <summary>
        /// Specifies the text fit: Both, Eiter, Arrows, spaces, text protected
        /// </summary>
        [XmlAttribute("dimtfac")]
        public double Dimtfac { get; set; } = DimtfacDefault;
        public bool ShouldSerializeDimtfac() { return !Dimtfac.Equals(DimtfacDefault); }

        /// <summary>
        /// Controls the background of dimension text. An integer in the range from 0 to 3)
        /// 0 - 不使用背景色
        /// 1 - 标注文字背景色与 AutoCAD背景的颜色保持一致
        /// 2 - 标注文字的背景色由 DimTFillClr指定，图形显示区域的 AutoCAD背景颜色由DimTFillClr指定
        /// 3 - 图形显示区域的 AutoCAD背景颜色由DimTFillClr指定
        /// </summary>
        [XmlAttribute("dimtfill")]
        public int Dimtfill { get; set; } = DimtfillDefault;
        public bool ShouldSerializeDimtfill() { return Dimtfill != DimtfillDefault; }

        /// <summary>
        /// Sets the color for dimension text background using the standard method
        /// </summary>
        public PropertyColor Dimtfillclr { get; set; } = DimtfillclrDefault;
        public bool ShouldSerializeDimtfillclr() { return Dimtfillclr != DimtfillclrDefault; }

        /// <summary>
        /// Controls the placement of dimension text on the inside of the extension lines.
        /// Note: In Version AutoCAD 2017, the value of Dimtih is always set to True. The following behavior does not apply.
        /// If DimTIH and DimTOH are different, the setting of the closest state to the text will be used for both text positions. For example, if DimTIH is 1, and DimTOH is 0, the value stored in the standard drawing file (DWG) is 1, which is the more important of the 2 states (more important meaning the state closer to the text). Thus, this tool does not retain "inconsistent" states like these.
        /// </summary>
        [XmlAttribute("dimtih")]
        public bool Dimtih { get; set; } = DimtihDefault;
        public bool ShouldSerializeDimtih() { return Dimtih != DimtihDefault; }

        /// <summary>
        /// Controls the placement of dimension text on the outside of the extension lines. When it is On, dimension lines are forced between the extension lines, even when the arrowheads are placed outside the extension lines because of limited space. When it is Off, text and arrowheads are both placed outside the extension lines when there is not enough space inside.
        /// </summary>
        [XmlAttribute("dimtix")]
        public bool Dimtix { get; set; } = DimtixDefault;
        public bool ShouldSerializeDimtix() { return Dimtix != DimtixDefault; }

        /// <summary>
        /// Sets the minimum (or lower) tolerance limit for dimension text when DIMTOL or DIMLIM is on. DIMLIM sets dimension text to show as a limit generated dimension; tolerances are not calculated.
        /// </summary>
        [XmlAttribute("dimtm")]
        public double Dimtm { get; set; } = DimtmDefault;
        public bool ShouldSerializeDimtm() { return !Dimtm.Equals(DimtmDefault); }

        /// <summary>
        /// Defines how text is positioned when it is moved.
        /// </summary>
        [XmlAttribute("dimtmove")]
        public int Dimtmove { get; set; } = DimtmoveDefault;
        public bool ShouldSerializeDimtmove() { return Dimtmove != DimtmoveDefault; }

        /// <summary>
        /// Controls the drawing of a dimension line between extension lines when dimension text is placed outside the extension lines. False = Do not draw dimension line between extension lines.True = Draw dimension line between extension lines, even when DIMTIX is zero.
        /// </summary>
        [XmlAttribute("dimtofl")]
        public bool Dimtofl { get; set; } = DimtoflDefault;
        public bool ShouldSerializeDimtofl() { return Dimtofl != DimtoflDefault; }

        /// <summary>
        /// Forces dimension text to be drawn parallel to the dimension line, when the text is outside of the extension line. False = The dimension text is aligned horizontally. True = The dimension text is aligned parallel with the dimension.
        /// </summary>
        [XmlAttribute("dimtoh")]
        public bool Dimtoh { get; set; } = DimtohDefault;
        public bool ShouldSerializeDimtoh() { return Dimtoh != DimtohDefault; }

        /// <summary>
        /// Determines whether dimension tolerances or limits format is on or off.
        /// </summary>
        [XmlAttribute("dimtol")]
        public bool Dimtol { get; set; } = DimtolDefault;
        public bool ShouldSerializeDimtol() { return Dimtol != DimtolDefault; }

        /// <summary>
        /// Controls the alignment of tolerances and fit dimensions. Value 0-2 have the following meanings:
        /// 0 = Align operators along a common point.
        /// 1 = Align tolerances around the decimal point.
        /// 2 = Align lower dimensions around the decimal point and align tolerances around the operational sign.
        /// </summary>
        [XmlAttribute("dimtolalign")]
        public int Dimtolalign { get; set; } = DimtolalignDefault;
        public bool ShouldSerializeDimtolalign() { return Dimtolalign != DimtolalignDefault; }

        /// <summary>
        /// Controls the vertical justification of tolerance values relative to the nominal dimension text. 0-2
        /// </summary>
        [XmlAttribute("dimtolj")]
        public int Dimtolj { get; set; } = DimtoljDefault;
        public bool ShouldSerializeDimtolj() { return Dimtolj != DimtoljDefault; }

        /// <summary>
        /// Sets the maximum (or upper) tolerance limit for dimension text when DIMTOL or DIMLIM is on. DIMLIM sets dimension text to be a limit generated dimension, and tolerances are not calculated.
        /// </summary>
        [XmlAttribute("dimtp")]
        public double Dimtp { get; set; } = DimtpDefault;
        public bool ShouldSerializeDimtp() { return !Dimtp.Equals(DimtpDefault); }

        /// <summary>
        /// Specifies the size of oblique strokes drawn instead of arrowheads for linear, radius and diameter dimensioning.
        /// </summary>
        [XmlAttribute("dimtsz")]
        public double Dimtsz { get; set; } = DimtszDefault;
        public bool ShouldSerializeDimtsz() { return !Dimtsz.Equals(DimtszDefault); }

        /// <summary>
        /// Controls the vertical position of dimension text above or below the dimension line.
        /// </summary>
        [XmlAttribute("dimtvp")]
        public double Dimtvp { get; set; } = DimtvpDefault;
        public bool ShouldSerializeDimtvp() { return !Dimtvp.Equals(DimtvpDefault); }

        /// <summary>
        /// Sets the style for dimension text. The text style determines font properties in dimension text.
        /// </summary>
        public PropertyTextStyle Dimtxsty { get; set; } = DimtxstyDefault;
        /// <summary>
        /// The text style is skipped when it equals the default, and also whenever its name is
        /// exactly "Standard". A "Standard" style that differs from the default in other ways is
        /// still not serialized. A null Dimtxsty is written, because its Name is read with a null
        /// check.
        /// </summary>
        public bool ShouldSerializeDimtxsty() { return Dimtxsty != DimtxstyDefault && !"Standard".Equals(Dimtxsty?.Name); }

        /// <summary>
        /// Sets the height of dimension text unless the current text style has a fixed height.
        /// </summary>
        [XmlAttribute("dimtxt")]
        public double Dimtxt { get; set; } = DimtxtDefault;
        public bool ShouldSerializeDimtxt() { return !Dimtxt.Equals(DimtxtDefault); }

        /// <summary>
        /// Controls the direction of dimension text. If Dimtxtdirection = true, text flows right-to-left. If it is equal to 0 (false), text flows left-to-right.
        /// </summary>
        [XmlAttribute("dimtxtdirection")]
        public bool Dimtxtdirection { get; set; } = DimtxtdirectionDefault;
        public bool ShouldSerializeDimtxtdirection() { return Dimtxtdirection != DimtxtdirectionDefault; }

        /// <summary>
        /// Controls the suppression of zeros in tolerance values.
        /// </summary>
        [XmlAttribute("dimtzin")]
        public int Dimtzin { get; set; } = DimtzinDefault;
        public bool ShouldSerializeDimtzin() { return Dimtzin != DimtzinDefault; }

        /// <summary>
        /// Controls dimension text and arrowhead adjustments.False = Updates dimensioning immediately after Dimstyle command.
        /// True = Prompts for dimension text and arrowhead adjustments.
        /// </summary>
        [XmlAttribute("dimupt")]
        public bool Dimupt { get; set; } = DimuptDefault;
        public bool ShouldSerializeDimupt() { return Dimupt != DimuptDefault; }

        /// <summary>
        /// Controls the suppression of zeros in primary unit dimension values.
        /// Value 0-15 (bit coded)
        /// If this is even, 0 feet are written after the decimal point (instead of 0'-6")
        /// If this is odd, leading 0 feet are removed (instead of 0'-6")
        /// Bit No. 	1 	2 	3 	4
        /// Value 	0 	1 	2 	3
        /// Meaning 	Suppress leading Zeros 	Suppress trailing Zeros 	Suppress zero feet 	Suppress zero inches
        /// </summary>
        [XmlAttribute("dimzin")]
        public int Dimzin { get; set; } = DimzinDefault;
        public bool ShouldSerializeDimzin() { return Dimzin != DimzinDefault; }

        /// <summary>
        /// This parameterless constructor is needed by XmlSerializer and by Clone. All properties
        /// keep their defaults and Name stays null, so HasValue is false.
        /// </summary>
        public PropertyDimensionStyle()
        {
        }

        /// <summary>
        /// Builds the style from a tools-XML Dimstyle element. See AssignFrom(XElement) for which
        /// attributes are read and what happens when elements are missing.
        /// </summary>
        public PropertyDimensionStyle(XElement data)
        {
            AssignFrom(data);
        }

        /// <summary>
        /// Sets only the name and the IsOther flag. Every dimension value keeps its default.
        /// </summary>
        public PropertyDimensionStyle(string name, bool isOther = false)
        {
            PropertyDimensionStyleInit(name, isOther);
        }

        /// <summary>
        /// This is shared by the named constructor and both AssignFrom overloads, so name and
        /// IsOther are always set together. The XML overload passes no isOther, which resets it to
        /// false.
        /// </summary>
        public void PropertyDimensionStyleInit(string name, bool isOther = false)
        {
            Name = name;
            IsOther = isOther;
        }

        /// <summary>
        /// Copies a style from a drawing. Passing null leaves an unnamed style with all defaults
        /// instead of throwing.
        /// </summary>
        public PropertyDimensionStyle(DimStyleTableRecord dimStyleTableRecord)
        {
            if (dimStyleTableRecord is null)
                return;
            Name = dimStyleTableRecord.Name;
            Dimadec = dimStyleTableRecord.Dimadec;
            Dimalt = dimStyleTableRecord.Dimalt;
            Dimaltd = dimStyleTableRecord.Dimaltd;
            Dimaltf = dimStyleTableRecord.Dimaltf;
            Dimaltrnd = dimStyleTableRecord.Dimaltrnd;
            Dimalttd = dimStyleTableRecord.Dimalttd;
            Dimalttz = dimStyleTableRecord.Dimalttz;
            Dimaltu = dimStyleTableRecord.Dimaltu;
            Dimaltz = dimStyleTableRecord.Dimaltz;
            Dimapost = dimStyleTableRecord.Dimapost;
            Dimarcsym = dimStyleTableRecord.Dimarcsym;
            Dimasz = dimStyleTableRecord.Dimasz;
            Dimatfit = dimStyleTableRecord.Dimatfit;
            Dimaunit = dimStyleTableRecord.Dimaunit;
            Dimazin = dimStyleTableRecord.Dimazin;
            Dimcen = dimStyleTableRecord.Dimcen;
            Dimclrd = new PropertyColor(dimStyleTableRecord.Dimclrd);
            Dimclre = new PropertyColor(dimStyleTableRecord.Dimclre);
            Dimclrt = new PropertyColor(dimStyleTableRecord.Dimclrt);
            Dimdec = dimStyleTableRecord.Dimdec;
            Dimdle = dimStyleTableRecord.Dimdle;
            Dimdli = dimStyleTableRecord.Dimdli;
            Dimdsep = dimStyleTableRecord.Dimdsep;
            Dimexe = dimStyleTableRecord.Dimexe;
            Dimexo = dimStyleTableRecord.Dimexo;
            Dimfrac = dimStyleTableRecord.Dimfrac;
            Dimfxlen = dimStyleTableRecord.Dimfxlen;
            this.DimfxlenOn = dimStyleTableRecord.DimfxlenOn;
            Dimgap = dimStyleTableRecord.Dimgap;
            Dimjogang = dimStyleTableRecord.Dimjogang;
            Dimjust = dimStyleTableRecord.Dimjust;
            Dimlfac = dimStyleTableRecord.Dimlfac;
            Dimlim = dimStyleTableRecord.Dimlim;
            // An invalid ObjectId for a linetype or text style becomes null rather than a wrapper
            // around an empty id.
            Dimltex1 = dimStyleTableRecord.Dimltex1.IsValid ? new PropertyLineType(dimStyleTableRecord.Dimltex1) : null;
            Dimltex2 = dimStyleTableRecord.Dimltex2.IsValid ? new PropertyLineType(dimStyleTableRecord.Dimltex2) : null;
            Dimltype = dimStyleTableRecord.Dimltype.IsValid ? new PropertyLineType(dimStyleTableRecord.Dimltype) : null;
            Dimlunit = dimStyleTableRecord.Dimlunit;
            Dimlwd = new PropertyLineWeight(dimStyleTableRecord.Dimlwd);
            Dimlwe = new PropertyLineWeight(dimStyleTableRecord.Dimlwe);
            Dimpost = dimStyleTableRecord.Dimpost;
            Dimrnd = dimStyleTableRecord.Dimrnd;
            Dimsah = dimStyleTableRecord.Dimsah;
            Dimscale = dimStyleTableRecord.Dimscale;
            Dimsd1 = dimStyleTableRecord.Dimsd1;
            Dimsd2 = dimStyleTableRecord.Dimsd2;
            Dimse1 = dimStyleTableRecord.Dimse1;
            Dimse2 = dimStyleTableRecord.Dimse2;
            Dimsoxd = dimStyleTableRecord.Dimsoxd;
            Dimtad = dimStyleTableRecord.Dimtad;
            Dimtdec = dimStyleTableRecord.Dimtdec;
            Dimtfac = dimStyleTableRecord.Dimtfac;
            Dimtfill = dimStyleTableRecord.Dimtfill;
            Dimtfillclr = new PropertyColor(dimStyleTableRecord.Dimtfillclr);
            Dimtih = dimStyleTableRecord.Dimtih;
            Dimtix = dimStyleTableRecord.Dimtix;
            Dimtm = dimStyleTableRecord.Dimtm;
            Dimtmove = dimStyleTableRecord.Dimtmove;
            Dimtofl = dimStyleTableRecord.Dimtofl;
            Dimtoh = dimStyleTableRecord.Dimtoh;
            Dimtol = dimStyleTableRecord.Dimtol;
            Dimtolj = dimStyleTableRecord.Dimtolj;
            Dimtp = dimStyleTableRecord.Dimtp;
            Dimtsz = dimStyleTableRecord.Dimtsz;
            Dimtvp = dimStyleTableRecord.Dimtvp;
            Dimtxsty = dimStyleTableRecord.Dimtxsty.IsValid ? new PropertyTextStyle(dimStyleTableRecord.Dimtxsty) : null;
            Dimtxt = dimStyleTableRecord.Dimtxt;
            Dimtxtdirection = dimStyleTableRecord.Dimtxtdirection;
            Dimtzin = dimStyleTableRecord.Dimtzin;
            Dimupt = dimStyleTableRecord.Dimupt;
            Dimzin = dimStyleTableRecord.Dimzin;

            // Arrow blocks are stored in the record as ObjectIds, so their names must be read
            // through a transaction on the active document's database. This assumes the record
            // belongs to that database.
            using (Transaction tr = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
            {
                if (dimStyleTableRecord.Dimblk.IsValid)
                {
                    // If an id does not resolve to a BlockTableRecord, the block name keeps its
                    // null default.
                    if (tr.GetObject(dimStyleTableRecord.Dimblk, OpenMode.ForRead) is BlockTableRecord btr)
                    {
                        Dimblk = btr.Name;
                    }
                }
                if (dimStyleTableRecord.Dimblk1.IsValid)
                {
                    if (tr.GetObject(dimStyleTableRecord.Dimblk1, OpenMode.ForRead) is BlockTableRecord btr)
                    {
                        Dimblk1 = btr.Name;
                    }
                }
                if (dimStyleTableRecord.Dimblk2.IsValid)
                {
                    if (tr.GetObject(dimStyleTableRecord.Dimblk2, OpenMode.ForRead) is BlockTableRecord btr)
                    {
                        Dimblk2 = btr.Name;
                    }
                }
                if (dimStyleTableRecord.Dimldrblk.IsValid)
                {
                    if (tr.GetObject(dimStyleTableRecord.Dimldrblk, OpenMode.ForRead) is BlockTableRecord btr)
                    {
                        Dimldrblk = btr.Name;
                    }
                }
            }

            if (dimStyleTableRecord.XData is ResultBuffer rb)
            {
                // Only these three properties are taken from the record's XData. If a key is
                // missing, the property keeps its class default. The casts rely on ReadXData
                // having stored a double or an int for that key.
                Dictionary<string, object> d = ReadXData(rb);
                if (d.ContainsKey(DimBreakSizeKey))               { Dimbreaksize = (double)d[DimBreakSizeKey]; }
                if (d.ContainsKey(DimJogSymbolSizeKey))           { Dimjogsymbossize = (double)d[DimJogSymbolSizeKey]; }
                if (d.ContainsKey(DimTolAlignKey))                { Dimtolalign = (int)d[DimTolAlignKey]; }
            }
        }

        /// <summary>
        /// Turns a style's XData into a key-to-value map. Only the three keys declared below can
        /// appear. A null buffer gives an empty map.
        /// </summary>
        private static Dictionary<string, Object> ReadXData(ResultBuffer result)
        {
            string dp = null;
            var d = new Dictionary<string, Object>();
            if (result is not null)
            {
                var g = result.GetEnumerator();
                while (g.MoveNext())
                {
                    TypedValue v = g.Current;
                    // A 1070 entry with one of the three recognised codes sets which key the
                    // following values belong to. Any other 1070 entry clears that key, so values
                    // after it are ignored until a recognised code appears again. Right after the
                    // tolerance-alignment code, the next 1070 entry is its value.
                    if ( 1070 == v.TypeCode && dp != DimTolAlignKey)
                    {
                        if ((short)388 == (short)v.Value)       {dp = DimJogSymbolSizeKey;}
                        else if ((short)391 == (short)v.Value)  { dp = DimBreakSizeKey; }
                        else if ((short)392 == (short)v.Value)  { dp = DimTolAlignKey; }
                        else                                    { dp = null; }
                        // The marker entry itself is never stored as a value. Because of this
                        // `continue`, the 1070 case in the switch below only runs for the value
                        // entry that follows the tolerance-alignment code.
                        continue;
                    }
                    // Entries that come before any recognised marker, or after an unrecognised
                    // one, do nothing.
                    if (string.IsNullOrEmpty(dp)) { continue; }
                    switch (v.TypeCode)
                    {
                        // Later entries for the same key overwrite earlier ones, so the last value
                        // after a marker wins.
                        case 1040:
                            d[dp] = (double)v.Value;
                            break;
                        case 1070:
                            d[dp] = Convert.ToInt32(v.Value);
                            dp = null;
                            break;

                    }
                }
            }
            return d;
        }

        /// <summary>
        /// These defaults drive the ShouldSerialize methods and the initial values of the
        /// properties. They are static and not readonly, so changing one at runtime affects every
        /// instance and every later save.
        /// </summary>
        private static int DimadecDefault = 0;
        private static bool DimaltDefault = false;
        private static int DimaltdDefault = 2;
        private static double DimaltfDefault = 25.4;
        private static double DimaltrndDefault = 0.0;
        private static int DimalttdDefault = 2;
        private static int DimalttzDefault = 0;
        private static int DimaltuDefault = 2;
        private static int DimaltzDefault = 0;
        private static string DimapostDefault = null;
        private static int DimarcsymDefault = 0;
        private static double DimaszDefault = 0.18;
        private static int DimatfitDefault = 3;
        private static int DimaunitDefault = 0;
        private static int DimazinDefault = 0;
        private static string DimblkDefault = null;
        private static string Dimblk1Default = null;
        private static string Dimblk2Default = null;
        private static double DimbreaksizeDefault = 0.125;
        private static double DimcenDefault = 0.09;
        /// <summary>
        /// The reference-typed defaults are single shared instances. A property that still holds
        /// one of them is that same object, so mutating it in place would change the default for
        /// all instances.
        /// </summary>
        private static PropertyColor DimclrdDefault = new PropertyColor(0);
        private static PropertyColor DimclreDefault = new PropertyColor(0);
        private static PropertyColor DimclrtDefault = new PropertyColor(0);
        private static int DimdecDefault = 4;
        private static double DimdleDefault = 0.0;
        private static double DimdliDefault = 0.38;
        private static char DimdsepDefault = '.';
        private static double DimexeDefault = 0.18;
        private static double DimexoDefault = 0.0625;
        private static int DimfracDefault = 0;
        private static double DimfxlenDefault = 1.0;
        private static bool DimfxlenOnDefault = false;
        private static double DimgapDefault = 0.09;
        private static double DimjogangDefault = Math.PI / 4;
        private static double DimjogsymbossizeDefault = 1.5;
        private static int DimjustDefault = 0;
        private static string DimldrblkDefault = null;
        private static double DimlfacDefault = 1.0;
        private static bool DimlimDefault = false;
        private static PropertyLineType Dimltex1Default = null;
        private static PropertyLineType Dimltex2Default = null;
        private static PropertyLineType DimltypeDefault = null;
        private static int DimlunitDefault = 2;
        /// <summary>
        /// -2 is the line-weight value that AssignFrom(XElement) also uses when dimlwd or dimlwe is
        /// missing, so both paths agree.
        /// </summary>
        private static PropertyLineWeight DimlwdDefault = new PropertyLineWeight(-2);
        private static PropertyLineWeight DimlweDefault = new PropertyLineWeight(-2);
        private static string DimpostDefault = null;
        private static double DimrndDefault = 0.0;
        private static bool DimsahDefault = false;
        private static double DimscaleDefault = 1.0;
        private static bool Dimsd1Default = false;
        private static bool Dimsd2Default = false;
        private static bool Dimse1Default = false;
        private static bool Dimse2Default = false;
        private static bool DimsoxdDefault = false;
        private static int DimtadDefault = 0;
        private static int DimtdecDefault = 4;
        private static double DimtfacDefault = 1.0;
        private static int DimtfillDefault = 0;
        private static PropertyColor DimtfillclrDefault = new PropertyColor(0);
        private static bool DimtihDefault = true;
        private static bool DimtixDefault = false;
        private static double DimtmDefault = 0.0;
        private static int DimtmoveDefault = 0;
        private static bool DimtoflDefault = false;
        private static bool DimtohDefault = true;
        private static bool DimtolDefault = false;
        private static int DimtolalignDefault = 0;
        private static int DimtoljDefault = 1;
        private static double DimtpDefault = 0.0;
        private static double DimtszDefault = 0.0;
        private static double DimtvpDefault = 0.0;
        /// <summary>
        /// The named "Standard" text style is the default. ShouldSerializeDimtxsty additionally
        /// skips any style named "Standard".
        /// </summary>
        private static PropertyTextStyle DimtxstyDefault = new PropertyTextStyle("Standard");
        private static double DimtxtDefault = 0.18;
        private static bool DimtxtdirectionDefault = false;
        private static int DimtzinDefault = 0;
        private static bool DimuptDefault = false;
        private static int DimzinDefault = 0;


        /// <summary>
        /// These are the dictionary keys filled by ReadXData. They only need to match between
        /// ReadXData and the constructor, not any XML attribute name.
        /// </summary>
        private const string DimJogSymbolSizeKey = "Dimjogsymbolsize";
        private const string DimBreakSizeKey = "Dimbreaksize";
        private const string DimTolAlignKey = "Dimtolalign";

        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// IsOther is excluded from XML, so it is lost on a save and reload and is only kept by
        /// AssignFrom(PropertyDimensionStyle).
        /// </summary>
        [XmlIgnore]
        public bool IsOther { get; set; }

        #region unique keys computed
        /// <summary>
        /// Localized name translated per Windows UI language.
        /// </summary>
        [XmlIgnore]
        public string LocalizedName
        {
            get
            {
                // Name is compared with the color method names, so a style called "ByBlock" or
                // "ByLayer" in any letter case shows the localized label. This throws if Name is
                // null.
                if (Name.Equals(Autodesk.AutoCAD.Colors.ColorMethod.ByBlock.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {

                    return PlantToolsResources.Definition_ByBlock;
                }
                else if (Name.Equals(Autodesk.AutoCAD.Colors.ColorMethod.ByLayer.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return PlantToolsResources.Definition_ByLayer;
                }
                else
                {
                    return Name;
                }
            }
        }


        /// <summary>
        /// A style without a name is treated as unspecified. AsToolsXml then writes
        /// unspecified="TRUE" and no CreateInfo.
        /// </summary>
        [XmlIgnore]
        public bool HasValue { get { return !string.IsNullOrEmpty(Name); } }

#endregion

        public string AsToolsXml(int indentLevel = 0)
        {
            return AsToolsXml(this, indentLevel);
        }
        /// <summary>
        /// Logs when the arrow block named for a dimension variable is not in the drawing, so
        /// that the host falls back to the closed filled arrow.
        /// </summary>
        private static void CheckDimArrow(string variableName, string blockName, Document doc, Database db)
        {
            if (string.IsNullOrEmpty(blockName) || blockName == ".")
            {
                return;
            }
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                if (!blockTable.Has(blockName))
                {
                    Log.Warn($"{variableName}: arrow block <{blockName}> is not defined in <{doc?.Name}>");
                }
            }
        }

        /// <summary>
        /// Builds the palette tool XML as text. A null style or one with an empty name gives an
        /// empty BasicPropInfo marked unspecified and no CreateInfo. The active document is needed
        /// even then, because it is read first.
        /// </summary>
        public static string AsToolsXml(PropertyDimensionStyle dimensionStyle,     int indentLevel = 0)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            bool dimensionStyleHasValue = dimensionStyle != null && dimensionStyle.HasValue;

            // Two spaces are used per indent level. Nested color, linetype and text style blocks
            // get indentLevel + 4, which lines them up under the six-space child tags written
            // here.
            string indentString = StringUtils.GenerateIndent(indentLevel, 2);
            string ts = indentString;
            //https://knowledge.autodesk.com/support/autocad-lt/learn-explore/caas/CloudHelp/cloudhelp/2017/ENU/AutoCAD-Core/files/System-Variables/GUID-C1023DBA-9C37-48D3-9B6D-EE427FA0A896-htm-html.html
            //https://knowledge.autodesk.com/support/autocad/troubleshooting/caas/CloudHelp/cloudhelp/2016/ENU/AutoCAD-LT/files/GUID-C1023DBA-9C37-48D3-9B6D-EE427FA0A896-htm.html
            ts += "<Dimstyle>" + Environment.NewLine;
            ts += indentString + "  <BasicPropInfo>" + Environment.NewLine;
            if (dimensionStyleHasValue)
            {
                // Name is put into the attribute as it is, without XML escaping.
                ts += indentString + $"    <PropValue unspecified=\"FALSE\" valueType=\"1\" value=\"{dimensionStyle.Name}\" />" + Environment.NewLine;
            }
            else
            {
                ts += indentString + "    <PropValue unspecified=\"TRUE\" valueType=\"1\" />" + Environment.NewLine;
            }
            ts += indentString + "  </BasicPropInfo>" + Environment.NewLine;
            if (dimensionStyleHasValue)
            {
                ts += indentString + "  <CreateInfo>" + Environment.NewLine;
                ts += indentString + "    <DimstyleTableRecord";
                // Doubles are formatted with the invariant culture, so a value such as 25.4 is
                // written as "25.4" under any culture.
                ts += $" dimadec=\"{dimensionStyle.Dimadec}\""; //Number of decimal places to which formatting imperial values are calculated.Internal maxiumum is 8 which means that a maximum of 7 decimals places in the formatting,
                // Booleans are written as upper-case TRUE/FALSE, which is the form the
                // Get*Attribute readers in AssignFrom(XElement) are given.
                ts += " dimalt=\"" + (dimensionStyle.Dimalt ? "TRUE" : "FALSE") + "\""; //Displays dimension measurements in alternate units if value is true. Alternate units are always displayed inside square brackets [ ]. Any dimension settings that control alternate units will be ignored if it is false.
                ts += $" dimaltd=\"{dimensionStyle.Dimaltd}\""; //Sets the number of digits to the right of the decimal point of the alternate units value for a dimension, or the values in tolerance. For scaled values, DimaltD is the number of decimal places shown in a tolerance override.
                ts += FormattableString.Invariant($" dimaltf=\"{dimensionStyle.Dimaltf}\""); //Sets the scaling factor for dimensions that include a secondary unit display. Primary dimensions in tolerances are not affected by this value.
                ts += FormattableString.Invariant($" dimaltrnd=\"{dimensionStyle.Dimaltrnd}\""); //	Rounds the alternate units distance value for the 4th decimal in Dimensions. If DimaltRnd is, for example, set to 0.25, all alternate distances of 4th decimal value are rounded to the nearest 0.25 - .This function only applies to the unit that is being displayed(DimaltU unit.) For example, if primary is set to Imperial and alternate is set to Metric, Dimaltrnd applies only to the Metric values.
                ts += $" dimalttd=\"{dimensionStyle.Dimalttd}\""; //Sets the number of digits to the right of the decimal point for the alternate units value in a tolerance dimension.
                ts += $" dimalttz=\"{dimensionStyle.Dimalttz}\""; //Controls suppression of zeros in alternate unit tolerance values. Values 0-3 affect feet-and-inch dimensions only.
                ts += FormattableString.Invariant($" dimasz=\"{dimensionStyle.Dimasz}\""); //Sets dimensioning arrow size. This value can be a value from 1.0E-6 to 65535.9.
                ts += $" dimatfit=\"{dimensionStyle.Dimatfit}\""; //Determines how dimensioning text and arrows are arranged when space is not sufficient to place both within the extension lines.
                ts += $" dimaunit=\"{dimensionStyle.Dimaunit}\""; //Sets format for alternate units of all dimension substyles except Angular
                ts += $" dimazin=\"{dimensionStyle.Dimazin}\""; //Controls the suppression of zeros in angular dimension values. For unit format of angular dimension, value is 0-3. DIMAZIN is a bit value with possible values of 0, 1, 2, and 3:
                                                                //0 = Displays all leading and trailing zeros.
                                                                //1 = Suppresses leading zeros in decimal dimensions. 2 = Suppresses trailing zeros in decimal dimensions.
                                                                //3 = Suppresses leading and trailing zeros.
                ts += FormattableString.Invariant($" dimcen=\"{dimensionStyle.Dimcen}\""); //Controls size of symbol drawn for center marks.
                ts += $" dimdec=\"{dimensionStyle.Dimdec}\""; //Sets the number of decimal places in alternate units. If Dimunit = 8, number of significant decimal places is 7.
                ts += FormattableString.Invariant($" dimdle=\"{dimensionStyle.Dimdle}\""); //Extends dimension lines past extension lines
                ts += FormattableString.Invariant($" dimdli=\"{dimensionStyle.Dimdli}\""); //Baseline Q: Controls spacing of dimension lines in baseline dimensions. If you enter a Dimdli value of 0, baseline dimension lines are drawn on top of each other. If DIMDLI is set to 0, the dimension line spacing for baseline dimensions is 0.38 (for Imperial unit format) or 9.0 for Metric (millimeter) unit format.
                ts += $" dimdsep=\"{dimensionStyle.Dimdsep}\""; //Sets a single-character decimal separator to use when creating dimensions whose unit format is decimal. If Dimdsep = "", the decimal separator is the period.
                ts += FormattableString.Invariant($" dimexe=\"{dimensionStyle.Dimexe}\""); //Extends extension lines past dimension lines
                ts += FormattableString.Invariant($" dimexo=\"{dimensionStyle.Dimexo}\""); //Controls the offset of dimension lines from the origin points.
                ts += $" dimfrac=\"{dimensionStyle.Dimfrac}\""; //dimfrac
                ts += FormattableString.Invariant($" dimgap=\"{dimensionStyle.Dimgap}\""); //Sets the distance around the dimension text when the dimension line is broken to insert the text. Also sets the gap between annotation and a hook line created with the Leader command (if the hook line is enabled). If entered as a negative value, DimGap inserts a box around the dimension text.
                ts += $" dimjust=\"{dimensionStyle.Dimjust}\""; //Controls the justification of dimension text.
                ts += FormattableString.Invariant($" dimlfac=\"{dimensionStyle.Dimlfac}\""); //Sets a scaling factor for linear dimensions with the exception of radius dimensions; these dimensions measure actual length. All dimension distances including radii, angles, and ordinates, are multiplied by DimScale.
                ts += $" dimlim=\"{(dimensionStyle.Dimlim ? "TRUE" : "FALSE")}\""; //Controls tolerance generation. If this value is different from zero, DIMTP and DIMTM values are ignored.
                ts += $" dimlunit=\"{dimensionStyle.Dimlunit}\""; //Sets units for all dimension types except Angular. Not available for radial dimensions.
                ts += $" dimlwd=\"{dimensionStyle.Dimlwd.Key}\""; //dimlwd
                ts += $" dimlwe=\"{dimensionStyle.Dimlwe.Key}\""; //dimlwe
                ts += FormattableString.Invariant($" dimrnd=\"{dimensionStyle.Dimrnd}\""); //Rounds off all dimensioning distances. For example, if Dimrnd is 0.25, all dimension distances are rounded to the nearest 0.25 - *. If Dimrnd is 1.0, all distances are rounded to the nearest integer.
                                                              // Rounding factor is 0.25 by default for unit format "Architectural".
                                                              // If seperate rounding factors are needed, we will need mor properties
                ts += " dimsah=\"" + (dimensionStyle.Dimsah ? "TRUE" : "FALSE") + "\""; //Controls whether arrowheads are drawn when dimensioning a block whose INSUNITS value is set to inches or feet. False = Arrowheads are not drawn. True = Uses the values stored in the DimBlk1 and DimBlk2 to draw the arrowheads.
                ts += FormattableString.Invariant($" dimscale=\"{dimensionStyle.Dimscale}\""); //Sets the overall dimensioning scale factor.
                ts += " dimsd1=\"" + (dimensionStyle.Dimsd1 ? "TRUE" : "FALSE") + "\""; //Suppresses display of the first extension line. False = Dimension line extends beyond the extension lines. True = Suppress the dimension line.
                ts += " dimsd2=\"" + (dimensionStyle.Dimsd2 ? "TRUE" : "FALSE") + "\""; //Suppresses display of the second extension line. False = Dimension line extends beyond the extension lines. True = Suppress the dimension line.
                ts += " dimse1=\"" + (dimensionStyle.Dimse1 ? "TRUE" : "FALSE") + "\""; //Suppresses display of the first dimension line and arrowhead. False = Draw dimension line and arrowhead. True = Suppress display the dimension line and arrowhead.
                ts += " dimse2=\"" + (dimensionStyle.Dimse2 ? "TRUE" : "FALSE") + "\""; //Suppresses display of the second dimension line and arrowhead. False = Draw dimension line and arrowhead. True = Suppress display the dimension line and arrowhead.
                ts += " dimsoxd=\"" + (dimensionStyle.Dimsoxd ? "TRUE" : "FALSE") + "\""; //Suppresses extension lines that would otherwise fall inside or outside (depending on Dimtix variable value) the dimension line. Drawing space objects that make up the dimension (arrowheads, text and leader) overriding the DIMSOXD setting if both DIMSOXD and DIMTIX are 1
                ts += $" dimtad=\"{dimensionStyle.Dimtad}\""; //Controls the placement of text above the dimension line, or inside the dimension line with the leader for one or more associative dimensions.
                ts += $" dimtdec=\"{dimensionStyle.Dimtdec}\""; //Sets the number of decimal places for the tolerance values of a primary dimension.
                ts += FormattableString.Invariant($" dimtfac=\"{dimensionStyle.Dimtfac}\""); //Specifies the text fit: Both, Eiter, Arrows, spaces, text protected
                ts += $" dimtih=\"{(dimensionStyle.Dimtih ? "TRUE" : "FALSE")}\""; //Controls the placement of text inside the extension lines for linear dimensions when the angle is vertical. True = Dimension text, regardless of justification, is placed horizontally. False = Dimension text, regardless of justification, is aligned perpendicular to the extension lines.
                ts += " dimtix=\"" + (dimensionStyle.Dimtix ? "TRUE" : "FALSE") + "\""; //Controls the placement of text outside the extension lines for linear dimensions when the angle is vertical. False = Arrows are placed outside the extension lines. True = Dimension line, text, and arrowheads are placed inside the extension lines
                ts += FormattableString.Invariant($" dimtm=\"{dimensionStyle.Dimtm}\""); //Sets the minimum (or lower) tolerance limit for dimension text when DIMTOL or DIMLIM is on. DIMLIM sets dimension text to show as a limit generated dimension; tolerances are not calculated.
                ts += $" dimtmove=\"{dimensionStyle.Dimtmove}\""; //Defines how text is positioned when it is moved.
                // The attribute name "dimtofL" has an upper-case L, and AssignFrom(XElement) reads
                // the same spelling. Renaming it on one side only would silently lose the value.
                ts += " dimtofL=\"" + (dimensionStyle.Dimtofl ? "TRUE" : "FALSE") + "\""; //Controls the drawing of a dimension line between extension lines when dimension text is placed outside the extension lines. False = Do not draw dimension line between extension lines.True = Draw dimension line between extension lines, even when DIMTIX is zero.
                ts += " dimtoh=\"" + (dimensionStyle.Dimtoh ? "TRUE" : "FALSE") + "\""; //Forces dimension text to be drawn parallel to the dimension line, when the text is outside of the extension line. False = The dimension text is aligned horizontally. True = The dimension text is aligned parallel with the dimension.
                // "dimtoL" is spelled with an upper-case L here and in AssignFrom(XElement), so
                // both sides must change together.
                ts += " dimtoL=\"" + (dimensionStyle.Dimtol ? "TRUE" : "FALSE") + "\""; //Determines whether dimension tolerances or limits format is on or off.
                ts += $" dimtolj=\"{dimensionStyle.Dimtolj}\""; //Controls the vertical justification of tolerance values relative to the nominal dimension text.
                ts += FormattableString.Invariant($" dimtp=\"{dimensionStyle.Dimtp}\""); //Sets the maximum (or upper) tolerance limit for dimension text when DIMTOL or DIMLIM is on. DIMLIM sets dimension text to be a limit generated dimension, and tolerances are not calculated.
                ts += FormattableString.Invariant($" dimtsz=\"{dimensionStyle.Dimtsz}\""); //Specifies the size of oblique strokes drawn instead of arrowheads for linear, radius and diameter dimensioning.
                ts += FormattableString.Invariant($" dimtvp=\"{dimensionStyle.Dimtvp}\""); //Controls the vertical position of dimension text above or below the dimension line.
                ts += FormattableString.Invariant($" dimtxt=\"{dimensionStyle.Dimtxt}\""); //Sets the height of dimension text unless the current text style has a fixed height.
                ts += $" dimtzin=\"{dimensionStyle.Dimtzin}\""; //Controls the suppression of zeros in tolerance values.
                ts += " dimupt=\"" + (dimensionStyle.Dimupt ? "TRUE" : "FALSE") + "\""; //Controls dimension text and arrowhead adjustments.False = Updates dimensioning immediately after Dimstyle command.
                                                                                        //True = Prompts for dimension text and arrowhead adjustments.
                ts += $" dimzin=\"{dimensionStyle.Dimzin}\""; //Controls the suppression of zeros in primary unit dimension values.
                // The fixed-length flag is written as 1/0 under the name dimfixedext, which
                // AssignFrom(XElement) reads back as an int.
                ts += $" dimfixedext=\"{((dimensionStyle.DimfxlenOn != false) ? 1 : 0)}\""; // Determines whether fixed extension line length is used.
                ts += FormattableString.Invariant($" dimfixedextlen=\"{dimensionStyle.Dimfxlen}\""); // Is the total length of the extension lines starting from the dimension line.
                ts += FormattableString.Invariant($" dimjogang=\"{dimensionStyle.Dimjogang}\""); // Sets the angle of the oblique segment of a jogged dimension line.
                ts += $" dimarcsym=\"{dimensionStyle.Dimarcsym}\""; // Controls display of the arc symbol in an arc length dimension.
                                                                    //0 = Precedes the dimension text
                                                                    //1 = Above the dimension text
                                                                    //2 = None
                ts += $" dimtfill=\"{dimensionStyle.Dimtfill}\""; // Controls the background of dimension text.An integer in the range from 0 to 3)
                                                                  //0 # = No background
                                                                  //1 = Use current background color
                                                                  // 2 = Use color for background
                                                                  //3 = Use background drawing color
                ts += FormattableString.Invariant($" dimbreaksize=\"{dimensionStyle.Dimbreaksize}\""); //Controls the size of dimension break gaps.
                // The XML name is dimjogsymbolsize while the property is Dimjogsymbossize. The
                // reader uses the XML spelling.
                ts += FormattableString.Invariant($" dimjogsymbolsize=\"{dimensionStyle.Dimjogsymbossize}\""); //Controls the size of the symbol included in a jogged radius dimension.
                                                                                  //The dimension symbol is drawn scaled by the size value multiplied by the dimension text height.
                ts += $" dimtolalign=\"{dimensionStyle.Dimtolalign}\""; //Controls the alignment of tolerances and fit dimensions.
                                                                        //0 = Align operators along a common point.
                                                                        //1 = Align tolerances around the decimal point.
                                                                        //2 = Align lower dimensions around the decimal point and align tolerances around the operational sign.
                if (dimensionStyle.ShouldSerializeDimblk())
                {
                    string s = dimensionStyle.Dimblk;
                    CheckDimArrow("Dimblk", s, doc, db);
                    ts += $" dimblk=\"{s}\""; // Sets the arrow block name when the user sets First and Second in the Symbol group of options on the Lines and Arrows tab of the Dimension Style Manager (DDIM) dialog box.An empty string ("") or "." allows a solid fill for the closed options; if DimTSZ is set to something other than 0, "open" is used. If the block is not found, Closed is used.
                }
                if (dimensionStyle.ShouldSerializeDimblk1())
                {
                    string s = dimensionStyle.Dimblk1;
                    CheckDimArrow("Dimblk1", s, doc, db);
                    ts += $" dimblk1=\"{dimensionStyle.Dimblk1}\""; // Sets the Name of the block used for the arrowhead. See the table in Arrowhead Blocks dimblk for a list of block names.
                }
                if (dimensionStyle.ShouldSerializeDimblk2())
                {
                    string s = dimensionStyle.Dimblk2;
                    CheckDimArrow("Dimblk2", s, doc, db);
                    ts += $" dimblk2=\"{dimensionStyle.Dimblk2}\""; // Sets the name of the block used for the arrowhead. See the table in Arrowhead Blocks (dimblk) for a list of block names.
                }
                if (dimensionStyle.ShouldSerializeDimldrblk())
                {
                    string s = dimensionStyle.Dimldrblk;
                    CheckDimArrow("Dimldrblk", s, doc, db);
                    ts += $" dimldrblk=\"{dimensionStyle.Dimldrblk}\""; // Sets the arrow type for leaders. See the table in Arrowhead Blocks (dimblk) for a list of block names.
                }
                // The attribute is written in lower case, and AssignFrom(XElement) reads
                // "dimtxtdirection" with the same spelling.
                ts += " dimtxtdirection=\"" + (dimensionStyle.Dimtxtdirection ? "TRUE" : "FALSE") + "\""; // doku unclear Controls the direction of dimension text.
                ts += $" dimaltz=\"{dimensionStyle.Dimaltz}\""; // Controls the suppression of zeros in alternate unit dimension values.
                ts += $" dimaltu=\"{dimensionStyle.Dimaltu}\""; // Sets units format for alternate units of all dimension substyles except Angular.
                // A null prefix/suffix becomes an empty attribute value, because string
                // concatenation treats null as empty.
                ts += " dimapost=\"" + System.Security.SecurityElement.Escape(dimensionStyle.Dimapost) + "\""; // Sets a text prefix or suffix (or both) to the alternate dimension measurement for all types of dimensions except angular.
                ts += " dimpost=\"" + System.Security.SecurityElement.Escape(dimensionStyle.Dimpost) + "\""; // Specifies a text prefix or suffix (or both) to the dimension measurement. For example, entering "mm" installs "mm" as a suffix for distance dimensions.Entering A instals A as a prefix.Creates dimensions in millimeters, for example, "4.50mm". If a tolerance is also on, the suffix is applied first, then tolerance values.For example, a symmetric tolerance of 0.005 and a dimension suffix of “mm” yields “6.50mm ? ?0.005”.Entering a text prefix or suffix does not replace any automatically generated diameter, radius, or Angular symbols.
                ts += " > " + Environment.NewLine;
                ts += indentString +
                    "      <SymbolTableNameRecord>" + dimensionStyle.Name + "</SymbolTableNameRecord>" + Environment.NewLine;

                ts += indentString + "      <Dimclrd>" + Environment.NewLine;
                // The colors are always emitted and dereferenced. A style whose color is null, for
                // example after cloning a source that had none, would throw here.
                ts += dimensionStyle.Dimclrd.AsToolsXml(indentLevel + 4);
                ts += indentString + "      </Dimclrd>" + Environment.NewLine;
                ts += indentString + "      <Dimclre>" + Environment.NewLine;
                ts += dimensionStyle.Dimclre.AsToolsXml(indentLevel + 4);
                ts += indentString + "      </Dimclre>" + Environment.NewLine;
                ts += indentString + "      <Dimclrt>" + Environment.NewLine;
                ts += dimensionStyle.Dimclrt.AsToolsXml(indentLevel + 4);
                ts += indentString + "      </Dimclrt>" + Environment.NewLine;
                // Linetypes are written only when they differ from their null default, so a null
                // linetype is never dereferenced.
                if (dimensionStyle.ShouldSerializeDimltex1())
                {
                    ts += indentString + "      <ExtLine1LineType>" + Environment.NewLine;
                    ts += dimensionStyle.Dimltex1.AsToolsXml(indentLevel + 4);
                    ts += indentString + "      </ExtLine1LineType>" + Environment.NewLine;
                }
                if (dimensionStyle.ShouldSerializeDimltex2())
                {
                    ts += indentString + "      <ExtLine2LineType>" + Environment.NewLine;
                    ts += dimensionStyle.Dimltex2.AsToolsXml(indentLevel + 4);
                    ts += indentString + "      </ExtLine2LineType>" + Environment.NewLine;
                }

                if (dimensionStyle.ShouldSerializeDimltype())
                {
                    ts += indentString + "      <DimLineType>" + Environment.NewLine;
                    ts += dimensionStyle.Dimltype.AsToolsXml(indentLevel + 4);
                    ts += indentString + "      </DimLineType>" + Environment.NewLine;
                }
                ts += indentString + "      <dimtfillclr>" + Environment.NewLine;
                ts += dimensionStyle.Dimtfillclr.AsToolsXml(indentLevel +4);
                ts += indentString + "      </dimtfillclr>" + Environment.NewLine;

                // The text style is written whenever it is non-null, without
                // ShouldSerializeDimtxsty, so "Standard" is still exported here.
                if (dimensionStyle.Dimtxsty != null)
                {
                    ts += indentString + "      <Dimtxsty>" + Environment.NewLine;
                    ts += dimensionStyle.Dimtxsty.AsToolsXml(indentLevel + 4);
                    ts += indentString + "      </Dimtxsty>" + Environment.NewLine;
                }

                ts += indentString + "    </DimstyleTableRecord>" + Environment.NewLine;
                ts += indentString + "  </CreateInfo>" + Environment.NewLine;
            }
            ts += indentString + "</Dimstyle>" + Environment.NewLine;
            return ts;

        }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                // No validation exists, so this always reports no errors.
                return false;
            }
        }

        [XmlIgnore]
        public PropertyDimensionStyle SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        public void MakeSaveCopy()
        {
            // The snapshot is a full clone taken with makeSaveCopy set. It is then passed on to
            // the nested Clone calls of colors, linetypes and text styles.
            SaveCopy = Clone(makeSaveCopy: true);
        }

        /// <summary>
        /// A new instance is filled through AssignFrom, so the clone copies exactly the members
        /// listed there and gets no SaveCopy.
        /// </summary>
        public PropertyDimensionStyle Clone(bool makeSaveCopy = false)
        {
            PropertyDimensionStyle clone = new PropertyDimensionStyle();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        #region Members
        public void AssignFrom(PropertyDimensionStyle src, bool makeSaveCopy = false)
        {
            // The flag is raised on both source and target for the whole copy and lowered on both
            // at the end. If an assignment throws, both stay true.
            IsAssigning = src.IsAssigning = true;

            PropertyDimensionStyleInit(src.Name, src.IsOther);
            Dimadec = src.Dimadec;
            Dimalt = src.Dimalt;
            Dimaltd = src.Dimaltd;
            Dimaltf = src.Dimaltf;
            Dimaltrnd = src.Dimaltrnd;
            Dimalttd = src.Dimalttd;
            Dimalttz = src.Dimalttz;
            Dimaltu = src.Dimaltu;
            Dimaltz = src.Dimaltz;
            // StringCopy is used for the string members so the clone has its own string values.
            // Nested objects are cloned with ?. so a null source stays null.
            Dimapost = src.Dimapost.StringCopy();
            Dimarcsym = src.Dimarcsym;
            Dimasz = src.Dimasz;
            Dimatfit = src.Dimatfit;
            Dimaunit = src.Dimaunit;
            Dimazin = src.Dimazin;
            Dimblk = src.Dimblk.StringCopy();
            Dimblk1 = src.Dimblk1.StringCopy();
            Dimblk2 = src.Dimblk2.StringCopy();
            Dimbreaksize = src.Dimbreaksize;
            Dimcen = src.Dimcen;
            Dimclrd = src.Dimclrd?.Clone(makeSaveCopy);
            Dimclre = src.Dimclre?.Clone(makeSaveCopy);
            Dimclrt = src.Dimclrt?.Clone(makeSaveCopy);
            Dimdec = src.Dimdec;
            Dimdle = src.Dimdle;
            Dimdli = src.Dimdli;
            Dimdsep = src.Dimdsep;
            Dimexe = src.Dimexe;
            Dimexo = src.Dimexo;
            Dimfrac = src.Dimfrac;
            Dimfxlen = src.Dimfxlen;
            DimfxlenOn = src.DimfxlenOn;
            Dimgap = src.Dimgap;
            Dimjogang = src.Dimjogang;
            Dimjogsymbossize = src.Dimjogsymbossize;
            Dimjust = src.Dimjust;
            Dimldrblk = src.Dimldrblk.StringCopy();
            Dimlfac = src.Dimlfac;
            Dimlim = src.Dimlim;
            Dimltex1 = src.Dimltex1?.Clone(makeSaveCopy);
            Dimltex2 = src.Dimltex2?.Clone(makeSaveCopy);
            Dimltype = src.Dimltype?.Clone(makeSaveCopy);
            Dimlunit = src.Dimlunit;
            Dimlwd = src.Dimlwd?.Clone(makeSaveCopy);
            Dimlwe = src.Dimlwe?.Clone(makeSaveCopy);
            Dimpost = src.Dimpost.StringCopy();
            Dimrnd = src.Dimrnd;
            Dimsah = src.Dimsah;
            Dimscale = src.Dimscale;
            Dimsd1 = src.Dimsd1;
            Dimsd2 = src.Dimsd2;
            Dimse1 = src.Dimse1;
            Dimse2 = src.Dimse2;
            Dimsoxd = src.Dimsoxd;
            Dimtad = src.Dimtad;
            Dimtdec = src.Dimtdec;
            Dimtfac = src.Dimtfac;
            Dimtfill = src.Dimtfill;
            Dimtfillclr = src.Dimtfillclr?.Clone(makeSaveCopy);
            Dimtih = src.Dimtih;
            Dimtix = src.Dimtix;
            Dimtm = src.Dimtm;
            Dimtmove = src.Dimtmove;
            Dimtofl = src.Dimtofl;
            Dimtoh = src.Dimtoh;
            Dimtol = src.Dimtol;
            Dimtolalign = src.Dimtolalign;
            Dimtolj = src.Dimtolj;
            Dimtp = src.Dimtp;
            Dimtsz = src.Dimtsz;
            Dimtvp = src.Dimtvp;
            Dimtxsty = src.Dimtxsty?.Clone(makeSaveCopy);
            Dimtxt = src.Dimtxt;
            Dimtxtdirection = src.Dimtxtdirection;
            Dimtzin = src.Dimtzin;
            Dimupt = src.Dimupt;
            Dimzin = src.Dimzin;

            IsAssigning = src.IsAssigning = false;
        }

        /// <summary>
        /// Reads a tools-XML Dimstyle element back. Each attribute falls back to the current
        /// property value, so missing attributes keep defaults or earlier values. A null element
        /// only toggles IsAssigning.
        /// </summary>
        public void AssignFrom(XElement data)
        {
            string name = null;
            IsAssigning = true;
            if (data is not null)
            {
                XElement basicPropInfo = data.Element("BasicPropInfo");
                if (basicPropInfo is not null)
                {
                    XElement propValue = basicPropInfo.Element("PropValue");
                    if (propValue is not null)
                    {
                        // The name from PropValue falls back to the current Name. The call below
                        // still sets Name to null when BasicPropInfo or PropValue is missing.
                        name = propValue.GetStringAttribute("value", Name);
                    }
                }
                PropertyDimensionStyleInit(name);
                XElement createInfo = data.Element("CreateInfo");
                if (createInfo is not null)
                {
                    XElement dimstyleTableRecord = createInfo.Element("DimstyleTableRecord");
                    if (dimstyleTableRecord is not null)
                    {
                        Dimadec = dimstyleTableRecord.GetIntAttribute("dimadec", Dimadec);
                        Dimalt = dimstyleTableRecord.GetBoolAttribute("dimalt", Dimalt);
                        Dimaltd = dimstyleTableRecord.GetIntAttribute("dimaltd", Dimaltd);
                        Dimaltf = dimstyleTableRecord.GetDoubleAttribute("dimaltf", Dimaltf);
                        Dimaltrnd = dimstyleTableRecord.GetDoubleAttribute("dimaltrnd", Dimaltrnd);
                        Dimalttd = dimstyleTableRecord.GetIntAttribute("dimalttd", Dimalttd);
                        Dimalttz = dimstyleTableRecord.GetIntAttribute("dimalttz", Dimalttz);
                        Dimasz = dimstyleTableRecord.GetDoubleAttribute("dimasz", Dimasz);
                        Dimatfit = dimstyleTableRecord.GetIntAttribute("dimatfit", Dimatfit);
                        Dimaunit = dimstyleTableRecord.GetIntAttribute("dimaunit", Dimaunit);
                        Dimazin = dimstyleTableRecord.GetIntAttribute("dimazin", Dimazin);
                        Dimcen = dimstyleTableRecord.GetDoubleAttribute("dimcen", Dimcen);
                        Dimdec = dimstyleTableRecord.GetIntAttribute("dimdec", Dimdec);
                        Dimdle = dimstyleTableRecord.GetDoubleAttribute("dimdle", Dimdle);
                        Dimdli = dimstyleTableRecord.GetDoubleAttribute("dimdli", Dimdli);
                        Dimdsep = dimstyleTableRecord.GetCharAttribute("dimdsep", Dimdsep);
                        Dimexe = dimstyleTableRecord.GetDoubleAttribute("dimexe", Dimexe);
                        Dimexo = dimstyleTableRecord.GetDoubleAttribute("dimexo", Dimexo);
                        Dimfrac = dimstyleTableRecord.GetIntAttribute("dimfrac", Dimfrac);
                        Dimgap = dimstyleTableRecord.GetDoubleAttribute("dimgap", Dimgap);
                        Dimjust = dimstyleTableRecord.GetIntAttribute("dimjust", Dimjust);
                        Dimlfac = dimstyleTableRecord.GetDoubleAttribute("dimlfac", Dimlfac);
                        Dimlim = dimstyleTableRecord.GetBoolAttribute("dimlim", Dimlim);
                        Dimlunit = dimstyleTableRecord.GetIntAttribute("dimlunit", Dimlunit);
                        Dimrnd = dimstyleTableRecord.GetDoubleAttribute("dimrnd", Dimrnd);
                        Dimsah = dimstyleTableRecord.GetBoolAttribute("dimsah", Dimsah);
                        Dimscale = dimstyleTableRecord.GetDoubleAttribute("dimscale", Dimscale);
                        Dimsd1 = dimstyleTableRecord.GetBoolAttribute("dimsd1", Dimsd1);
                        Dimsd2 = dimstyleTableRecord.GetBoolAttribute("dimsd2", Dimsd2);
                        Dimse1 = dimstyleTableRecord.GetBoolAttribute("dimse1", Dimse1);
                        Dimse2 = dimstyleTableRecord.GetBoolAttribute("dimse2", Dimse2);
                        Dimsoxd = dimstyleTableRecord.GetBoolAttribute("dimsoxd", Dimsoxd);
                        Dimtad = dimstyleTableRecord.GetIntAttribute("dimtad", Dimtad);
                        Dimtdec = dimstyleTableRecord.GetIntAttribute("dimtdec", Dimtdec);
                        Dimtfac = dimstyleTableRecord.GetDoubleAttribute("dimtfac", Dimtfac);
                        Dimtih = dimstyleTableRecord.GetBoolAttribute("dimtih", Dimtih);
                        Dimtix = dimstyleTableRecord.GetBoolAttribute("dimtix", Dimtix);
                        Dimtm = dimstyleTableRecord.GetDoubleAttribute("dimtm", Dimtm);
                        Dimtmove = dimstyleTableRecord.GetIntAttribute("dimtmove", Dimtmove);
                        Dimtofl = dimstyleTableRecord.GetBoolAttribute("dimtofL", Dimtofl);
                        Dimtoh = dimstyleTableRecord.GetBoolAttribute("dimtoh", Dimtoh);
                        Dimtol = dimstyleTableRecord.GetBoolAttribute("dimtoL", Dimtol);
                        Dimtolj = dimstyleTableRecord.GetIntAttribute("dimtolj", Dimtolj);
                        Dimtp = dimstyleTableRecord.GetDoubleAttribute("dimtp", Dimtp);
                        Dimtsz = dimstyleTableRecord.GetDoubleAttribute("dimtsz", Dimtsz);
                        Dimtvp = dimstyleTableRecord.GetDoubleAttribute("dimtvp", Dimtvp);
                        Dimtxt = dimstyleTableRecord.GetDoubleAttribute("dimtxt", Dimtxt);
                        Dimtzin = dimstyleTableRecord.GetIntAttribute("dimtzin", Dimtzin);
                        Dimupt = dimstyleTableRecord.GetBoolAttribute("dimupt", Dimupt);
                        Dimzin = dimstyleTableRecord.GetIntAttribute("dimzin", Dimzin);

                        // The stored attribute is a 0/1 integer rather than TRUE/FALSE, so the
                        // current bool is turned into 0 or 1 as the fallback and only an exact 1
                        // turns the flag on. For example, an attribute value of 2 gives false.
                        DimfxlenOn = dimstyleTableRecord.GetIntAttribute("dimfixedext", DimfxlenOn == false? 0: 1) == 1;
                        Dimfxlen = dimstyleTableRecord.GetDoubleAttribute("dimfixedextlen", Dimfxlen);
                        Dimjogang = dimstyleTableRecord.GetDoubleAttribute("dimjogang", Dimjogang);
                        Dimarcsym = dimstyleTableRecord.GetIntAttribute("dimarcsym", Dimarcsym);
                        Dimtfill = dimstyleTableRecord.GetIntAttribute("dimtfill", Dimtfill);
                        Dimbreaksize = dimstyleTableRecord.GetDoubleAttribute("dimbreaksize", Dimbreaksize);
                        Dimjogsymbossize = dimstyleTableRecord.GetDoubleAttribute("dimjogsymbolsize", Dimjogsymbossize);
                        Dimtolalign = dimstyleTableRecord.GetIntAttribute("dimtolalign", Dimtolalign);

                        Dimblk = dimstyleTableRecord.GetStringAttribute("dimblk", Dimblk);
                        Dimblk1 = dimstyleTableRecord.GetStringAttribute("dimblk1", Dimblk1);
                        Dimblk2 = dimstyleTableRecord.GetStringAttribute("dimblk2", Dimblk2);
                        Dimldrblk = dimstyleTableRecord.GetStringAttribute("dimldrblk", Dimldrblk);

                        Dimtxtdirection = dimstyleTableRecord.GetBoolAttribute("dimtxtdirection", Dimtxtdirection);
                        Dimaltz = dimstyleTableRecord.GetIntAttribute("dimaltz", Dimaltz);
                        Dimaltu = dimstyleTableRecord.GetIntAttribute("dimaltu", Dimaltu);
                        Dimapost = dimstyleTableRecord.GetStringAttribute("dimapost", Dimapost);
                        Dimpost = dimstyleTableRecord.GetStringAttribute("dimpost", Dimpost);

                        // SymbolTableNameRecord overrides the name from BasicPropInfo when
                        // present, because it is read after it.
                        Name = dimstyleTableRecord.GetStringValue("SymbolTableNameRecord", Name);
                        XElement dimclrd = dimstyleTableRecord.Element("Dimclrd");
                        if (dimclrd is not null)
                        {
                            // Each color is replaced only when its nested Color element exists.
                            // Otherwise the previous color is kept.
                            XElement color = dimclrd.Element("Color");
                            if (color is not null)
                            {
                                Dimclrd = new PropertyColor(color);
                            }
                        }
                        XElement dimclre = dimstyleTableRecord.Element("Dimclre");
                        if (dimclre is not null)
                        {
                            XElement color = dimclre.Element("Color");
                            if (color is not null)
                            {
                                Dimclre = new PropertyColor(color);
                            }
                        }
                        XElement dimclrt = dimstyleTableRecord.Element("Dimclrt");
                        if (dimclrt is not null)
                        {
                            XElement color = dimclrt.Element("Color");
                            if (color is not null)
                            {
                                Dimclrt = new PropertyColor(color);
                            }
                        }

                        XElement dimtfillclr = dimstyleTableRecord.Element("dimtfillclr");
                        if (dimtfillclr is not null)
                        {
                            XElement color = dimtfillclr.Element("Color");
                            if (color is not null)
                            {
                                Dimtfillclr = new PropertyColor(color);
                            }
                        }
                        XElement dimtxsty = dimstyleTableRecord.Element("Dimtxsty");
                        if (dimtxsty is not null)
                        {
                            XElement textstyle = dimtxsty.Element("Textstyle");
                            if (textstyle is not null)
                            {
                                Dimtxsty = new PropertyTextStyle(textstyle);
                            }
                        }
                        // Line weights do not fall back to the current value. A missing attribute
                        // always resets them to -2.
                        Dimlwd = new PropertyLineWeight(dimstyleTableRecord.GetIntAttribute("dimlwd", -2));
                        Dimlwe = new PropertyLineWeight(dimstyleTableRecord.GetIntAttribute("dimlwe", -2));
                    }
                }
            }
            IsAssigning = false;
        }

        #endregion //Members
        #region private members
        [XmlIgnore]
        private bool IsAssigning { get; set; }
        #endregion //private members

        public override string ToString()
        {
            return base.ToString() + ": <" + Name + ">";

        }

        /// <summary>
        /// This is a field-by-field comparison of every serialized value plus Name. IsOther and
        /// SaveCopy are ignored. The reference-typed members use their own == operators, and
        /// doubles use exact Equals.
        /// </summary>
        public bool Compare(PropertyDimensionStyle second)
        {
            if (second == null) return false;
            if (this.Name != second.Name
                || this.Dimadec != second.Dimadec
                || this.Dimalt != second.Dimalt
                || this.Dimaltd != second.Dimaltd
                || !this.Dimaltf.Equals(second.Dimaltf)
                || !this.Dimaltrnd.Equals(second.Dimaltrnd)
                || this.Dimalttd != second.Dimalttd
                || this.Dimalttz != second.Dimalttz
                || this.Dimaltu != second.Dimaltu
                || this.Dimaltz != second.Dimaltz
                || this.Dimapost != second.Dimapost
                || this.Dimarcsym != second.Dimarcsym
                || !this.Dimasz.Equals(second.Dimasz)
                || this.Dimatfit != second.Dimatfit
                || this.Dimaunit != second.Dimaunit
                || this.Dimazin != second.Dimazin
                || this.Dimblk != second.Dimblk
                || this.Dimblk1 != second.Dimblk1
                || this.Dimblk2 != second.Dimblk2
                || this.Dimbreaksize != second.Dimbreaksize
                || !this.Dimcen.Equals(second.Dimcen)
                || this.Dimclrd != second.Dimclrd
                || this.Dimclre != second.Dimclre
                || this.Dimclrt != second.Dimclrt
                || this.Dimdec != second.Dimdec
                || !this.Dimdle.Equals(second.Dimdle)
                || !this.Dimdli.Equals(second.Dimdli)
                || this.Dimdsep != second.Dimdsep
                || !this.Dimexe.Equals(second.Dimexe)
                || !this.Dimexo.Equals(second.Dimexo)
                || this.Dimfrac != second.Dimfrac
                || !this.Dimfxlen.Equals(second.Dimfxlen)
                || this.DimfxlenOn != second.DimfxlenOn
                || !this.Dimgap.Equals(second.Dimgap)
                || !this.Dimjogang.Equals(second.Dimjogang)
                || !this.Dimjogsymbossize.Equals(second.Dimjogsymbossize)
                || this.Dimjust != second.Dimjust
                || this.Dimldrblk != second.Dimldrblk
                || !this.Dimlfac.Equals(second.Dimlfac)
                || this.Dimlim != second.Dimlim
                || this.Dimltex1 != second.Dimltex1
                || this.Dimltex2 != second.Dimltex2
                || this.Dimltype != second.Dimltype
                || this.Dimlunit != second.Dimlunit
                || this.Dimlwd != second.Dimlwd
                || this.Dimlwe != second.Dimlwe
                || this.Dimpost != second.Dimpost
                || !this.Dimrnd.Equals(second.Dimrnd)
                || this.Dimsah != second.Dimsah
                || !this.Dimscale.Equals(second.Dimscale)
                || this.Dimsd1 != second.Dimsd1
                || this.Dimsd2 != second.Dimsd2
                || this.Dimse1 != second.Dimse1
                || this.Dimse2 != second.Dimse2
                || this.Dimsoxd != second.Dimsoxd
                || this.Dimtad != second.Dimtad
                || this.Dimtdec != second.Dimtdec
                || !this.Dimtfac.Equals(second.Dimtfac)
                || this.Dimtfill != second.Dimtfill
                || this.Dimtfillclr != second.Dimtfillclr
                || this.Dimtih != second.Dimtih
                || this.Dimtix != second.Dimtix
                || !this.Dimtm.Equals(second.Dimtm)
                || this.Dimtmove != second.Dimtmove
                || this.Dimtofl != second.Dimtofl
                || this.Dimtoh != second.Dimtoh
                || this.Dimtol != second.Dimtol
                || this.Dimtolalign != second.Dimtolalign
                || this.Dimtolj != second.Dimtolj
                || !this.Dimtp.Equals(second.Dimtp)
                || !this.Dimtsz.Equals(second.Dimtsz)
                || !this.Dimtvp.Equals(second.Dimtvp)
                || this.Dimtxsty != second.Dimtxsty
                || !this.Dimtxt.Equals(second.Dimtxt)
                || this.Dimtxtdirection != second.Dimtxtdirection
                || this.Dimtzin != second.Dimtzin
                || this.Dimupt != second.Dimupt
                || this.Dimzin != second.Dimzin
                )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. The casts throw InvalidCastException if either
        /// argument is not a PropertyDimensionStyle. This static method hides object.Equals(object,
        /// object) for calls made through this type.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) { return true; }
            else if (first == null) { return false; }
            else if (second == null) { return false; }
            return ((PropertyDimensionStyle)first).Compare((PropertyDimensionStyle)second);
        }
        public override bool Equals(object second)
        {
            // If parameter is null, return false.
            if (second == null) { return false; }
            // Anything that is not a PropertyDimensionStyle is unequal rather than causing an
            // exception.
            return second is PropertyDimensionStyle ? this.Compare((PropertyDimensionStyle)second) : false;
        }

        /// <summary>
        /// Both operators go through the static Equals, so comparing with null inside this class
        /// does not recurse.
        /// </summary>
        public static bool operator ==(PropertyDimensionStyle first, PropertyDimensionStyle second)
        {
            return PropertyDimensionStyle.Equals(first, second);
        }
        public static bool operator !=(PropertyDimensionStyle first, PropertyDimensionStyle second)
        {
            return !PropertyDimensionStyle.Equals(first, second);
        }

        /// <summary>
        /// Each member is mixed in with multiply-by-3 then XOR, inside unchecked so overflow wraps.
        /// Nullable members go through ?. and ?? 0, so a null member sets the running value to 0 at
        /// that step.
        /// </summary>
        public override int GetHashCode()
        {
            int retVal = 7.GetHashCode();
            unchecked
            {
                // Because * binds tighter than ^, each step is (retVal * 3) ^ hash. For example,
                // with retVal 7 and a hash of 5, the result is 21 ^ 5 = 16.
                retVal = (retVal * 3 ^ this.Name?.GetHashCode()) ?? 0;
                retVal = retVal * 3 ^ this.Dimadec.GetHashCode();
                retVal = retVal * 3 ^ this.Dimalt.GetHashCode();
                retVal = retVal * 3 ^ this.Dimaltd.GetHashCode();
                retVal = retVal * 3 ^ this.Dimaltf.GetHashCode();
                retVal = retVal * 3 ^ this.Dimaltrnd.GetHashCode();
                retVal = retVal * 3 ^ this.Dimalttd.GetHashCode();
                retVal = retVal * 3 ^ this.Dimalttz.GetHashCode();
                retVal = retVal * 3 ^ this.Dimaltu.GetHashCode();
                retVal = retVal * 3 ^ this.Dimaltz.GetHashCode();
                retVal = (retVal * 3 ^ this.Dimapost?.GetHashCode()) ?? 0;
                retVal = retVal * 3 ^ this.Dimarcsym.GetHashCode();
                retVal = retVal * 3 ^ this.Dimasz.GetHashCode();
                retVal = retVal * 3 ^ this.Dimatfit.GetHashCode();
                retVal = retVal * 3 ^ this.Dimaunit.GetHashCode();
                retVal = retVal * 3 ^ this.Dimazin.GetHashCode();
                retVal = (retVal * 3 ^ this.Dimblk?.GetHashCode()) ?? 0;
                retVal = (retVal * 3 ^ this.Dimblk1?.GetHashCode()) ?? 0;
                retVal = (retVal * 3 ^ this.Dimblk2?.GetHashCode()) ?? 0;
                retVal = retVal * 3 ^ this.Dimbreaksize.GetHashCode();
                retVal = retVal * 3 ^ this.Dimcen.GetHashCode();
                retVal = (retVal * 3 ^ this.Dimclrd?.GetHashCode()) ?? 0;
                retVal = (retVal * 3 ^ this.Dimclre?.GetHashCode()) ?? 0;
                retVal = (retVal * 3 ^ this.Dimclrt?.GetHashCode()) ?? 0;
                retVal = retVal * 3 ^ this.Dimdec.GetHashCode();
                retVal = retVal * 3 ^ this.Dimdle.GetHashCode();
                retVal = retVal * 3 ^ this.Dimdli.GetHashCode();
                retVal = retVal * 3 ^ this.Dimdsep.GetHashCode();
                retVal = retVal * 3 ^ this.Dimexe.GetHashCode();
                retVal = retVal * 3 ^ this.Dimexo.GetHashCode();
                retVal = retVal * 3 ^ this.Dimfrac.GetHashCode();
                retVal = retVal * 3 ^ this.Dimfxlen.GetHashCode();
                retVal = retVal * 3 ^ this.DimfxlenOn.GetHashCode();
                retVal = retVal * 3 ^ this.Dimgap.GetHashCode();
                retVal = retVal * 3 ^ this.Dimjogang.GetHashCode();
                retVal = retVal * 3 ^ this.Dimjogsymbossize.GetHashCode();
                retVal = retVal * 3 ^ this.Dimjust.GetHashCode();
                retVal = (retVal * 3 ^ this.Dimldrblk?.GetHashCode()) ?? 0;
                retVal = retVal * 3 ^ this.Dimlfac.GetHashCode();
                retVal = retVal * 3 ^ this.Dimlim.GetHashCode();
                retVal = (retVal * 3 ^ this.Dimltex1?.GetHashCode()) ?? 0;
                retVal = (retVal * 3 ^ this.Dimltex2?.GetHashCode()) ?? 0;
                retVal = (retVal * 3 ^ this.Dimltype?.GetHashCode()) ?? 0;
                retVal = retVal * 3 ^ this.Dimlunit.GetHashCode();
                retVal = (retVal * 3 ^ this.Dimlwd?.GetHashCode()) ?? 0;
                retVal = (retVal * 3 ^ this.Dimlwe?.GetHashCode()) ?? 0;
                retVal = (retVal * 3 ^ this.Dimpost?.GetHashCode()) ?? 0;
                retVal = retVal * 3 ^ this.Dimrnd.GetHashCode();
                retVal = retVal * 3 ^ this.Dimsah.GetHashCode();
                retVal = retVal * 3 ^ this.Dimscale.GetHashCode();
                retVal = retVal * 3 ^ this.Dimsd1.GetHashCode();
                retVal = retVal * 3 ^ this.Dimsd2.GetHashCode();
                retVal = retVal * 3 ^ this.Dimse1.GetHashCode();
                retVal = retVal * 3 ^ this.Dimse2.GetHashCode();
                retVal = retVal * 3 ^ this.Dimsoxd.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtad.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtdec.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtfac.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtfill.GetHashCode();
                retVal = (retVal * 3 ^ this.Dimtfillclr?.GetHashCode()) ?? 0;
                retVal = retVal * 3 ^ this.Dimtih.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtix.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtm.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtmove.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtofl.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtoh.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtol.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtolalign.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtolj.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtp.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtsz.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtvp.GetHashCode();
                retVal = (retVal * 3 ^ this.Dimtxsty?.GetHashCode()) ?? 0;
                retVal = retVal * 3 ^ this.Dimtxt.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtxtdirection.GetHashCode();
                retVal = retVal * 3 ^ this.Dimtzin.GetHashCode();
                retVal = retVal * 3 ^ this.Dimupt.GetHashCode();
                retVal = retVal * 3 ^ this.Dimzin.GetHashCode();
            }
            return retVal;
        }
    }
}
