/*
 * Holds one autopipe rule read from XML: a class name, a conditions string and a list of NGNPO
 * entries, each with its own class name and a one-per-connection flag. Parse scans the conditions
 * string once for bracketed terms such as [Object.Port.Size]. It turns each term into a
 * ConditionParameter through ProcessParameterExpression, then caches either the resulting list or
 * the exception from that run. Clone and AssignFrom copy a rule within this V1 type, while CloneAs
 * and AssignAs copy it into the same-named type in the parent SpecDrivenConfig namespace; both
 * keep the Guids. Compare, Equals, the operators and GetHashCode give value equality, with NGNPO
 * items compared in list order.
 */
using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using static FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AutopipeNPORule;
using static FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.BranchClass;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
	public class AutopipeNPORule
	{
		/// <summary>
		/// Filled only by Parse and handed to every caller as this same list instance, so a change
		/// one caller makes is seen by later calls.
		/// </summary>
		private readonly List<ConditionParameter> _parameters = new List<ConditionParameter>();

		/// <summary>
		/// Snapshot taken by MakeSaveCopy; the SaveCopy property is XmlIgnore, so the snapshot is
		/// never serialized.
		/// </summary>
		private AutopipeNPORule _saveCopy;
		private string _className;
		private string _conditions;
		/// <summary>
		/// Together these make Parse run at most once per instance: _parsed marks that it has run,
		/// and _parseError holds the exception from that run, if there was one.
		/// </summary>
		private bool _parsed;
		private Exception _parseError;
		/// <summary>
		/// A fresh Guid per instance; because AutopipeNPORuleGuid is XmlIgnore, a deserialized rule
		/// gets a new one, and only Clone, AssignFrom and AssignAs carry an existing one over.
		/// </summary>
		private Guid _autopipeNPORuleGuid = Guid.NewGuid();

		/// <summary>
		/// One NGNPO entry of the rule, written as a repeated NGNPO element, with the same copy,
		/// snapshot and equality members as the outer class.
		/// </summary>
		public class NGNPO
		{
			private NGNPO _saveCopy;
			private string _className;
			private bool _onePerConnection;

			private Guid _ngNPOGuid = Guid.NewGuid();

            public NGNPO()
            {
                OnePerConnection = false;
            }

            public string ClassName
			{
				get => _className;

				set
				{
					_className = value;
				}
			}

			public bool OnePerConnection
			{
				get => _onePerConnection;

				set
				{
					_onePerConnection = value;
				}
			}

			#region Interface Block

			#region Properties

			/// <summary>
			/// Not serialized, so a deserialized entry gets the Guid from the field initializer
			/// instead of the one it had when it was saved.
			/// </summary>
			[XmlIgnore]
			public Guid NGNPOGuid { get => _ngNPOGuid; set => _ngNPOGuid = value; }

			#endregion

			#region IChangeable Member

			[XmlIgnore]
			public bool HasErrors
			{
				get { return false; }
			}

			[XmlIgnore]
			public NGNPO SaveCopy { get => _saveCopy; set => _saveCopy = value; }

			/// <summary>
			/// Replaces any earlier snapshot with a new entry holding the current name, flag and
			/// Guid; later edits to this entry do not reach it.
			/// </summary>
			public void MakeSaveCopy()
			{
				SaveCopy = Clone(true);
			}

			#endregion

			#region ICloneable Member

			public NGNPO Clone(bool makeSaveCopy = false)
			{
				NGNPO clone;

				clone = new NGNPO();

				clone.AssignFrom(this, makeSaveCopy);
				// Return the cloned instance.
				return clone;
			}

			/// <summary>
			/// Overwrites this entry with the values of src; src must not be null, because its
			/// members are read directly.
			/// </summary>
			public void AssignFrom(NGNPO src, bool makeSaveCopy = false)
			{
				ClassName = src.ClassName.StringCopy();
				OnePerConnection = src.OnePerConnection;
				NGNPOGuid = src.NGNPOGuid;
			}

			#endregion  // ICloneable Member

			#region IAssign Member

			/// <summary>
			/// Converts to the parent-namespace NGNPO by creating one and letting AssignAs push
			/// this entry's values into it.
			/// </summary>
			public SpecDrivenConfig.AutopipeNPORule.NGNPO CloneAs(bool makeSaveCopy = false)
			{
				SpecDrivenConfig.AutopipeNPORule.NGNPO clone;

				clone = new SpecDrivenConfig.AutopipeNPORule.NGNPO();

				AssignAs(clone, makeSaveCopy);
				// Return the cloned instance.
				return clone;
			}

			/// <summary>
			/// Copies from this entry into clone, the reverse direction to AssignFrom; clone must
			/// not be null.
			/// </summary>
			public void AssignAs(SpecDrivenConfig.AutopipeNPORule.NGNPO clone, bool makeSaveCopy = false)
			{
				clone.ClassName = ClassName.StringCopy();
				clone.OnePerConnection = OnePerConnection;
				clone.NGNPOGuid = NGNPOGuid;
			}

			#endregion  // IAssign Member

			#region ToString

			public override string ToString()
			{
				// base.ToString() yields the type name, so the text reads: type, Guid, the V1
				// marker, class name, flag.
				return $"{base.ToString()} <{NGNPOGuid}> (V1), <{ClassName}>, <{OnePerConnection}>";
			}

			#endregion

			#region IEquatable

			/// <summary>
			/// Two entries match when ClassName and OnePerConnection agree; the Guid is not part of
			/// this test.
			/// </summary>
			public bool Compare(NGNPO second)
			{
				// If passed is null, then return False.
				if (second is null)
				{
					return false;
				}

				return (ClassName == second.ClassName)
			   && (OnePerConnection == second.OnePerConnection);
			}

			/// <summary>
			/// Inside this class an unqualified Equals(a, b), including the one in the operators,
			/// binds to this method. Two nulls are equal and one null is not. Non-null arguments
			/// must both be NGNPO, or the casts throw.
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

				return ((NGNPO)first).Compare((NGNPO)second);
			}

			/// <summary>
			/// Any non-NGNPO argument, null included, is unequal; otherwise Compare decides.
			/// </summary>
			public override bool Equals(object second)
			{
				// If passed is null, then return False.
				if (second is null)
				{
					return false;
				}

				// If types are not the same, return false.
				if (!(second is NGNPO))
				{
					return false;
				}

				return Compare(second as NGNPO);
			}

			public static bool operator ==(NGNPO first, NGNPO second)
			{
				// Delegate to the Equals method.
				return Equals(first, second);
			}

			public static bool operator !=(NGNPO first, NGNPO second)
			{
				// Delegate to the Equals method.
				return !Equals(first, second);
			}

			/// <summary>
			/// Starts at 7 and, for each value, multiplies by 3 and XORs in that value's hash, so
			/// order matters. A null ClassName contributes 0. With ClassName null and the flag
			/// false, hash goes 7 → 21 → 63, then 189 ^ Guid hash.
			/// </summary>
			public override int GetHashCode()
			{
				// Get hash code for all Properties that are used in the Compare method.
				int hash = 7;

				// XOR all object references that are used in the Compare method.
				hash = (hash * 3) ^ (ClassName is null ? 0 : ClassName.GetHashCode());
				hash = (hash * 3) ^ OnePerConnection.GetHashCode();

				hash = (hash * 3) ^ NGNPOGuid.GetHashCode();

				// Return the Hashcode
				return hash;
			}

			#endregion

			#endregion  // Interface Block
		}

		/// <summary>
		/// XmlElement writes each item as a repeated NGNPO element directly under the rule, with no
		/// wrapping list element. The property has no initializer, so it is null on a new rule.
		/// </summary>
		[XmlElement(ElementName = "NGNPO")]
		public List<NGNPO> NGNPOList { get; set; }

		public string ClassName { get => _className; set => _className = value; }
		public string Conditions { get => _conditions; set => _conditions = value; }

		/// <summary>
		/// Walks the conditions one character at a time. A '[' opens a buffer, a ']' closes it and
		/// turns its text into a parameter, and other characters are collected only while a buffer
		/// is open, so text outside brackets is ignored. Example: "[Object.Port.Size] &gt; 50"
		/// yields one parameter with text [Object.Port.Size], property Size and type
		/// ObjectPortSize.
		/// </summary>
		public List<ConditionParameter> Parse()
		{
			if (!_parsed)
			{
				// Marked before scanning, so even a failed scan is not repeated; parameters added
				// before an error stay in _parameters.
				_parsed = true;

				try
				{
					StringBuilder sb = null;
					bool hasError = false;
					// A null Conditions fails here on the first call, and that exception is cached
					// like any other.
					foreach (char c in _conditions)
					{
						switch (c)
						{
							case '[':
								// отслеживаем вложенные квадратные скобки
								if (sb != null)
								{
									// Если вложенная - вызываем ошибку
									hasError = true;
									break;
								}

								sb = new StringBuilder();
								break;

							case ']':

								// A ']' with no open '[' fails. Otherwise the buffer is dropped
								// before the text is checked, so the next '[' starts fresh.
								if (sb != null)
								{
									var parameterExpression = sb.ToString();
									sb = null;
									// ProcessParameterExpression returns true only when it found
									// both a name and a type, so the inner check repeats that
									// condition.
									if (ProcessParameterExpression(parameterExpression, out string propertyName, out ConditionParameterType? paramType))
									{
										if (!String.IsNullOrEmpty(propertyName) && paramType.HasValue)
										{
											// The stored text puts the brackets back, so it equals
											// the term exactly as written in Conditions, for
											// example [Object.FromTo].
											var conditionParameter = new ConditionParameter($@"[{parameterExpression}]", propertyName, paramType.Value);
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
								}
								else
								{
									hasError = true;
								}

								break;
							default:
								sb?.Append(c);
								break;
						}

						// Checked after every character, so the first bad bracket stops the scan;
						// the message carries the whole conditions string.
						if (hasError)
						{
							String msg = String.Format(PlantToolsResources.Msg_InvalidExpressionAutopipeRule, _conditions);
							throw new AcPlantException(ErrorType.ConfigParseFailed, msg);
						}
					}
				}
				catch (Exception ex)
				{
					// Every exception, including the one thrown just above, is stored and
					// rethrown; later calls rethrow this same object.
					_parseError = ex;
					throw;
				}
			}
			else
			{
				// Second and later calls rethrow the stored failure if there is one, and otherwise
				// return the cached list.
				if (_parseError != null)
				{
					throw _parseError;
				}
			}

			return _parameters;
		}

	
		/// <summary>
		/// Splits the bracket text on '.' and picks a type from the parts. Two parts give Object or
		/// OppositeObject, with the second part as property. Three parts give the catalog and port
		/// forms, with the third part as property. Any other count or an unknown prefix leaves both
		/// outputs null and returns false.
		/// </summary>
		private static bool ProcessParameterExpression(string parameterExpression, out string propertyName, out ConditionParameterType? paramType)
		{
			paramType = null;
			propertyName = null;
			var pps = parameterExpression.Split('.');
			if (pps.Length == 2)
			{
				//Object.FromTo	
				//OppositeObject.FromTo
				if (pps[0].ToUpper().Equals("Object".ToUpper()))
				{
					paramType = ConditionParameterType.Object;
					propertyName = pps[1];
				}
				else if (pps[0].ToUpper().Equals("OppositeObject".ToUpper()))
				{
					paramType = ConditionParameterType.OppositeObject;
					propertyName = pps[1];
				}
			}
			else if (pps.Length == 3)
			{
				//OppositeObject.Catalog.Type_HCBC	
				//Object.Port.EndType
				//Object.Port.Size
				//Object.Port.Type_HCBC
				//OppositeObject.Port.EndType
				//OppositeObject.Port.Size
				//OppositeObject.Port.Type_HCBC
				if (pps[0] == "OppositeObject" && pps[1] == "Catalog")
				{
					paramType = ConditionParameterType.OppositeObjectCatalog;
					propertyName = pps[2];
				}
				else if ((pps[0].ToUpper().Equals("Object".ToUpper())) && (pps[1].ToUpper().Equals("Port".ToUpper())) && (pps[2].ToUpper().Equals("EndType".ToUpper())))
				{
					paramType = ConditionParameterType.ObjectPortEndType;
					propertyName = pps[2];
				}
				else if ((pps[0].ToUpper().Equals("Object".ToUpper())) && (pps[1].ToUpper().Equals("Port".ToUpper())) && (pps[2].ToUpper().Equals("Size".ToUpper())))
				{
					paramType = ConditionParameterType.ObjectPortSize;
					propertyName = pps[2];
				}
				else if ((pps[0].ToUpper().Equals("Object".ToUpper())) && (pps[1].ToUpper().Equals("Port".ToUpper())))
				{
					paramType = ConditionParameterType.ObjectPort;
					propertyName = pps[2];
				}
				else if ((pps[0].ToUpper().Equals("OppositeObject".ToUpper())) && (pps[1].ToUpper().Equals("Port".ToUpper())) && (pps[2].ToUpper().Equals("EndType".ToUpper())))
				{
					paramType = ConditionParameterType.OppositeObjectPortEndType;
					propertyName = pps[2];
				}
				else if ((pps[0].ToUpper().Equals("OppositeObject".ToUpper())) && (pps[1].ToUpper().Equals("Port".ToUpper())) && (pps[2].ToUpper().Equals("Size".ToUpper())))
				{
					paramType = ConditionParameterType.OppositeObjectPortSize;
					propertyName = pps[2];
				}
				else if ((pps[0].ToUpper().Equals("OppositeObject".ToUpper())) && (pps[1].ToUpper().Equals("Port".ToUpper())))
				{
					paramType = ConditionParameterType.OppositeObjectPort;
					propertyName = pps[2];
				}
			}

			return !string.IsNullOrEmpty(propertyName) && paramType != null;
		}

		#region Interface Block

		#region Properties

		[XmlIgnore]
		public Guid AutopipeNPORuleGuid { get => _autopipeNPORuleGuid; set => _autopipeNPORuleGuid = value; }

        #endregion

        #region IChangeable Member

        /// <summary>
        /// Constant false; it does not reflect a failed Parse.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            get { return false; }
        }
        
        [XmlIgnore]
		public AutopipeNPORule SaveCopy { get => _saveCopy; set => _saveCopy = value; }

		/// <summary>
		/// Replaces any earlier snapshot with a full copy, NGNPO entries included.
		/// </summary>
		public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        #endregion

        #region ICloneable Member

        /// <summary>
        /// The new rule starts unparsed with an empty parameter list, since only name, conditions,
        /// entries and Guid are copied.
        /// </summary>
        public AutopipeNPORule Clone(bool makeSaveCopy = false)
        {
            AutopipeNPORule clone;

            clone = new AutopipeNPORule();

            clone.AssignFrom(this, makeSaveCopy);
            // Return the cloned instance.
            return clone;
        }

        /// <summary>
        /// When src.NGNPOList is null, this rule keeps its own list unchanged. Otherwise the list
        /// is replaced by a new list of cloned entries, with null entries kept as null.
        /// </summary>
        public void AssignFrom(AutopipeNPORule src, bool makeSaveCopy = false)
        {
            ClassName = src.ClassName.StringCopy();
            Conditions = src.Conditions.StringCopy();

			if (src.NGNPOList != null)
			{
				NGNPOList = new List<NGNPO>();
				foreach (var ngNPO in src.NGNPOList)
				{
					NGNPOList.Add(ngNPO?.Clone());
				}
			}

			AutopipeNPORuleGuid = src.AutopipeNPORuleGuid;
		}

        #endregion  // ICloneable Member

        #region IAssign Member

        /// <summary>
        /// Builds the parent-namespace rule and fills it through AssignAs.
        /// </summary>
        public FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AutopipeNPORule CloneAs(bool makeSaveCopy = false)
        {
            FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AutopipeNPORule clone;
            
            clone = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AutopipeNPORule();

            AssignAs(clone, makeSaveCopy);
            // Return the cloned instance.
            return clone;
        }

        /// <summary>
        /// Entries are converted one by one with NGNPO.CloneAs; a null source list leaves the list
        /// of clone untouched.
        /// </summary>
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AutopipeNPORule clone, bool makeSaveCopy = false)
        {
            clone.ClassName = ClassName.StringCopy();
            clone.Conditions = Conditions.StringCopy();

            if (NGNPOList != null)
            {
                clone.NGNPOList = new List<FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AutopipeNPORule.NGNPO>();
                foreach (var ngNPO in NGNPOList)
                {
                    clone.NGNPOList.Add(ngNPO?.CloneAs());
                }
            }

            clone.AutopipeNPORuleGuid = AutopipeNPORuleGuid;
        }

        #endregion  // IAssign Member

        #region ToString

        public override string ToString()
        {
            return $"{base.ToString()} <{AutopipeNPORuleGuid}> (V1), <{ClassName}>, <{Conditions}>";
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Rules match when class name and conditions agree and the entry lists are both null, or
        /// have the same length with pairwise equal items in the same order. Each pair must share a
        /// Guid and also pass NGNPO ==. The rule's own Guid is not compared.
        /// </summary>
        public bool Compare(AutopipeNPORule second)
        {
            // If passed is null, then return False.
            if (second is null)
            {
                return false;
            }

            if (ClassName != second.ClassName || Conditions != second.Conditions)
            {
                return false;
            }

			if (NGNPOList != null && second.NGNPOList == null || NGNPOList == null && second.NGNPOList != null)
			{
				return false;
			}

            if (NGNPOList != null && second.NGNPOList != null)
            {
                if (NGNPOList.Count != second.NGNPOList.Count)
				{
					return false;
				}

				for (int index = 0; index < NGNPOList.Count; index++)
				{
					var first = NGNPOList[index];
					var secondItem = second.NGNPOList[index];
					if (first.NGNPOGuid != secondItem.NGNPOGuid)
					{
						return false;
					}

					if (secondItem is null || first != secondItem)
					{
						return false;
					}
				}
			}

			return true;
        }

        /// <summary>
        /// Same null handling as NGNPO.Equals; non-null arguments must be AutopipeNPORule, or the
        /// casts throw.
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

            return ((AutopipeNPORule)first).Compare((AutopipeNPORule)second);
        }

        public override bool Equals(object second)
        {
            // If passed is null, then return False.
            if (second is null)
            {
                return false;
            }

            // If types are not the same, return false.
            if (!(second is AutopipeNPORule))
            {
                return false;
            }

            return Compare(second as AutopipeNPORule);
        }

        public static bool operator ==(AutopipeNPORule first, AutopipeNPORule second)
        {
            // Delegate to the Equals method.
            return Equals(first, second);
        }

        public static bool operator !=(AutopipeNPORule first, AutopipeNPORule second)
        {
            // Delegate to the Equals method.
            return !Equals(first, second);
        }

        /// <summary>
        /// Mixes name, conditions, each entry's hash in order and the rule Guid, using the same
        /// multiply-by-3-and-XOR step; a null or empty list adds one step with 0. Example with both
        /// strings null and no entries: 7 → 21 → 63 → 189, then 567 ^ Guid hash.
        /// </summary>
        public override int GetHashCode()
        {
            // Get hash code for all Properties that are used in the Compare method.
            int hash = 7;

            // XOR all object references that are used in the Compare method.
            hash = (hash * 3) ^ (ClassName is null ? 0 : ClassName.GetHashCode());
            hash = (hash * 3) ^ (Conditions is null ? 0 : Conditions.GetHashCode());

			if (NGNPOList != null && NGNPOList.Count > 0)
			{
                foreach (var ngNPO in NGNPOList)
                {
                    hash = (hash * 3) ^ ngNPO.GetHashCode();
                }
			}
			else
			{
				hash = (hash * 3) ^ 0;
			}

			hash = (hash * 3) ^ AutopipeNPORuleGuid.GetHashCode();

			// Return the Hashcode
			return hash;
        }

        #endregion

        #endregion  // Interface Block
    }
}
