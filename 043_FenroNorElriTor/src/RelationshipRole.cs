namespace FenroNor.ElriTor
{
	/// <summary>
	/// Defines the possible roles that a Plant Object can play within a Relationship.
	/// </summary>
	public enum RelationshipRole
	{
		/// <summary>
		/// Any role.
		/// </summary>
		Any,
		/// <summary>
		/// The Owner role.
		/// </summary>
		Main,
		/// <summary>
		/// The Owned role.
		/// </summary>
		Second
	}
}
