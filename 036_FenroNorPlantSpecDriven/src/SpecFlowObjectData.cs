using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven
{
	/// <summary>
	/// Class SpecFlowObjectData.
	/// </summary>
	internal class SpecFlowObjectData
	{
		#region public Fields

		#endregion public Fields

		#region public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SpecFlowObjectData" /> class.
		/// </summary>
		/// <param name="plantObjectId">The plant object unique identifier.</param>
		/// <param name="isNew">if set to <c>true</c> [is new].</param>
		/// <param name="assignCatalogData">if set to <c>true</c> [assign catalog data].</param>
		/// <param name="runAutopipe">if set to <c>true</c> [run autopipe].</param>
		public SpecFlowObjectData(PlantObjectId plantObjectId, bool isNew, bool assignCatalogData, bool runAutopipe)
		{
			// One entry of the SpecFlow work list; SpecFlow may overwrite PlantObjectId when
			// catalog assignment replaces the object.
			PlantObjectId = plantObjectId;
			IsNew = isNew;
			AssignCatalogData = assignCatalogData;
			RunAutopipe = runAutopipe;
		}

		#endregion public Constructors

		#region Properties

		#endregion Properties

		#region public Methods

		#endregion public Methods

		/// <summary>
		/// Kept as a mutable field so SpecFlow can swap in the id of a replacing object after
		/// catalog assignment.
		/// </summary>
		public PlantObjectId PlantObjectId;

		public bool IsNew;

		public bool AssignCatalogData;

		public bool RunAutopipe;
	}
}
