namespace FenroNor.ElriTor
{
	/// <summary>
	/// Defines the reason for a property be marked as Read-only.
	/// </summary>
	public enum ReadOnlyReason
	{
      /// <summary>
      /// None is the default value and means the property is not read-only.
      /// </summary>
      None,

      /// <summary>
      /// The property is a system property (starts with SP_)
      /// </summary>
      SystemProperty,

      /// <summary>
      /// The file name is configured from a property value.
      /// </summary>
      FileNameExpression,

      /// <summary>
      /// For example the "Revision" property it the <b>Project Manager</b>.
      /// </summary>
      ManagedByProjectManager,

      /// <summary>
      /// The Title property of a drawing.
      /// </summary>
      DrawingTitle,

      /// <summary>
      /// The property is readonly for other unknown reasons.
      /// </summary>
      Other
	}
}
