/*
 * Compares one P&ID object with one 3D object under the configuration of a NonSpecDrivenClassLink,
 * for that link's location queries. Check returns a PidObjectDeleted record at once when the P&ID
 * object is deleted. Otherwise it compares each mapped pair flagged for checking that exists on
 * both objects, as strings, and gathers every difference in one InconsistencyData. It returns null
 * when nothing differs or when the project has no piping part.
 */
using System;

using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using Autodesk.ProcessPower.DataObjects;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Checker for non spec-driven class class link (mapping of p&amp;ID class to 3D class) and particular determined link-pair of objects.
    /// </summary>
    internal class NonSpecDrivenInconsistencyChecker
    {
        /// <summary>
        /// Get logger
        /// </summary>
        private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }


        /// <summary>
        /// Stores the pair without validation; no check runs until Check is called.
        /// </summary>
        public NonSpecDrivenInconsistencyChecker(NonSpecDrivenClassLink classLink, PlantObjectId pidObj, PlantObjectId p3dObj)
        {
            this._classLink = classLink;
            this._pidObj = pidObj;
            this._p3dObj = p3dObj;
        }

        public PlantObjectId PidObj => this._pidObj;

        public PlantObjectId P3DObj => this._p3dObj;

        /// <summary>
        /// Check inconsistency for the specified object pair.
        /// </summary>
        /// <returns></returns>
        public InconsistencyData Check()
        {
            InconsistencyData ret = null;
            try
            {
                // Without a piping part there is no 3D side to compare, so the answer is null.
                if (this._classLink.PipingProjectPartMng is null)
                {
                    return null;
                }
                var cfg = this._classLink.LinkConfig;
                // The deleted case is checked first and ends the comparison: the record has an
                // empty P&ID class name, a null P&ID tag and BiDirectionalCopy.
                if (_classLink.PidProjectPartMng.IsDeleted(this._pidObj))
                {
                    string pidObjLine = null;

                    string p3dObjLine = _classLink.PipingProjectPartMng.GetObjectPropertyAsString(this._p3dObj, "Tag");

                    ret = new InconsistencyData(this._pidObj, string.Empty,
                        this._p3dObj, _classLink.PipingProjectPartMng.GetObjectClassname(this.P3DObj),
                        pidObjLine, p3dObjLine,
                        null,
                        InconsistencyReason.PidObjectDeleted,
                        PlantProjectConfig.Configs.SpecDrivenConfig.Enums.InconsistencyUpdateType.BiDirectionalCopy);
                    return ret;
                }

                if (cfg.PIDToP3DPropertiesMap is not null && cfg.PIDToP3DPropertiesMap.Count > 0 && _classLink.PidProjectPartMng.IsObjectOfType(this.PidObj, cfg.PIDClassName))
                {
                    //detect inconsistencies
                    foreach (PropertyPair propertyPair in cfg.PIDToP3DPropertiesMap)
                    {
                        if (propertyPair.UseForInconsistencyCheck)
                        {
                            //get both properties
                            try
                            {
                                // A pair with a blank name, or with a property missing on either
                                // object, is skipped without being reported.
                                if (string.IsNullOrWhiteSpace(propertyPair.PIDProperty))
                                {
                                    continue;
                                }

                                if (string.IsNullOrWhiteSpace(propertyPair.P3DProperty))
                                {
                                    continue;
                                }

                                if (!_classLink.PidProjectPartMng.HasProperty(PidObj, propertyPair.PIDProperty))
                                {
                                    continue;
                                }

                                if (!_classLink.PipingProjectPartMng.HasProperty(P3DObj, propertyPair.P3DProperty))
                                {
                                    continue;
                                }

                                string pidPropValue = _classLink.PidProjectPartMng.GetObjectPropertyAsString(PidObj, propertyPair.PIDProperty);
                                string p3dPropValue = _classLink.PipingProjectPartMng.GetObjectPropertyAsString(P3DObj, propertyPair.P3DProperty);

                                // Null and empty are treated as equal, but the comparison is
                                // ordinal, so "A" against "a" counts as a difference.
                                if (!string.Equals(pidPropValue ?? string.Empty,
                                                     p3dPropValue ?? string.Empty))
                                {
                                    // TagsDiffer is chosen only when both sides of the pair are
                                    // named Tag, ignoring case; every other difference is
                                    // PropertiesDiffer.
                                    bool isLineProp = (propertyPair.PIDProperty.Equals("Tag", StringComparison.InvariantCultureIgnoreCase) &&
                                                        propertyPair.P3DProperty.Equals("Tag", StringComparison.InvariantCultureIgnoreCase));

                                    var reason = isLineProp ? InconsistencyReason.TagsDiffer : InconsistencyReason.PropertiesDiffer;
                                    var updType = propertyPair.InconsistencyUpdateType;

                                    var propData = new InconsistencyData.PairPropertiesData(propertyPair.PIDProperty, pidPropValue, propertyPair.P3DProperty,
                                                                                    p3dPropValue, reason, updType);

                                    // The header record is built on the first difference with
                                    // P3DToPIDCopy, and later differences are only appended; each
                                    // entry keeps its own pair's update type.
                                    if (ret is null)
                                    {
                                        var pidObjName = _classLink.PidProjectPartMng.GetObjectClassname(this._pidObj);
                                        var p3dObjName = _classLink.PipingProjectPartMng.GetObjectClassname(this._p3dObj);

                                        var tag_PIDObj = _classLink.PidProjectPartMng.GetObjectPropertyAsString(_pidObj, "Tag");
                                        var tag_P3dObj = _classLink.PipingProjectPartMng.GetObjectPropertyAsString(_p3dObj, "Tag");
                                        var lineTag_PIDObj = _classLink.PidProjectPartMng.GetObjectLineTag(_pidObj);

                                        ret = new InconsistencyData(this.PidObj, pidObjName, this.P3DObj, p3dObjName,
                                                                    tag_PIDObj, tag_P3dObj,
                                                                    lineTag_PIDObj,
                                                                    null,
                                                                    PlantProjectConfig.Configs.SpecDrivenConfig.Enums.InconsistencyUpdateType.P3DToPIDCopy);
                                    }
                                    ret.PropertiesList.Add(propData);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Only this pair is lost; the others are still compared, and an
                                // outer failure returns whatever was collected so far.
                                Log.Error("[Check] - caught ex", ex);
                            }
                        }
                    }//for each map
                }
            }
            catch (System.Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        private NonSpecDrivenClassLink _classLink;
        private PlantObjectId _pidObj;
        private PlantObjectId _p3dObj;

    }
}
