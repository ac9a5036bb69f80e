namespace FenroNor.ElriTor
{
	/// <summary>
	/// Enumerates the plant object types.
	/// </summary>
	public enum PlantObjectType
	{
		/// <summary>
		/// No type information.
		/// </summary>
		None,

		/// <summary>
		/// A Plant Object that is placed in a drawing.
		/// </summary>
		Placed,

		/// <summary>
		/// A Non Graphical Plant Object not placed.
		/// </summary>
		NonGraphicalNotPlaced,

		/// <summary>
		/// A graphical Plant Object not placed (this is not generated anymore).
		/// </summary>
		GraphicalNotPlaced,
		// The kind of object behind an id:
		Equipment,
		Pipeline,
		PipingNetwork,
		PlantPipeRun,
		P3DObject,
		Other,
        Any,
        ProjectPlantObject,
        NotProjectPlantObject,
        GenericNotProjectPlantObject,
    }
}
