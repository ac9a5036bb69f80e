/*
 * Tree node for one drawing, with its node type always Drawing. It stores the drawing's numeric
 * id, whether it is a Pid or P3d drawing, and its file path, all read-only after construction.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
    internal class DrawingDataNode : DataNode
    {
        #region Public enums

        /// <summary>
        /// Kind of drawing the node stands for, read back through DwgType.
        /// </summary>
        internal enum DrawingType
        {
            Pid,
            P3d,
        }

        #endregion

        #region Private Properties

        private readonly int _dwgId;

        private readonly DrawingType _dwgType;

        private readonly string _dwgFilePath;

        #endregion Private Properties

        #region Constructor

        public DrawingDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, int dwgId, DrawingType dwgType, string dwgFilePath) : 
            base(dataModel, parentNode, DataNodeType.Drawing, id, name)
        {
            _dwgId = dwgId;
            _dwgType = dwgType;
            _dwgFilePath = dwgFilePath;
        }

        #endregion Constructor
        public DrawingType DwgType => _dwgType;

        public int DwgId => _dwgId;

        public string DwgFilePath => _dwgFilePath;
    }
}
