/*
 * Holds one serializable branch rule: a class name, a catalog-data flag and a condition expression
 * whose bracketed keys, such as [MainLine.Size], name properties of the main line, the branch
 * line, their line groups or the object itself. Parse pulls those keys out into ConditionParameter
 * records and caches them. ConfigClassDefinition builds, on first read, the list of keys an editor
 * can offer, using the MainLine, BranchLine, MainLineGroup and BranchLineGroup prefixes that Parse
 * accepts. Project must be set before ConfigClassDefinition is read, or the list stays null.
 * Clone, AssignFrom and MakeSaveCopy make copies for undo comparison, and equality and hashing use
 * ClassName, AssignCatalogData, Conditions and the Guid.
 */
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    public class BranchClass
    {    
        /// <summary>
        /// Identity that AssignFrom carries over and that equality checks, so two instances with
        /// the same data but different Guids are not equal.
        /// </summary>
        private Guid _branchClassGuid = Guid.NewGuid();

        /// <summary>
        /// saved copy for undo comparisions for dataItem edits
        /// </summary>
        private BranchClass _saveCopy;

        private string _className;
        [XmlAttribute("ClassName")]
        public string ClassName
        {
            get => _className;
            set => _className = value;
        }

        private bool _assignCatalogData = true;
        [XmlAttribute("AssignCatalogData")]
        public bool AssignCatalogData
        {
            get => _assignCatalogData;
            set => _assignCatalogData = value;
        }


        private string _conditions;
        [XmlElement(ElementName = "Conditions")]
        public string Conditions
        {
            get => _conditions;
            set => _conditions = value;
        }

        /// <summary>
        /// Cache filled by Parse. The same list object is handed to every caller, so a change made
        /// by one caller shows up in later Parse results.
        /// </summary>
        private readonly List<ConditionParameter> _parameters = new List<ConditionParameter>();

        /// <summary>
        /// Set only after a parse that found no issues, and nothing here resets it, so editing
        /// Conditions afterwards does not change what Parse returns.
        /// </summary>
        private bool _parsed;

        private Exception _parseError;

        /// <summary>
        /// Matches [mainKey.subKey]: mainKey runs up to the first dot and subKey up to the closing
        /// bracket. For "[MainLine.Size] &gt; 4", paramKey is "MainLine.Size", mainKey is
        /// "MainLine" and subKey is "Size".
        /// </summary>
        private Regex _conditionParamParserReg =
              new Regex(@"\[(?<paramKey>(?<mainKey>(?:[^.]*))\.(?<subKey>(?:[^\]]*)))\]",
              RegexOptions.IgnoreCase);

        private IPlantProject_ _project;

        [XmlIgnore]
        public IPlantProject_ Project { get => _project; set => _project = value; }

        private List<ExpressionColumnInfo> _expressionColumnInfos;

        [XmlIgnore]
        public List<ExpressionColumnInfo> ConfigClassDefinition
        {
            get
            {
                // Built once and then reused. If any test below fails, the field stays null and
                // the next read tries again.
                if (_expressionColumnInfos == null)
                {
                    if (_project != null && !string.IsNullOrEmpty(ClassName) &&
                        null != _project.PnIdProjectPart.Database.GetClassDefinition(ClassName))
                    {
                        string prefix = string.Empty;
                        _expressionColumnInfos = new List<ExpressionColumnInfo>();

                        //pipeline properties
                        AddPipeLineProperties(false);
                        // The true pass adds the PipeLineGroup properties under MainLineGroup and
                        // BranchLineGroup, after the PipeLines pass has added its entries under
                        // MainLine and BranchLine.
                        AddPipeLineProperties(true);
                        // Enum.GetName yields the member name "BranchLine", so the extra column is
                        // "BranchLine.FromTo", typed string and with no description.
                        prefix = Enum.GetName(typeof(ConditionParameterType), ConditionParameterType.BranchLine);
                        string propertyName = "FromTo";
                        _expressionColumnInfos.Add(new ExpressionColumnInfo(prefix + "." + propertyName, prefix + "." + propertyName,
                            typeof(string), null));
                    }

                    // Sorted by display name, so the insertion order above never reaches the
                    // caller. The null-conditional covers the case where nothing was built.
                    _expressionColumnInfos?.Sort(delegate (ExpressionColumnInfo x, ExpressionColumnInfo y) { return x.DisplayName.CompareTo(y.DisplayName); });
                }
                return _expressionColumnInfos;
            }
        }

        /// <summary>
        /// Not serialized, not copied by AssignFrom and not used in equality.
        /// </summary>
        private double _minAxisLength = 0.0;
        [XmlIgnore]
        public double MinAxisLength
        {
            get => _minAxisLength;
            set => _minAxisLength = value;
        }

        private double _maxAxisLength = 0.0;
        [XmlIgnore]
        public double MaxAxisLength
        {
            get => _maxAxisLength;
            set => _maxAxisLength = value;
        }

        /// <summary>
        /// Appends one ExpressionColumnInfo for each class property under each prefix, named
        /// prefix.Name and displayed as prefix.LocalizedDisplayName. For example, a PipeLines
        /// property Size yields MainLine.Size and BranchLine.Size. If the class definition is
        /// missing, nothing is added.
        /// </summary>
        internal void AddPipeLineProperties(bool isPipeLineGroup)
        {
            IClassDefinition classDefinition = null;
            List<string> prefixes = null;
            if (isPipeLineGroup)
            {
                classDefinition = _project.PnIdProjectPart.Database.GetClassDefinition("PipeLineGroup");
                prefixes = new List<string>() { "MainLineGroup", "BranchLineGroup" };
            }
            else
            {
                classDefinition = _project.PnIdProjectPart.Database.GetClassDefinition("PipeLines");
                prefixes = new List<string>() { "MainLine", "BranchLine" };
            }
            if (classDefinition != null)
            {
                foreach (string prefix in prefixes)
                {
                    if (_expressionColumnInfos == null)
                    {
                        _expressionColumnInfos = new List<ExpressionColumnInfo>();
                    }
                    //classdefinition properties
                    foreach (IClassPropertyDefinition property in classDefinition.Properties)
                    {
                        _expressionColumnInfos.Add(new ExpressionColumnInfo(prefix + "." + property.Name,
                            prefix + "." + property.LocalizedDisplayName, property.DataType, prefix + "." + property.Description));
                    }

                    // Below CAD properties are added because these properties are not part of pipeline.classdefinition from CAD database
                    if (!isPipeLineGroup)
                    {
                        // Only the PipeLines pass gets these extra columns. Each
                        // AdditionalAcadProperties member adds one entry under each prefix, with
                        // no description.
                        foreach (var propertyKey in Enum.GetValues(typeof(Enums.AdditionalAcadProperties)))
                        {
                            _expressionColumnInfos.Add(new ExpressionColumnInfo(prefix + "." + ((Enums.AdditionalAcadProperties)propertyKey).Name(),
                                prefix + "." + ((Enums.AdditionalAcadProperties)propertyKey).DisplayName(),
                                ((Enums.AdditionalAcadProperties)propertyKey).DataType(), null));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the parameters found in Conditions and parses only until one call succeeds. A
        /// bracketed key whose main key is not one of the five known names, or whose property part
        /// is empty, makes the call throw AcPlantException once the loop ends. A null Conditions
        /// makes Regex.Match throw ArgumentNullException, which is caught as an ArgumentException,
        /// recorded in _parseError and rethrown.
        /// </summary>
        public List<ConditionParameter> Parse()
        {
            if (!_parsed)
            {
                bool anyIssuesFound = false;
                // Cleared first because an earlier failed call can leave partial results in the
                // list.
                _parameters.Clear();
                try
                {
                    for (var match = _conditionParamParserReg.Match(Conditions); match.Success; match = match.NextMatch())
                    {
                        var paramMappingString = match.Groups["paramKey"].Value;
                        var paramMainKeyString = match.Groups["mainKey"].Value;
                        var propertyName = match.Groups["subKey"].Value;

                        string datasource = null;
                        // A property written as Acad_Layer is split at its first underscore into
                        // datasource "Acad" and property "Layer". The datasource keeps the casing
                        // written in the text, because the prefix test ignores case.
                        if (propertyName.StartsWith("Acad_", StringComparison.CurrentCultureIgnoreCase))
                        {
                            var splits = propertyName.Split(new char[] { '_' }, 2);
                            datasource = splits[0];
                            propertyName = splits[1];
                        }

                        ConditionParameterType? paramType;
                        if (ProcessParameterExpression(paramMainKeyString, propertyName, out paramType))
                        {
                            if (!string.IsNullOrEmpty(propertyName) && paramType != null)
                            {
                                // The stored key keeps its brackets, for example
                                // "[MainLine.Size]", next to the unbracketed key, the property
                                // name and the main key.
                                ConditionParameter newParameter = new ConditionParameter("[" + paramMappingString + "]",
                                    paramMappingString, propertyName, paramMainKeyString, datasource,
                                    (ConditionParameterType)paramType);
                                _parameters.Add(newParameter);
                            }
                            else
                            {
                                anyIssuesFound = true;
                            }
                        }
                        else
                        {
                            anyIssuesFound = true;
                        }
                    }

                    // Checked after the loop, so every match is visited before the call fails. The
                    // valid parameters stay in the list, but _parsed stays false.
                    if (anyIssuesFound)
                    {
                        string message = string.Format(PlantToolsResources.Msg_InvalidExpressionAutopipeRule, Conditions);
                        // An AcPlantException is not stored in _parseError and _parsed stays
                        // false, so the next call clears the list and parses again.
                        throw new AcPlantException(ErrorType.ConfigRuleMultipleDefinations, message);
                    }
                    _parsed = true;
                }
                catch (ArgumentException ex)
                {
                    _parseError = ex;
                    throw;
                }
            }
            else if (_parseError != null)
            {
                throw _parseError;
            }
            return _parameters;
        }

        /// <summary>
        /// Maps the main key to a ConditionParameterType by name, ignoring case, so "mainline"
        /// gives MainLine. Returns false with a null type when either string is blank or the key
        /// matches none of Object, MainLine, BranchLine, MainLineGroup and BranchLineGroup.
        /// </summary>
        private static bool ProcessParameterExpression(string parameterExpression, string propertyName,
            out ConditionParameterType? paramType)
        {
            paramType = null;
            if (!string.IsNullOrWhiteSpace(parameterExpression) && !string.IsNullOrWhiteSpace(propertyName))
            {
                if (parameterExpression.Equals("Object", StringComparison.InvariantCultureIgnoreCase))
                {
                    paramType = ConditionParameterType.Object;
                }
                else if (parameterExpression.Equals("MainLine", StringComparison.InvariantCultureIgnoreCase))
                {
                    paramType = ConditionParameterType.MainLine;
                }
                else if (parameterExpression.Equals("BranchLine", StringComparison.InvariantCultureIgnoreCase))
                {
                    paramType = ConditionParameterType.BranchLine;
                }
                else if (parameterExpression.Equals("MainLineGroup", StringComparison.InvariantCultureIgnoreCase))
                {
                    paramType = ConditionParameterType.MainLineGroup;
                }
                else if (parameterExpression.Equals("BranchLineGroup", StringComparison.InvariantCultureIgnoreCase))
                {
                    paramType = ConditionParameterType.BranchLineGroup;
                }
            }
            return (!string.IsNullOrEmpty(propertyName) && paramType != null);
        }

        [XmlIgnore]
        public Guid BranchClassGuid { get => _branchClassGuid; set => _branchClassGuid = value; }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }

        [XmlIgnore]
        public BranchClass SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// Stores a clone as the baseline that later edits are checked against with Compare or ==.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public BranchClass Clone(bool makeSaveCopy = false)
        {
            BranchClass copy = new BranchClass();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// Copies only the serialized fields and the Guid. This instance keeps its own Project,
        /// parse cache, column list and axis lengths.
        /// </summary>
        public void AssignFrom(BranchClass src, bool makeSaveCopy = false)
        {
            ClassName = src.ClassName.StringCopy();
            AssignCatalogData = src.AssignCatalogData;
            Conditions = src.Conditions.StringCopy();

            // these should match when the initial save copy is cloned from this object
            BranchClassGuid = src.BranchClassGuid;
        }

        /// <summary>
        /// The text is the type name, the Guid in angle brackets and a "(V2)" tag, then ClassName
        /// and AssignCatalogData. Conditions is left out.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append(base.ToString());
            sb.Append(" <" + BranchClassGuid + ">");
            sb.Append(" (V2)");

            sb.Append(", <" + ClassName + ">");
            sb.Append(", <" + AssignCatalogData + ">");

            return sb.ToString();
        }

        /// <summary>
        /// Equal only when ClassName, AssignCatalogData, Conditions and BranchClassGuid all match,
        /// with ordinal string equality. A null argument gives false.
        /// </summary>
        public bool Compare(BranchClass second)
        {
            if (second == null)
            {
                return false;
            }

            if (this.ClassName == second.ClassName &&
                this.AssignCatalogData == second.AssignCatalogData &&
                this.Conditions == second.Conditions &&

                this.BranchClassGuid == second.BranchClassGuid)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Backs == and !=. Two nulls are equal and one null is not. Otherwise both arguments are
        /// cast to BranchClass and compared, so both must be of that type.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null)
            {
                return false;
            }
            if (second == null)
            {
                return false;
            }
            BranchClass firstPoint = (BranchClass)first;
            return firstPoint.Compare((BranchClass)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            else
            {
                if (!(second is BranchClass))
                {
                    return false;
                }
            }
            return this.Compare((BranchClass)second);
        }

        public static bool operator ==(BranchClass first, BranchClass second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(BranchClass first, BranchClass second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Combines the same four fields that Compare uses, so equal objects hash alike. Each step
        /// computes (hash * 3) XOR the field hash, starting from 7, and a null string adds 0. The
        /// first step, for example, gives 21 XOR the ClassName hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = hash * 3 ^ (ClassName != null ? ClassName.GetHashCode() : 0);
            hash = hash * 3 ^ (AssignCatalogData.GetHashCode());
            hash = hash * 3 ^ (Conditions != null ? Conditions.GetHashCode() : 0);

            hash = hash * 3 ^ (BranchClassGuid.GetHashCode());

            return hash;
        }
    }
}
