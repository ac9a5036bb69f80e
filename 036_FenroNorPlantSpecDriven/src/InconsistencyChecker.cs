/*
 * Compares a PID object with its linked 3D object and reports the differences as one
 * InconsistencyData record. Check first handles a deleted PID object. It then walks the configured
 * PID-to-3D property map for the classes the PID object belongs to, reads each enabled property
 * pair from both part managers and collects one PairPropertiesData per mismatch. For the Size
 * property, the PID value is first rewritten by the CalculatePIdSizeString pair, which build
 * port-size strings joined by "x" from the catalog port settings and try several port orders until
 * one equals the 3D value. Nothing is cached between Check calls, so every call rereads the
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.DatabaseServices;
using log4net;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Built for one pairing of a PID object and a 3D object; the ids are fixed at construction and
    /// only read afterwards.
    /// </summary>
    internal class InconsistencyChecker
    {
        /// <summary>
        /// Supplies the PID part manager, the piping part manager and the link configuration used
        /// by every check.
        /// </summary>
        private readonly SpecDrivenClassLink _specLink;
        private readonly PlantObjectId _pidObj;
        private readonly PlantObjectId _p3dObj;

        /// <summary>
        /// Separator placed between port sizes when a combined size string is built, and the marker
        /// the 3D size value must contain before any port arrangement is tried.
        /// </summary>
        private static readonly string SizeDelimiter = "x";

        /// <summary>
        /// Resolved through LogHelper on each access rather than stored in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// No argument is checked here; a null link surfaces as an exception inside Check, whose
        /// outer catch then returns null.
        /// </summary>
        public InconsistencyChecker(SpecDrivenClassLink specLink, PlantObjectId pidObj, PlantObjectId p3dObj)
        {
            _specLink = specLink;
            _pidObj = pidObj;
            _p3dObj = p3dObj;
        }

        #region Properties
        public PlantObjectId PidObj => _pidObj;
        public PlantObjectId P3DObj => _p3dObj;
        #endregion

        #region Methods
        /// <summary>
        /// Returns null when the piping part manager is missing, when no property map is
        /// configured, or when every enabled pair matches; otherwise returns one record whose
        /// PropertiesList holds each differing pair. A failure on one pair is logged and that pair
        /// is skipped; a failure elsewhere returns whatever was collected up to that point, which
        /// may be null.
        /// </summary>
        public InconsistencyData? Check()
        {
            InconsistencyData? result = null;

            try
            {
                // Without the piping part manager neither the 3D tag nor any 3D property can be
                // read, so no comparison is attempted.
                if (_specLink.PipingProjectPartMng == null)
                {
                    return null;
                }

                var specLinkConfig = _specLink.LinkConfig;
                // A deleted PID object is reported before any property comparison: the record
                // carries an empty PID class name, no PID tag, the 3D tag and class name, and asks
                // for the 3D object to be deleted.
                if (_specLink.PidProjectPartMng.IsDeleted(_pidObj))
                {
                    string? pid = null;
                    var c3d = _specLink.PipingProjectPartMng.GetObjectPropertyAsString(P3DObj, "Tag");
                    result = new InconsistencyData(
                            PidObj,
                            string.Empty,
                            P3DObj,
                            _specLink.PipingProjectPartMng.GetObjectClassname(P3DObj),
                            pid,
                            c3d,
                            null,
                            InconsistencyReason.PidObjectDeleted, InconsistencyUpdateType.Delete3DObject);
                    return result;
                }

                // An absent or empty map means nothing is configured for comparison, so an
                // existing PID object counts as consistent.
                if (specLinkConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap == null ||
                    specLinkConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap.Count <= 0)
                {
                    return null;
                }

                foreach (var classPropertiesMap in specLinkConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap)
                {
                    // Only maps whose PIDClass the PID object belongs to are used; several maps
                    // can match, and their differing pairs all go into the same record.
                    if (classPropertiesMap.MappedProperties == null || classPropertiesMap.MappedProperties.Count == 0 ||
                        !_specLink.PidProjectPartMng.IsObjectOfType(PidObj, classPropertiesMap.PIDClass))
                    {
                        continue;
                    }

                    foreach (var propertyPair in classPropertiesMap.MappedProperties)
                    {
                        // Pairs without the UseForInconsistencyCheck flag are ignored by this
                        // check.
                        if (!propertyPair.UseForInconsistencyCheck)
                        {
                            continue;
                        }

                        try
                        {
                            // A pair is skipped rather than reported when either name is blank or
                            // either object lacks its property, so a missing property never counts
                            // as a difference.
                            if (string.IsNullOrWhiteSpace(propertyPair.PIDProperty) ||
                                string.IsNullOrWhiteSpace(propertyPair.P3DProperty) ||
                                !_specLink.PidProjectPartMng.HasProperty(PidObj, propertyPair.PIDProperty) ||
                                !_specLink.PipingProjectPartMng.HasProperty(P3DObj, propertyPair.P3DProperty))
                            {
                                continue;
                            }

                            var pidPropertyValueString = _specLink.PidProjectPartMng.GetObjectPropertyAsString(PidObj, propertyPair.PIDProperty);
                            var p3dPropertyValueString = _specLink.PipingProjectPartMng.GetObjectPropertyAsString(P3DObj, propertyPair.P3DProperty);
                            // Called for its effect on the PID value: for the Size property, a PID
                            // value that differs from the 3D value may be replaced by a port-size
                            // arrangement equal to it, or left as read if no arrangement matches.
                            ArePropertyValuesEqual(_specLink, propertyPair.PIDProperty, ref pidPropertyValueString, p3dPropertyValueString);
                            // Null and empty values are treated alike, and the comparison is
                            // ordinal and case-sensitive, so "DN50" and "dn50" differ.
                            if (string.Equals(pidPropertyValueString ?? string.Empty, p3dPropertyValueString ?? string.Empty))
                            {
                                continue;
                            }

                            // A Tag-to-Tag pair, matched without regard to case, overrides the
                            // configured update type: such a pair is reported as TagsDiffer with a
                            // PID-to-3D copy.
                            var replacePid = propertyPair.PIDProperty.Equals("Tag", StringComparison.InvariantCultureIgnoreCase) && propertyPair.P3DProperty.Equals("Tag", StringComparison.InvariantCultureIgnoreCase);
                            InconsistencyReason reason;
                            InconsistencyUpdateType updateType = propertyPair.InconsistencyUpdateType;
                            if (replacePid)
                            {
                                reason = InconsistencyReason.TagsDiffer;
                                updateType = InconsistencyUpdateType.PIDToP3DCopy;
                            }
                            else
                            {
                                reason = InconsistencyReason.PropertiesDiffer;
                            }
                            var propertyData = new InconsistencyData.PairPropertiesData(propertyPair.PIDProperty,
                                                    pidPropertyValueString,
                                                    propertyPair.P3DProperty,
                                                    p3dPropertyValueString, reason, updateType);

                            // The record header is built lazily on the first mismatch, so a pair
                            // of objects with no differences yields null rather than an empty
                            // record.
                            if (result == null)
                            {
                                var pidObjClassname = _specLink.PidProjectPartMng.GetObjectClassname(_pidObj);
                                var p3dObjClassname = _specLink.PipingProjectPartMng.GetObjectClassname(_p3dObj);
                                var pidTag = _specLink.PidProjectPartMng.GetObjectPropertyAsString(_pidObj, "Tag");
                                var p3dTag = _specLink.PipingProjectPartMng.GetObjectPropertyAsString(_p3dObj, "Tag");
                                var lineTag = _specLink.PidProjectPartMng.GetObjectLineTag(_pidObj);
                                // The header reason stays null here; the per-pair reason and
                                // update type in PropertiesList describe each difference.
                                result = new InconsistencyData(PidObj, pidObjClassname, P3DObj, p3dObjClassname, pidTag, p3dTag, lineTag, null, InconsistencyUpdateType.PIDToP3DCopy);
                            }
                            result.PropertiesList.Add(propertyData);
                        }
                        catch (Exception ex)
                        {
                            // Logging and continuing keeps one unreadable pair from hiding the
                            // differences found in the others.
                            Log.Error("[Check] - caught ex", ex);
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                // The exception is dropped without logging; differences collected before it are
                // still returned.
                return result;
            }
        }

        /// <summary>
        /// Returns whether the PID and 3D values match after the Size adjustment, treating null as
        /// empty, and hands the adjusted string back through the referenced PID value. The property
        /// name check is ordinal and case-sensitive, so only the exact name "Size" triggers the
        /// port-size calculation.
        /// </summary>
        private bool ArePropertyValuesEqual(SpecDrivenClassLink specLink, string pidProperty, ref string pidValue, string p3dValue)
        {
            bool result = true;            
            string pidValueString = pidValue ?? string.Empty;
            string p3dValueString = p3dValue ?? string.Empty;
            if(!string.Equals(pidValueString, p3dValueString) && pidProperty.Equals("Size"))
            {
                // Created fresh on each call, so port sizes are read from the PID object again for
                // every comparison.
                Dictionary<int, string>? sizePortValues = null;
                bool isOriginal = true;
                pidValue = CalculatePIdSizeString(specLink, pidValueString, p3dValueString, ref sizePortValues, ref isOriginal);                                    
                pidValueString = pidValue ?? string.Empty;
            }
            if (!string.Equals(pidValueString, p3dValueString))
            {
                result = false;                
            }
            return result;
        }

        /// <summary>
        /// Returns either the arrangement that equals p3dValue or the original pidValue. The 3D
        /// value must contain "x" in any case before anything is tried. Pass 0 also loads
        /// portValues; the port count then allows further passes: one for two or three ports, seven
        /// for four, none otherwise. Example: ports S1 "100" and S2 "50" against 3D "50x100" give
        /// "100x50" on pass 0 and "50x100" on pass 1, which is returned.
        /// </summary>
        private string CalculatePIdSizeString(SpecDrivenClassLink specLink, string pidValue, string p3dValue, ref Dictionary<int, string>? portValues, ref bool isOriginal)
        {
            // Keeps the unchanged PID value to fall back on when no arrangement matches.
            string result = (string)pidValue.Clone();
            isOriginal = true;
            if (!string.Equals(pidValue, p3dValue) && p3dValue.Contains(SizeDelimiter, StringComparison.OrdinalIgnoreCase))
            {
                // Resetting portValues forces the overload below to read the port sizes from the
                // PID object on pass 0.
                portValues = null;
                bool maxReached = false;
                pidValue = CalculatePIdSizeString(specLink, ref portValues, ref maxReached, ref isOriginal, pidValue, 0);
                if (!string.Equals(pidValue, p3dValue))
                {
                    var maxArrangements = portValues != null && portValues.Count > 1 && portValues.Count < 4 ? 1 :
                                                                 portValues != null && portValues.Count > 1 && portValues.Count < 5 ? 7 : 0;
                    for (int i = 1; i <= maxArrangements; i++)
                    {
                        // Each later pass starts from the original value, which the overload
                        // returns unchanged only when no port sizes were found.
                        pidValue = CalculatePIdSizeString(specLink, ref portValues, ref maxReached, ref isOriginal, result, i);                        
                        // maxReached means the current port layout has no further distinct orders,
                        // so the loop stops even if passes remain.
                        if (maxReached || string.Equals(pidValue, p3dValue))
                        {
                            break;
                        }
                    }
                }
            }
            //Originální hodnota Size, není všem objektům správně převedena z PID na P3D. Tohle opraví tvrdou vazbu
            if (!string.Equals(pidValue, p3dValue))
            {
                // No arrangement matched, so the caller gets the value as read and the mismatch is
                // reported normally.
                pidValue = result;
            }
            return pidValue;
        }

        /// <summary>
        /// Builds the size string for arrangement number changePort from the sizes of ports S1, S2
        /// and onward. When no port sizes are available it returns pidValue unchanged; otherwise
        /// the result starts as the S1 size and the port count selects the layout. maxReached is
        /// set when changePort is the last distinct order for that layout, and isOriginal only
        /// where two equal ports or an unhandled port count leave the S1 size alone.
        /// </summary>
        private string CalculatePIdSizeString(SpecDrivenClassLink specLink, ref Dictionary<int, string>? portValues, ref bool maxReached, ref bool isOriginal, string pidValue, int changePort)
        {
            string result = pidValue;
            var specLinkConfig = specLink.LinkConfig;
            maxReached = false;
            isOriginal = false;
            #region Get assign catalog ports sizes
            // Port sizes are read only while portValues is still null, so later passes reuse the
            // values loaded on pass 0; ports are looked up by the names S1 to Sn, where n is the
            // PortsInfo count.
            if (portValues == null && specLinkConfig.AssignCatalogSettings.PortsInfo != null)
            {
                portValues = new Dictionary<int, string>();
                foreach (int index in System.Linq.Enumerable.Range(1, specLinkConfig.AssignCatalogSettings.PortsInfo.Count))
                {
                    string portName = $"S{index}";
                    var portInfo = specLinkConfig.AssignCatalogSettings.PortsInfo.FirstOrDefault(o => o.PortName.ToString().Equals(portName, StringComparison.OrdinalIgnoreCase));
                    // A port without settings or without a SizeProperty is skipped and the scan
                    // goes on, while the first empty size value ends the scan so later ports are
                    // not read.
                    if (portInfo != null)
                    {
                        var propertyToSelect = portInfo.SizeProperty;
                        if (!string.IsNullOrEmpty(propertyToSelect))
                        {
                            var sizeValue = specLink.PidProjectPartMng.GetObjectPropertyAsString(PidObj, propertyToSelect);
                            if (string.IsNullOrEmpty(sizeValue))
                            {
                                break;
                            }
                            else
                            {
                                portValues[index] = sizeValue;
                            }
                        }
                    }
                }
            }
            #endregion

            // The cases below read keys 1 up to the count directly, so they expect the sizes to
            // have been stored without gaps starting at S1.
            if (portValues != null && portValues.Count > 0)
            {
                result = portValues[1];
                var arrangementType = portValues.Count;
                switch (arrangementType)
                {
                    // Two ports: pass 0 gives S1xS2 and any later pass S2xS1; equal sizes give
                    // just S1, with no other order to try.
                    case 2:
                        //1 2
                        if (!portValues[1].Equals(portValues[2]))
                        {
                            if (changePort == 0)
                            {
                                result = portValues[1] + SizeDelimiter + portValues[2];
                            }
                            else
                            {
                                result = portValues[2] + SizeDelimiter + portValues[1];
                            }
                        }
                        else
                        {
                            maxReached = true;
                            isOriginal = true;
                        }
                        break;
                    // Three ports: the first two are ordered as for two ports, then S3 is appended
                    // unless all three are equal. Example: S1 "4", S2 "4", S3 "2" sets maxReached
                    // with "4", then yields "4x2".
                    case 3:
                        //1 2 3
                        //        3
                        //Duo - FirstPort (1), and two (other) ports are same
                        //LT - FirstPort(1), and one(other) port are same
                        if (!portValues[1].Equals(portValues[2]))
                        {
                            if (changePort == 0)
                            {
                                result = portValues[1] + SizeDelimiter + portValues[2];
                            }
                            else
                            {
                                result = portValues[2] + SizeDelimiter + portValues[1];
                            }
                        }
                        else
                        {
                            maxReached = true;
                        }
                        if (!portValues[2].Equals(portValues[3]) || !portValues[1].Equals(portValues[3]))
                        {
                            result = result + SizeDelimiter + portValues[3];
                        }
                        break;
                    // Four ports: all equal gives just S1; S1=S2 with S3=S4 gives S1xS3 and then
                    // S3xS1; otherwise the two orders within each pair and the order of the pairs
                    // give up to eight strings.
                    case 4:
                        //1 2
                        //3 4
                        if (portValues[1].Equals(portValues[2]) && portValues[2].Equals(portValues[3]) && portValues[3].Equals(portValues[4]))
                        {
                            maxReached = true;
                        }
                        else if (portValues[1].Equals(portValues[2]) && !portValues[2].Equals(portValues[3]) && portValues[3].Equals(portValues[4]))
                        {
                            if (changePort == 0)
                            {
                                result = portValues[1] + SizeDelimiter + portValues[3];
                            }
                            else
                            {
                                result = portValues[3] + SizeDelimiter + portValues[1];
                                maxReached = true;
                            }
                        }
                        else
                        {
                            // The four halves are S1xS2, S2xS1, S3xS4 and S4xS3; each arrangement
                            // joins two of them with another "x".
                            var arrangement0 = portValues[1] + SizeDelimiter + portValues[2];
                            var arrangement1 = portValues[2] + SizeDelimiter + portValues[1];
                            var arrangement2 = portValues[3] + SizeDelimiter + portValues[4];
                            var arrangement3 = portValues[4] + SizeDelimiter + portValues[3];
                            // When one pair is equal its two orders are the same string, so only
                            // four combinations remain and pass 3 is the last.
                            if (portValues[1].Equals(portValues[2]))
                            {
                                if (changePort == 0)//1-2 | 3-4
                                {
                                    result = arrangement0 + SizeDelimiter + arrangement2;
                                }
                                else if (changePort == 1)//1-2 | 4-3
                                {
                                    result = arrangement0 + SizeDelimiter + arrangement3;
                                }
                                else if (changePort == 2)//3-4 | 1-2
                                {
                                    result = arrangement2 + SizeDelimiter + arrangement0;
                                }
                                else if (changePort == 3)//4-3 | 1-2
                                {
                                    result = arrangement3 + SizeDelimiter + arrangement0;
                                    maxReached = true;
                                }
                            }
                            else if (portValues[3].Equals(portValues[4]))
                            {
                                if (changePort == 0)//1-2 | 3-4
                                {
                                    result = arrangement0 + SizeDelimiter + arrangement2;
                                }
                                else if (changePort == 1)//2-1 | 3-4
                                {
                                    result = arrangement1 + SizeDelimiter + arrangement2;
                                }
                                else if (changePort == 2)//3-4 | 1-2
                                {
                                    result = arrangement2 + SizeDelimiter + arrangement0;
                                }
                                else if (changePort == 3)//3-4 | 2-1
                                {
                                    result = arrangement2 + SizeDelimiter + arrangement1;
                                    maxReached = true;
                                }
                            }
                            else
                            {
                                // Both pairs differ, so all eight combinations are tried and pass
                                // 7 is the last, matching the seven extra passes the caller allows
                                // for four ports.
                                if (changePort == 0)//1-2 | 3-4
                                {
                                    result = arrangement0 + SizeDelimiter + arrangement2;
                                }
                                else if (changePort == 1)//2-1 | 3-4
                                {
                                    result = arrangement1 + SizeDelimiter + arrangement2;
                                }
                                else if (changePort == 2)//1-2 | 4-3
                                {
                                    result = arrangement0 + SizeDelimiter + arrangement3;
                                }
                                else if (changePort == 3)//2-1 | 4-3
                                {
                                    result = arrangement1 + SizeDelimiter + arrangement3;
                                }
                                else if (changePort == 4)//3-4 | 1-2
                                {
                                    result = arrangement2 + SizeDelimiter + arrangement0;
                                }
                                else if (changePort == 5)//4-3 | 1-2
                                {
                                    result = arrangement3 + SizeDelimiter + arrangement0;
                                }
                                else if (changePort == 6)//3-4 | 2-1
                                {
                                    result = arrangement2 + SizeDelimiter + arrangement1;
                                }
                                else if (changePort == 7)//4-3 | 2-1
                                {
                                    result = arrangement3 + SizeDelimiter + arrangement1;
                                    maxReached = true;
                                }
                            }
                        }
                        break;
                    // One port, or more than four, has no arrangements to try: the result is just
                    // the S1 size.
                    default:
                        maxReached = true;
                        isOriginal = true;
                        break;
                }
            }
            return result;
        }
        #endregion
    }
}
