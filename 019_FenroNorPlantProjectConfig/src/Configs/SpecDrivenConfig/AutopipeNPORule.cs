/*
 * Defines an autopipe rule that pairs a class name with a condition string and a list of
 * no-graphic objects, all serialized to XML. Parse scans the condition text for bracketed tokens
 * such as [Object.Size] and hands each to ProcessParameterExpression to classify it. It collects
 * the results as ConditionParameter entries. The scan runs once per instance; later calls return
 * the same list or rethrow the same exception. The nested NGNPO class and the rule follow one
 * clone, save-copy and value-compare pattern, with AssignFrom doing the copying and Compare
 * backing Equals and the operators.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    public class AutopipeNPORule
    {
        System.Guid _autopipeNPORuleGuid = System.Guid.NewGuid();
        /// <summary>
        /// Filled by Parse on its first call and returned on every call after, so all callers share
        /// one list.
        /// </summary>
        private readonly List<ConditionParameter> _parameters = new List<ConditionParameter>();

        public AutopipeNPORule()
        {
        }

        /// <summary>
        /// One object entry of the rule's list. OnePerConnection stays false when the XML omits
        /// that attribute, because the constructor sets it before the serializer runs.
        /// </summary>
        public class NGNPO
        {
            /// <summary>
            /// New per instance and not serialized, so entries read from XML get fresh guids.
            /// </summary>
            private System.Guid _ngNPOGuid = System.Guid.NewGuid();

            public NGNPO()
            {
                OnePerConnection = false;
            }

            [XmlAttribute("ClassName")]
            public string ClassName { get; set; }

            [XmlAttribute("OnePerConnection")]
            public bool OnePerConnection { get; set; }

            [XmlIgnore]
            public System.Guid NGNPOGuid
            {
                get => _ngNPOGuid;
                set => _ngNPOGuid = value;
            }

            [XmlIgnore]
            public bool HasErrors { get { return false; } }

            #region IConfigItem Members

            /// <summary>
            /// Snapshot made by MakeSaveCopy; Clone does not copy it.
            /// </summary>
            private NGNPO _saveCopy = null;

            [XmlIgnore]
            public NGNPO SaveCopy
            {
                get => _saveCopy;
                set => _saveCopy = value;
            }

            public void MakeSaveCopy()
            {
                SaveCopy = this.Clone(makeSaveCopy: true);
            }

            #endregion
            #region ICloneable Members

            public NGNPO Clone(bool makeSaveCopy = false)
            {
                var clone = new NGNPO();
                clone.AssignFrom(this, makeSaveCopy);
                return clone;
            }
            #region Assign

            public void AssignFrom(NGNPO src, bool makeSaveCopy = false)
            {
                ClassName = src.ClassName.StringCopy();
                OnePerConnection = src.OnePerConnection;
                // Copying the guid lets the rule's Compare match a cloned entry against its
                // source.
                _ngNPOGuid = src.NGNPOGuid;
            }
            #endregion
            #endregion

            #region Object Members

            public override string ToString()
            {
                return $"{base.ToString()} <{NGNPOGuid}> (V2), <{ClassName}>, <{OnePerConnection}>";
            }

            #region Compare

            /// <summary>
            /// Only ClassName and OnePerConnection are compared, so entries with different guids
            /// can be equal here. The rule's Compare checks guids itself before calling ==.
            /// </summary>
            public bool Compare(NGNPO second)
            {
                // Means always NOT EQUAL
                if (second == null) return false;

                // All the conditions should be EQUAL for two objects to be equal.
                return ClassName == second.ClassName
                    && OnePerConnection == second.OnePerConnection;
            }

            /// <summary>
            /// Reference null checks on object parameters let the operators use this without
            /// recursion.
            /// </summary>
            public static new bool Equals(object first, object second)
            {
                if (first == null && second == null) return true;
                if (first == null) return false;
                if (second == null) return false;

                return ((NGNPO)first).Compare((NGNPO)second);
            }

            public override bool Equals(object second)
            {
                if (second == null) return false;
                if (second is NGNPO)
                    return Compare((NGNPO)second);
                return false;
            }

            public static bool operator ==(NGNPO first, NGNPO second)
            {
                return Equals(first, second);
            }

            public static bool operator !=(NGNPO first, NGNPO second)
            {
                return !Equals(first, second);
            }
            #endregion

            /// <summary>
            /// https://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-overriding-gethashcode/263416#263416
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    // Example with ClassName null and OnePerConnection true: 21, then 63 ^ 1 = 62,
                    // then 186 XOR the guid hash.
                    var hash = 7;
                    // Suitable nullity checks etc, of course :)
                    hash = (hash * 3) ^ (ClassName != null ? ClassName.GetHashCode() : 0);
                    hash = (hash * 3) ^ OnePerConnection.GetHashCode();
                    hash = (hash * 3) ^ NGNPOGuid.GetHashCode();
                    return hash;
                }
            }
            #endregion
        }

        /// <summary>
        /// Conditions holds the raw text that Parse scans character by character.
        /// </summary>
        private string _className = null, _conditions = null;
        /// <summary>
        /// Set before the scan starts, so even a failed scan is not repeated.
        /// </summary>
        private bool _parsed = false;
        /// <summary>
        /// Holds the exception from the first failed scan so later calls can rethrow it.
        /// </summary>
        private Exception _parseError = null;

        [XmlAttribute("ClassName")]
        public string ClassName { get => _className; set => _className = value; }

        [XmlElement(ElementName = "Conditions")]
        public string Conditions
        {
            get => _conditions;
            set
            {
                _conditions = value;
            }
        }

        [XmlArray("NoGraphicNotPlacedObjectCollection")]
        [XmlArrayItem(typeof(NGNPO), ElementName = "NoGraphicNotPlacedObject")]
        public List<NGNPO> NGNPOList { get; set; }

        /// <summary>
        /// Returns the parameters found in Conditions. Example: "[Object.Size] &gt; 2" yields one
        /// parameter with text "[Object.Size]", property name "Size" and type Object; " &gt; 2"
        /// lies outside brackets and is skipped.
        /// </summary>
        public List<ConditionParameter> Parse()
        {
            if (!_parsed)
            {
                _parsed = true;
                try
                {
                    // builder is non-null only while inside a bracket, where it collects the
                    // characters between '[' and ']'.
                    StringBuilder builder = null;
                    bool markAsInvalid = false;
                    foreach (var t in _conditions)
                    {
                        if (t == '[')
                        {
                            // A second '[' before the first one closes means nesting, which is
                            // rejected.
                            if (builder != null)
                                markAsInvalid = true;
                            else
                                builder = new StringBuilder();
                        }
                        else if (t == ']')
                        {
                            // A ']' with no open bracket is rejected.
                            if (builder != null)
                            {
                                var parameterExpression = builder.ToString();
                                // Reset so the characters after ']' are skipped until the next
                                // '['.
                                builder = null;
                                if (ProcessParameterExpression(parameterExpression, out var propertyName, out var paramType))
                                {
                                    if (!string.IsNullOrEmpty(propertyName) && paramType.HasValue)
                                    {
                                        // The text is rebuilt with its brackets so it matches the
                                        // token as written in Conditions.
                                        var ruleParameter = new ConditionParameter($"[{parameterExpression}]", propertyName, paramType.Value);
                                        _parameters.Add(ruleParameter);
                                    }
                                    else markAsInvalid = true;
                                }
                                else markAsInvalid = true;
                            }
                            else
                                markAsInvalid = true;
                        }
                        else
                        {
                            // Outside brackets builder is null, so ?. skips characters such as
                            // operators and literals.
                            builder?.Append(t);
                        }
                        // Checked after every character, so the scan stops at the first fault. The
                        // message includes the whole condition string.
                        if (markAsInvalid)
                        {
                            string msg = string.Format(PlantToolsResources.Msg_InvalidExpressionAutopipeRule, _conditions);
                            throw new AcPlantException(ErrorType.InvalidExpression, msg);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Stored before rethrowing. Because _parsed is already true, each later call
                    // rethrows this same exception object instead of scanning again.
                    _parseError = e;
                    throw;
                }
            }
            else if (_parseError != null)
                throw _parseError;
            // Repeat calls return the list built by the first scan; Conditions is not read again.
            return _parameters;
        }

        /// <summary>
        /// Classifies the inner text of one token by splitting it on '.'. Two parts give Object or
        /// OppositeObject with the second part as the property name, and three parts handle the
        /// Catalog and Port forms. Any other count or prefix leaves the type null and returns
        /// false.
        /// </summary>
        static bool ProcessParameterExpression(string parameterExpression, out string propertyName, out ConditionParameterType? paramType)
        {
            paramType = null;
            propertyName = null;
            var splitted = parameterExpression.Split('.');
            if (splitted.Length == 2)
            {
                // Prefixes are matched case-insensitively by upper-casing both sides, so
                // "object.size" is accepted.
                if (splitted[0].ToUpper().Equals("Object".ToUpper()))
                {
                    paramType = ConditionParameterType.Object;
                    propertyName = splitted[1];
                }
                else if (splitted[0].ToUpper().Equals("OppositeObject".ToUpper()))
                {
                    paramType = ConditionParameterType.OppositeObject;
                    propertyName = splitted[1];
                }
            }
            else if (splitted.Length == 3)
            {
                // Unlike the other branches, this one compares exactly. "OppositeObject.Catalog.X"
                // matches, but "oppositeobject.catalog.X" does not, and with no Port segment it
                // returns false.
                if (splitted[0] == "OppositeObject" && splitted[1] == "Catalog")
                {
                    paramType = ConditionParameterType.OppositeObjectCatalog;
                    propertyName = splitted[2];
                }
                else if (splitted[0].ToUpper().Equals("Object".ToUpper()) && splitted[1].ToUpper().Equals("Port".ToUpper()) && splitted[2].ToUpper().Equals("EndType".ToUpper()))
                {
                    // The EndType and Size checks come before the general Port branch, so
                    // "Object.Port.Size" yields ObjectPortSize with property name "Size" rather
                    // than ObjectPort.
                    paramType = ConditionParameterType.ObjectPortEndType;
                    propertyName = splitted[2];
                }
                else if (splitted[0].ToUpper().Equals("Object".ToUpper()) && splitted[1].ToUpper().Equals("Port".ToUpper()) && splitted[2].ToUpper().Equals("Size".ToUpper()))
                {
                    paramType = ConditionParameterType.ObjectPortSize;
                    propertyName = splitted[2];
                }
                else if (splitted[0].ToUpper().Equals("Object".ToUpper()) && splitted[1].ToUpper().Equals("Port".ToUpper()))
                {
                    // Any other third segment, such as in "Object.Port.Diameter", gives ObjectPort
                    // with that segment as the property name.
                    paramType = ConditionParameterType.ObjectPort;
                    propertyName = splitted[2];
                }
                else if (splitted[0].ToUpper().Equals("OppositeObject".ToUpper()) && splitted[1].ToUpper().Equals("Port".ToUpper()) && splitted[2].ToUpper().Equals("EndType".ToUpper()))
                {
                    paramType = ConditionParameterType.OppositeObjectPortEndType;
                    propertyName = splitted[2];
                }
                else if (splitted[0].ToUpper().Equals("OppositeObject".ToUpper()) && splitted[1].ToUpper().Equals("Port".ToUpper()) && splitted[2].ToUpper().Equals("Size".ToUpper()))
                {
                    paramType = ConditionParameterType.OppositeObjectPortSize;
                    propertyName = splitted[2];
                }
                else if (splitted[0].ToUpper().Equals("OppositeObject".ToUpper()) && splitted[1].ToUpper().Equals("Port".ToUpper()))
                {
                    paramType = ConditionParameterType.OppositeObjectPort;
                    propertyName = splitted[2];
                }
            }
            // An empty segment, as in "Object.", leaves propertyName empty and so fails here.
            return (!string.IsNullOrEmpty(propertyName) && paramType != null);
        }

        [XmlIgnore]
        public System.Guid AutopipeNPORuleGuid
        {
            get => _autopipeNPORuleGuid;
            set => _autopipeNPORuleGuid = value;
        }


        [XmlIgnore]
        public bool HasErrors { get { return false; } }
        #region IConfigItem Members

        /// <summary>
        /// Snapshot made by MakeSaveCopy. It is built through Clone, so it starts unparsed.
        /// </summary>
        private AutopipeNPORule _saveCopy = null;

        [XmlIgnore]
        public AutopipeNPORule SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = this.Clone(makeSaveCopy: true);
        }

        #endregion
        #region ICloneable Members

        public AutopipeNPORule Clone(bool makeSaveCopy = false)
        {
            var clone = new AutopipeNPORule();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }
        #region Assign

        /// <summary>
        /// Keeps the target's list when the source list is null. Otherwise it builds a new list of
        /// cloned entries and keeps null entries. The parse cache is not copied, so a fresh clone
        /// parses its own Conditions on its first Parse call.
        /// </summary>
        public void AssignFrom(AutopipeNPORule src, bool makeSaveCopy = false)
        {
            ClassName = src.ClassName.StringCopy();
            Conditions = src.Conditions.StringCopy();
            if (src.NGNPOList != null)
            {
                NGNPOList = new List<NGNPO>();
                foreach (var t in src.NGNPOList)
                {
                    NGNPOList.Add(t?.Clone());
                }
            }
            // Copying the guid gives the clone the same identity as its source.
            AutopipeNPORuleGuid = src.AutopipeNPORuleGuid;
        }
        #endregion
        #endregion

        #region Object Members

        public override string ToString()
        {
            return $"{base.ToString()} <{AutopipeNPORuleGuid}> (V2), <{ClassName}>, <{Conditions}>";
        }

        #region Compare

        /// <summary>
        /// The rule's own guid is not compared, but each list entry must carry the same guid as its
        /// counterpart before the entries are compared by value.
        /// </summary>
        public bool Compare(AutopipeNPORule second)
        {
            // Means always NOT EQUAL
            if (second == null) return false;

            // All the conditions should be EQUAL for two objects to be equal.
            if (ClassName != second.ClassName) return false;
            if (Conditions != second.Conditions) return false;
            // Null and empty lists differ here; both must be null or both present.
            if ((NGNPOList != null && second.NGNPOList == null) || (NGNPOList == null && second.NGNPOList != null)) return false;
            if ((NGNPOList != null && second.NGNPOList != null))
            {
                if (NGNPOList.Count != second.NGNPOList.Count) return false;
                for (int i = 0; i < NGNPOList.Count; i++)
                {
                    var first = NGNPOList[i];
                    var secondObj = second.NGNPOList[i];
                    if (first.NGNPOGuid != secondObj.NGNPOGuid) return false;
                    if (secondObj == null) return false;
                    // NGNPO's overloaded != compares ClassName and OnePerConnection.
                    if (first != secondObj) return false;
                }
            }
            // Must be
            return true;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Object-typed parameters keep these as reference
        /// checks.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;

            return ((AutopipeNPORule)first).Compare((AutopipeNPORule)second);
        }

        public override bool Equals(object second)
        {
            if (second == null) return false;
            if (second is AutopipeNPORule)
                return Compare((AutopipeNPORule)second);
            return false;
        }

        public static bool operator ==(AutopipeNPORule first, AutopipeNPORule second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(AutopipeNPORule first, AutopipeNPORule second)
        {
            return !Equals(first, second);
        }
        #endregion

        /// <summary>
        /// https://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-overriding-gethashcode/263416#263416
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 7;
                // Suitable nullity checks etc, of course :)
                hash = (hash * 3) ^ (ClassName != null ? ClassName.GetHashCode() : 0);
                hash = (hash * 3) ^ (Conditions != null ? Conditions.GetHashCode() : 0);
                // Null and empty lists both add zero, and each entry's hash includes its guid. The
                // rule's own guid is mixed in last.
                if (NGNPOList != null && NGNPOList.Count > 0)
                {
                    foreach (var curr in NGNPOList)
                    {
                        hash = (hash * 3) ^ curr.GetHashCode();
                    }
                }
                else
                {
                    hash = (hash * 3) ^ 0;
                }
                hash = (hash * 3) ^ AutopipeNPORuleGuid.GetHashCode();
                return hash;
            }
        }
        #endregion
    }
}
