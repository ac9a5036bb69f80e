using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.Enums;

namespace FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig
{
    /// <summary>
    /// One condition of a <see cref="ProjectQueryLink"/>, binding a P3D property to a PID property.
    /// </summary>
    [Serializable]
    public sealed class ProjectQueryLinkCondition
    {
        /// <summary>The PID side property of the condition.</summary>
        [XmlAttribute]
        public string PidProperty { get; set; } = string.Empty;

        /// <summary>The comparison operator applied between the P3D value and the PID value.</summary>
        [XmlAttribute]
        public Operator Condition { get; set; }

        /// <summary>The P3D side property of the condition.</summary>
        [XmlAttribute]
        public string P3dProperty { get; set; } = string.Empty;

        /// <summary>
        /// A field-by-field copy; all three fields are strings or an enum, so no state is shared
        /// with the original.
        /// </summary>
        public ProjectQueryLinkCondition Clone()
            => new ProjectQueryLinkCondition
            {
                PidProperty = PidProperty,
                Condition = Condition,
                P3dProperty = P3dProperty,
            };

        public override string ToString()
            => $"{PidProperty} {Condition} {P3dProperty}";
    }

    /// <summary>
    /// The link between a PID Query Class and a P3D Query Class.
    /// </summary>
    [Serializable]
    public sealed class ProjectQueryLink
    {
        /// <summary>The P3D Query Class that completes the link.</summary>
        [XmlAttribute]
        public string P3dClassName { get; set; } = string.Empty;

        /// <summary>How the conditions are combined.</summary>
        [XmlAttribute]
        public ProjectQueryLinkMode Mode { get; set; }

        /// <summary>The conditions of the link.</summary>
        public List<ProjectQueryLinkCondition> Conditions { get; set; } = new List<ProjectQueryLinkCondition>();

        /// <summary>
        /// A condition written as a whole rather than as property pairs.
        /// </summary>
        public string ComplexCondition { get; set; } = string.Empty;

        /// <summary>Whether the conditions should be saved in the XML.</summary>
        public bool ShouldSerializeConditions() => this.Conditions != null && this.Conditions.Count > 0;

        /// <summary>Whether the complex condition should be saved in the XML.</summary>
        public bool ShouldSerializeComplexCondition() => !string.IsNullOrEmpty(this.ComplexCondition);

        #region OBSOLETED, but kept as hide-xml properties for backwards compatibility
        // See https://docs.microsoft.com/en-us/dotnet/standard/serialization/controlling-xml-serialization-using-attributes

        /// <summary>
        /// The P3D side properties of the link.
        /// OBSOLETED, <see cref="Conditions"/> supersedes it, but the property is still read from XML.
        /// </summary>
        public List<string> P3dProperties { get; set; } = new List<string>();

        /// <summary>
        /// The PID side properties of the link.
        /// OBSOLETED, <see cref="Conditions"/> supersedes it, but the property is still read from XML.
        /// </summary>
        public List<string> PidProperties { get; set; } = new List<string>();

        /// <summary>Whether the PID properties should be saved in the XML.</summary>
        public bool ShouldSerializePidProperties() => this.PidProperties != null && this.PidProperties.Count > 0;

        /// <summary>Whether the P3D properties should be saved in the XML.</summary>
        public bool ShouldSerializeP3dProperties() => this.P3dProperties != null && this.P3dProperties.Count > 0;
        #endregion

        /// <summary>A link with nothing in it, the user can still be editing it.</summary>
        [XmlIgnore]
        public bool IsEmpty
            => string.IsNullOrEmpty(P3dClassName)
               && (Conditions == null || Conditions.Count == 0)
               && string.IsNullOrEmpty(ComplexCondition);

        /// <summary>
        /// A deep copy of the link, the conditions and the obsoleted property lists included.
        /// </summary>
        public ProjectQueryLink Clone()
        {
            // The obsolete lists are copied even when they arrive null, so the copy always holds
            // non-null lists.
            ProjectQueryLink copy = new ProjectQueryLink
            {
                P3dClassName = P3dClassName,
                Mode = Mode,
                ComplexCondition = ComplexCondition,
                Conditions = new List<ProjectQueryLinkCondition>(),
                PidProperties = new List<string>(this.PidProperties ?? Enumerable.Empty<string>()),
                P3dProperties = new List<string>(this.P3dProperties ?? Enumerable.Empty<string>()),
            };

            if (this.Conditions != null)
            {
                foreach (ProjectQueryLinkCondition condition in this.Conditions)
                {
                    // Null conditions are dropped from the copy, so it can hold fewer conditions
                    // than the original.
                    if (condition != null)
                    {
                        copy.Conditions.Add(condition.Clone());
                    }
                }
            }

            return copy;
        }

        /// <summary>
        /// Shows a count of 0 for a null condition list rather than throwing.
        /// </summary>
        public override string ToString()
            => $"-> {P3dClassName} <{Mode}> conditions:<{Conditions?.Count ?? 0}>";
    }
}
