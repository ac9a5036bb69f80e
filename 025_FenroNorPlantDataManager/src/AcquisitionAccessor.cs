/*
 * Exposes one column of one plant object through IAcquisitionValueAccessor. Mode and value calls
 * go straight to the project manager's ChangesManager for that object and column. The read-only
 * flag comes from the project database.
 */
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantDataManager
{
    public class AcquisitionAccessor : IAcquisitionValueAccessor
    {
        private readonly ProjectPartManager _prjMng;
        private readonly PlantObjectId _objId;
        private readonly string _columnName;
        private bool? _isPropertyReadOnly;

        internal AcquisitionAccessor(ProjectPartManager prjMng, PlantObjectId objId, string columnName)
        {
            _prjMng = prjMng;
            _objId = objId;
            _columnName = columnName;
        }

        public bool IsPropertyReadOnly
        {
            get
            {
                // The database is queried only on the first read. The cached answer is then kept
                // for the lifetime of this accessor, so later changes to the property's read-only
                // state are not seen here.
                if (!_isPropertyReadOnly.HasValue)
                {
                    _isPropertyReadOnly = _prjMng.Database.IsObjectPropertyReadOnly(_objId, _columnName);
                }
                return _isPropertyReadOnly.Value;
            }
        }


        public AcquisitionMode GetAcquisitionMode()
        {
            return _prjMng.ChangesManager.GetAcquisitionMode(_objId, _columnName);
        }

        public void SetAcquisitionMode(AcquisitionMode mode)
        {
            _prjMng.ChangesManager.SetAcquisitionMode(_objId, _columnName, mode);
        }

        public object GetValue()
        {
            return _prjMng.ChangesManager.GetObjectProperty(_objId, _columnName);
        }

        /// <summary>
        /// Always null, so ToString shows an empty "&lt;&gt;" for the source.
        /// </summary>
        public string GetAcquisitionSource()
        {
            return null;
        }

        public override string ToString()
        {
            // Formatting calls GetAcquisitionMode and GetValue, so each ToString goes through the
            // ChangesManager twice.
            return $"{base.ToString()}: <{GetAcquisitionMode()}>, <{GetAcquisitionSource()}>, <{GetValue()}> (<{_columnName}>, <{_objId}>)";
        }
    }

}
