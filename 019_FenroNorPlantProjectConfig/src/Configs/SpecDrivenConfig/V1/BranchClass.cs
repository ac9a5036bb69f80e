/*
 * Describes one branch class: a class name, a catalog-data flag and a conditions string. Bracketed
 * terms in that string, such as [MainLine.Size], name properties of the object, the main or branch
 * line, or their groups. Parse pulls those terms out with a regular expression, maps each prefix
 * to a ConditionParameterType, and caches the list once every term is valid.
 * ConfigClassDefinition, once a Project is set, lazily builds the sorted list of expression
 * columns a condition may refer to, fed by AddPipeLineProperties. Copying and equality use only
 * the name, flag, conditions and Guid.
 */
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
	public class BranchClass
	{
		/// <summary>
		/// Cleared at the start of each parse attempt and handed to every caller as this same list
		/// instance.
		/// </summary>
		private readonly List<ConditionParameter> _parameters = new List<ConditionParameter>();

		private BranchClass _saveCopy;
		private string _className;
        /// <summary>
        /// True on a new object; AssignFrom and AssignAs copy it.
        /// </summary>
        private bool _assignCatalogData = true;
        private string _conditions;
        /// <summary>
        /// Project, the column cache and the axis lengths are not serialized, copied or compared.
        /// </summary>
        private IPlantProject_ _project;
        private List<ExpressionColumnInfo> _expressionColumnInfos;
		private double _minAxisLength;
		private double _maxAxisLength;
		/// <summary>
		/// _parsed is set only after a clean parse; _parseError holds an ArgumentException caught
		/// in Parse.
		/// </summary>
		private bool _parsed;
		private Exception _parseError;
		/// <summary>
		/// A new Guid per instance, not serialized, so a deserialized object gets a fresh one;
		/// copies carry it over, and Compare includes it.
		/// </summary>
		private Guid _branchClassGuid = Guid.NewGuid();

		public string ClassName { get => _className; set => _className = value; }
    
        public bool AssignCatalogData { get => _assignCatalogData; set => _assignCatalogData = value; }
    
        public string Conditions { get => _conditions; set => _conditions = value; }

        [XmlIgnore]
        public IPlantProject_ Project { get => _project; set => _project = value; }

        /// <summary>
        /// Built once and cached. It needs Project, a non-empty ClassName and a class definition of
        /// that name in the PnIdProjectPart database. Until then it returns null and tries again on
        /// the next read. Once built, later changes to Project or ClassName do not rebuild it.
        /// </summary>
        [XmlIgnore]
        public List<ExpressionColumnInfo> ConfigClassDefinition
		{
			get
			{
				if (_expressionColumnInfos == null)
				{
					if (_project != null
							&& !String.IsNullOrEmpty(ClassName)
							&& _project.PnIdProjectPart.Database.GetClassDefinition(ClassName) != null)
					{
						var prefix = string.Empty;
                        _expressionColumnInfos = new List<ExpressionColumnInfo>();
                        // Line columns (MainLine., BranchLine.) and group columns (MainLineGroup.,
                        // BranchLineGroup.) come first, then one extra BranchLine.FromTo column.
                        AddPipeLineProperties(false);
                        AddPipeLineProperties(true);

                        prefix = $"BranchLine";
						var postfix = "FromTo";
						_expressionColumnInfos.Add(new ExpressionColumnInfo(prefix + "." + postfix, prefix + "." + postfix, typeof(string), null));
					}
			
					// Sorted by display name with string.CompareTo, which is culture-sensitive;
					// the null-conditional skips sorting when nothing was built.
					_expressionColumnInfos?.Sort((x, y) => x.DisplayName.CompareTo(y.DisplayName));
				}
				return _expressionColumnInfos;
			}
		}

		[XmlIgnore]
		public double MinAxisLength { get => _minAxisLength; set => _minAxisLength = value; }

		[XmlIgnore]
		public double MaxAxisLength { get => _maxAxisLength; set => _maxAxisLength = value; }

        /// <summary>
        /// Adds one column per property of the PipeLines or PipeLineGroup class definition for each
        /// of two prefixes. Each column uses the prefixed name, the prefixed localized display name
        /// and the prefixed description. For example, a PipeLines property Size gives MainLine.Size
        /// and BranchLine.Size. Project must be set; a missing class definition adds nothing.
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
				foreach(var prefix in prefixes)
				{
                    if (_expressionColumnInfos == null)
                    {
                        _expressionColumnInfos = new List<ExpressionColumnInfo>();
                    }

                    foreach (var targetConfigProperty in classDefinition.Properties)
					{
						_expressionColumnInfos.Add(new ExpressionColumnInfo($"{prefix}.{targetConfigProperty.Name}", $"{prefix}.{targetConfigProperty.LocalizedDisplayName}", targetConfigProperty.DataType, $"{prefix}.{targetConfigProperty.Description}"));
					}

                    // Columns for AdditionalAcadProperties are added for lines only, one per enum
                    // value and prefix.
                    if (!isPipeLineGroup)
                    {
                        foreach (AdditionalAcadProperties property in Enum.GetValues(typeof(AdditionalAcadProperties)))
                        {
                            _expressionColumnInfos.Add(new ExpressionColumnInfo($"{prefix}.{AdditionalAcadPropertiesExtension.Name(property)}", $"{prefix}.{AdditionalAcadPropertiesExtension.DisplayName(property)}", AdditionalAcadPropertiesExtension.DataType(property), null));
                        }
                    }
                }            
			}
        }

        /// <summary>
        /// Parses once and caches, but _parsed is set only on success, so a failed parse is retried
        /// on the next call. Each attempt starts from an empty _parameters list.
        /// </summary>
        public List<ConditionParameter> Parse()
		{
			if (!_parsed)
			{				
				bool hasError = false;
				_parameters.Clear();
				try
				{
					// Each match is one bracketed term. Text outside brackets, and terms without a
					// dot, do not match and are skipped without error. Example: "[MainLine.Size] >
					// 2" gives paramKey MainLine.Size, mainKey MainLine and subKey Size.
					var matches = _conditionParamParserReg.Match(Conditions);
					while (matches.Success)
					{
						var paramKey = matches.Groups["paramKey"].Value;

						var mainKey = matches.Groups["mainKey"].Value;
						var propertyName = matches.Groups["subKey"].Value;

						string targetClassName = null;
						// An Acad_ prefix, in any case, is split off at the first underscore only:
						// Acad_Line_Weight gives target class Acad and property Line_Weight.
						if (propertyName.StartsWith("Acad_",StringComparison.CurrentCultureIgnoreCase))
						{
							var subks = propertyName.Split(new char[] { '_' }, 2);
							targetClassName = subks[0];
							propertyName = subks[1];
						}

						// A bad term sets hasError but the loop carries on, so every valid term is
						// added before the single exception is thrown.
						if (ProcessParameterExpression(mainKey, propertyName, out ConditionParameterType? paramType))
						{
							if (!String.IsNullOrEmpty(propertyName) && paramType.HasValue)
							{
								var conditionParameter = new ConditionParameter(@"[" + paramKey + "]", paramKey, propertyName, mainKey, targetClassName, paramType.Value);
								_parameters.Add(conditionParameter);
							}
							else
							{
								hasError = true;

							}
						}
						else
						{
							hasError = true;
						}

						matches = matches.NextMatch();
					}

					if (hasError)
					{
						String msg = String.Format(PlantToolsResources.Msg_InvalidExpressionAutopipeRule, Conditions);
						throw new AcPlantException(ErrorType.ConfigParseFailed, msg);
					}

					_parsed = true; 
				}
				catch (ArgumentException ex)
				{
					// Only ArgumentException is recorded here, for example the one Regex.Match
					// raises for a null Conditions; other exceptions pass through without being
					// stored.
					_parseError = ex;
					throw;
				}
			}
			else
			{
				if (_parseError != null)
				{
					throw _parseError;
				}
			}


			return _parameters;
		}


		

		/// <summary>
		/// mainKey is everything before the first dot, subKey everything after it up to the closing
		/// bracket, and paramKey is the two joined by that dot.
		/// </summary>
		Regex _conditionParamParserReg = new Regex(@"\[(?<paramKey>(?<mainKey>(?:[^.]*))\.(?<subKey>(?:[^\]]*)))\]", RegexOptions.IgnoreCase);
		/// <summary>
		/// Matches the prefix ignoring case under the invariant culture, so branchline selects
		/// BranchLine. A blank prefix or property, or any other prefix, returns false with
		/// paramType null.
		/// </summary>
		private static bool ProcessParameterExpression(string parameterExpression, string propertyName, out ConditionParameterType? paramType)
		{
			paramType = null;

			if (!string.IsNullOrWhiteSpace(parameterExpression) && !string.IsNullOrWhiteSpace(propertyName))
			{
				//Object.FromTo	
				//MainLine.FromTo	
				//BranchLine.FromTo	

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

			return !String.IsNullOrEmpty(propertyName) && paramType != null;
		}

		#region Interface Block

		#region Properties

		[XmlIgnore]
		public Guid BranchClassGuid { get => _branchClassGuid; set => _branchClassGuid = value; }

        #endregion

        #region IChangeable Member

        [XmlIgnore]
        public bool HasErrors
        {
            get { return false; }
        }
        
        [XmlIgnore]
		public BranchClass SaveCopy { get => _saveCopy; set => _saveCopy = value; }

		/// <summary>
		/// The snapshot holds name, flag, conditions and Guid but no Project, so its
		/// ConfigClassDefinition stays null until one is set.
		/// </summary>
		public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        #endregion

        #region ICloneable Member

        /// <summary>
        /// The copy starts unparsed, with no Project and zero axis lengths.
        /// </summary>
        public BranchClass Clone(bool makeSaveCopy = false)
        {
            BranchClass clone;

            clone = new BranchClass();

            clone.AssignFrom(this, makeSaveCopy);
            // Return the cloned instance.
            return clone;
        }

        /// <summary>
        /// src must not be null, because its members are read directly.
        /// </summary>
        public void AssignFrom(BranchClass src, bool makeSaveCopy = false)
        {
            ClassName = src.ClassName.StringCopy();
            AssignCatalogData = src.AssignCatalogData;
            Conditions = src.Conditions.StringCopy();
            BranchClassGuid = src.BranchClassGuid;
        }

        #endregion  // ICloneable Member

        #region IAssign Member

        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.BranchClass CloneAs(bool makeSaveCopy = false)
        {
            FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.BranchClass clone;
            
            clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.BranchClass();

            AssignAs(clone, makeSaveCopy);
            // Return the cloned instance.
            return clone;
        }

        /// <summary>
        /// Copies into the parent-namespace BranchClass; clone must not be null.
        /// </summary>
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.BranchClass clone, bool makeSaveCopy = false)
        {
            clone.ClassName = ClassName.StringCopy();
            clone.AssignCatalogData = AssignCatalogData;
            clone.Conditions = Conditions.StringCopy();
            clone.BranchClassGuid = BranchClassGuid;
        }

        #endregion  // IAssign Member

        #region ToString

        public override string ToString()
        {
            return $"{base.ToString()} <{BranchClassGuid}> (V1), <{ClassName}>, <{AssignCatalogData}>";
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// The Guid takes part here, so two objects with equal text but different Guids are
        /// unequal.
        /// </summary>
        public bool Compare(BranchClass second)
        {
            // If passed is null, then return False.
            if (second is null)
            {
                return false;
            }
            
            return (ClassName == second.ClassName)
            && (AssignCatalogData == second.AssignCatalogData)
            && (Conditions == second.Conditions)
            && (BranchClassGuid == second.BranchClassGuid);
        }

        /// <summary>
        /// Non-null arguments must be BranchClass, or the casts throw.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            //If both are null, or both are same instance, return true.
            if (first is null && second is null)
            {
                return true;
            }

            //If the first is null, but the second is not, we know they're not equal.
            if (first is null)
            {
                return false;
            }
            // If passed is null, then return False.
            if (second is null)
            {
                return false;
            }

            return ((BranchClass)first).Compare((BranchClass)second);
        }

        public override bool Equals(object second)
        {
            // If passed is null, then return False.
            if (second is null)
            {
                return false;
            }

            // If types are not the same, return false.
            if (!(second is BranchClass))
            {
                return false;
            }

            return Compare(second as BranchClass);
        }

        public static bool operator ==(BranchClass first, BranchClass second)
        {
            // Delegate to the Equals method.
            return Equals(first, second);
        }

        public static bool operator !=(BranchClass first, BranchClass second)
        {
            // Delegate to the Equals method.
            return !Equals(first, second);
        }

        /// <summary>
        /// Uses the same four values as Compare, each step being hash*3 XOR that value's hash. With
        /// null strings and AssignCatalogData false: 7 → 21 → 63 → 189, then 567 ^ Guid hash.
        /// </summary>
        public override int GetHashCode()
        {
            // Get hash code for all Properties that are used in the Compare method.
            int hash = 7;

            // XOR all object references that are used in the Compare method.
            hash = (hash * 3) ^ (ClassName is null ? 0 : ClassName.GetHashCode());
            hash = (hash * 3) ^ AssignCatalogData.GetHashCode();
            hash = (hash * 3) ^ (Conditions is null ? 0 : Conditions.GetHashCode());
            
            hash = (hash * 3) ^ BranchClassGuid.GetHashCode();

            // Return the Hashcode
            return hash;
        }

        #endregion

        #endregion  // Interface Block
    }
}
