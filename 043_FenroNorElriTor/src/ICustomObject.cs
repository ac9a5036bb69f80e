using System;

namespace FenroNor.ElriTor
{
  /// <summary>
  /// A custom object that belongs to a custom class definition.
  /// </summary>
  public interface ICustomObject
  {
		string Name { get; }
		string DisplayName { get; set; }
		string LocalizedDisplayName { get; }

		/// <summary>
		/// Gets of Sets the class unique identifier.
		/// </summary>
		Guid Identifier { get; set; }
		/// <summary>
		/// Same role as the members of the same name on IClassDefinition.
		/// </summary>
		CustomObjectType CustomObjectType { get; }
		string ClassIdentifier { get; }
	}
}
