/*
 * Event data carrying the PlantObjectId of a located plant object, fixed at construction and
 * exposed read-only.
 */
using FenroNor.ElriTor;
using System;

namespace FenroNor.PlantSpecDrivenCommon
{
	public class ObjectLocationEventArgs
			: EventArgs
	{
		public ObjectLocationEventArgs(PlantObjectId plantObjectId)
		{
			_plantObjectId = plantObjectId;
		}

		public PlantObjectId PlantObjectId
		{
			get { return _plantObjectId; }
		}

		private readonly PlantObjectId _plantObjectId;

	}
}
