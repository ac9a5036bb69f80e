/*
 * Tree node for one drawing, always typed DataNodeType.Drawing. It carries the drawing's numeric
 * id, its DrawingType and its file path, all read-only values fixed at construction.
 */
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantSpecDriven.Tree
{
   #region Internal Classes

   internal class DrawingDataNode : DataNode
   {
      #region Private Fields

      private readonly int _dwgId;

      private readonly DrawingType _dwgType;

      private readonly string _dwgFilePath;

      #endregion Private Fields

      #region Public Constructors

      public DrawingDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, int dwgId, DrawingType dwgType, string dwgFilePath) : base(dataModel, parentNode, DataNodeType.Drawing, id, name)
      {
         this._dwgId = dwgId;
         this._dwgType = dwgType;
         this._dwgFilePath = dwgFilePath;
      }

      #endregion Public Constructors

      #region Public Properties

      public DrawingType DwgType => _dwgType;

      public int DwgId => _dwgId;

      public string DwgFilePath => _dwgFilePath;

      #endregion Public Properties

      /// <summary>
      /// Splits the two drawing families a Drawing node can hold; the node's NodeType stays Drawing
      /// either way.
      /// </summary>
      internal enum DrawingType
      {
         Pid, P3d
      }
   }
}

#endregion Internal Classes
