/*
 * Base for tree nodes backed by a PlantObjectId, with location, inconsistencies and a tree image
 * loaded lazily from the model. Each value is fetched at most once and then cached. Subclasses
 * only decide IsP3DObject, which sets IsPidObject and selects the image lookup.
 */
using FenroNor.ElriTor;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.DatabaseServices;
using log4net;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraEditors;

namespace FenroNor.PlantSpecDriven.Tree
{
   internal abstract class ObjectDataNode : DataNode
   {
      #region Private Fields

      private readonly PlantObjectId _plantObjectId;

      private ObjectLocation? _location;

      private List<InconsistencyData> _inconsistencies;
      private Image _image;
      private bool _imageRetrieved;

      #endregion Private Fields

      #region Protected Constructors

      protected ObjectDataNode(TreeDataModel dataModel, DataNode parentNode, DataNodeType type, string id, string name, PlantObjectId objId) : base(dataModel, parentNode, type, id, name)
      {
         _plantObjectId = objId;
      }

      #endregion Protected Constructors

      #region Public Properties

      public ObjectLocation ObjectLocation
      {
         get
         {
            if (!_location.HasValue)
            {
               // One model call returns both the location and, through the out parameter, the
               // inconsistency list, so whichever property is read first loads both.
               _location = _dataModel.GetObjectLocation(this, out _inconsistencies);
            }

            return _location.Value;
         }

         set
         {
            _location = value;
         }
      }

      public PlantObjectId PlantObjectId => _plantObjectId;

      public bool IsPidObject { get { return !IsP3DObject; } }

      public abstract bool IsP3DObject { get; }

      public List<InconsistencyData> Inconsistencies
      {
         get
         {
            // Guarded by the location flag rather than the list. Once a location is cached or
            // assigned, this returns the stored list without asking the model, even if that list
            // is null.
            if (!_location.HasValue)
            {
               _location = _dataModel.GetObjectLocation(this, out _inconsistencies);
            }

            return _inconsistencies;
         }

         set
         {
            _inconsistencies = value;
         }
      }

      public Image Image
      {
         get
         {
            // A separate flag lets a null image be cached too, so a missing image is not requested
            // again.
            if (!_imageRetrieved)
            {
               _image = _dataModel.GetObjectTreeImage(_plantObjectId, IsP3DObject);
               _imageRetrieved = true;
            }
            return _image;
         }
      }

      public bool IsObjectFilteredOut { get; set; }

      #endregion Public Properties
   }
}
