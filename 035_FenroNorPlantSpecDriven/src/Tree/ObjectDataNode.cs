/*
 * Base for tree nodes bound to a plant object. It holds the object's id and caches data fetched
 * from the TreeDataModel on first use. The location and the inconsistency list come from one
 * GetObjectLocation call, made by whichever of the two getters is read first. The tree image comes
 * from GetObjectTreeImage. Subclasses only decide IsP3DObject, which also drives IsPidObject and
 * the image query.
 */
using System.Collections.Generic;
using System.Drawing;
using FenroNor.ElriTor;
using FenroNor.PlantSpecDrivenCommon;
using log4net;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal abstract class ObjectDataNode : DataNode
    {
        #region Private Fields

        /// <summary>
        /// Kept apart from the base PlantObjId, which this constructor leaves at
        /// PlantObjectId.Null.
        /// </summary>
        private readonly PlantObjectId _plantObjectId;

        private ObjectLocation? _location;

        private List<InconsistencyData> _inconsistencies;

        private Image _image;

        /// <summary>
        /// A separate flag is needed because a null image is a valid result; without it, a missing
        /// image would be requested again on every read.
        /// </summary>
        private bool _imageRetrieved = false;

        #endregion

        #region Constructor

        protected ObjectDataNode(TreeDataModel dataModel, DataNode parentNode, DataNodeType type, string id, string name, PlantObjectId objId) :
            base(dataModel, parentNode, type, id, name)
        {
            _plantObjectId = objId;
        }

        #endregion Constructor

        #region Public Properties and methods

        public ObjectLocation ObjectLocation
        {
            get
            {
                if (_location == null)
                    _location = _dataModel.GetObjectLocation(this, out _inconsistencies);
                
                return (ObjectLocation)_location;
            }
            // Assigning a location means later reads skip the model lookup.
            set => _location = value;
        }

        public PlantObjectId PlantObjectId => _plantObjectId;

        public bool IsPidObject => !IsP3DObject;

        public List<InconsistencyData> Inconsistencies
        {
            get
            {
                if (_location == null)
                    _location = _dataModel.GetObjectLocation(this, out _inconsistencies);

                return _inconsistencies;
            }
            set => _inconsistencies = value;
        }

        public Image Image
        {
            get
            {
                if (!_imageRetrieved)
                {
                    _image = _dataModel.GetObjectTreeImage(_plantObjectId, IsP3DObject);
                    _imageRetrieved = true;
                }

                return _image;
            }
        }

        public bool IsObjectFilteredOut { get; set; }

        public abstract bool IsP3DObject { get; }

        #endregion
    }
}
