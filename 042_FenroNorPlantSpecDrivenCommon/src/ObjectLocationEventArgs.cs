/*
 * Carries a PlantObjectId as event data; the id is fixed at construction and read back through a
 * read-only property.
 */
using System;
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDrivenCommon
{
    public class ObjectLocationEventArgs : EventArgs
    {
        private readonly PlantObjectId _plantObjectId;

        public ObjectLocationEventArgs(PlantObjectId plantObjectId)
        {
            _plantObjectId = plantObjectId;
        }

        public PlantObjectId PlantObjectId
        {
            get { return _plantObjectId; }
        }
    }
}
