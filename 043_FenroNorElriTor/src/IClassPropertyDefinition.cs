using System;
using System.Linq;

namespace FenroNor.ElriTor
{
    /// <summary>
    /// Contract for one property of a class definition, with inheritable attributes that can be
    /// overridden locally.
    /// </summary>
    public interface IClassPropertyDefinition
    {
        string Name { get; }
        string LocalizedDisplayName { get; }

        bool Hidden { get; set; }

        /// <summary>
        /// In this version this flag only indicates that the property is read only on Project Manager, not means that the property is calculated.
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// Extension columns are reported separately from the class's own properties.
        /// </summary>
        bool IsExtensionColumn { get; }
        string DisplayName { get; set; }
        IClassDefinition ClassDefinition { get; }
        bool IsUserVisible { get; }

        /// <summary>
        /// Determine if the property is inherited from a base class.
        /// </summary>
        bool IsInherited { get; }

        /// <summary>
        /// DataType of the property
        /// </summary>
        Type DataType { get; }

        string UserDisplayName { get; }
        string Description { get; set; }

        /// <summary>
        /// Gets a string representing the type of this property. 
        /// Possibles values are: Placed | NotPlaced | GraphicalNotPlaced | Common | ExtensionField (r | o)
        /// </summary>
        string PropertyType { get; }

        /// <summary>
        /// Each Is...Inherited flag has a matching Remove...Attribute method that drops the local
        /// override, so the inherited value applies again.
        /// </summary>
        bool IsDescriptionInherited { get; }
        bool IsDefaultValueInherited { get; }
        bool IsHiddenAttributeInherited { get; }
        bool IsDisplayNameAttributeInherited { get; }

        bool IsReadOnlyInherited { get; }
        bool IsSelectionListTypeInherited { get; }
        string DefaultValue { get; set; }
        bool IsRegularPickListColumn { get; }
        bool IsSymbolPickListColumn { get; }

        /// <summary>
        /// Picklist access is also available through IClassDefinition.GetPicklistName and
        /// SetPicklistName, which take the property as an argument.
        /// </summary>
        string GetPicklistName();
        void SetPicklistName(string newPickListName);
        void RemoveDescriptionAttribute();
        void RemoveHiddenAttribute();
        void RemoveReadOnlyAttribute();
        void RemoveDefaultValueAttribute();
        void RemovePicklistAttribute();
    }
}
