/*
 * Describes one mismatch between a pid object and a p3d object. It holds their ids, classes and
 * tags, a line tag, an optional reason and an update type, all fixed at construction. Per-property
 * differences are added afterwards through PropertiesList. Each one is a PairPropertiesData
 * holding both property names, both values, and its own reason and update type. Description turns
 * a reason into localized text for display.
 */
using System.Collections.Generic;
using FenroNor.BelvoViaCommon;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDriven
{
    public class InconsistencyData
    {
        private readonly PlantObjectId _pidObj;
        private readonly PlantObjectId _p3dObj;
        private readonly string        _pidObjClass;
        private readonly string        _p3dObjClass;
        private readonly string        _pidTag;
        private readonly string        _p3dTag;
        /// <summary>
        /// May be null. Description takes a non-nullable reason, so callers unwrap this value
        /// before calling it.
        /// </summary>
        private readonly InconsistencyReason? _reason;
        private readonly string        _lineTag;
        /// <summary>
        /// The field is readonly but the list is not. It starts empty and callers fill it through
        /// PropertiesList.
        /// </summary>
        private readonly List<PairPropertiesData> _propertiesList = new List<PairPropertiesData>();
        private readonly InconsistencyUpdateType _updateType = InconsistencyUpdateType.Undefined;

        /// <summary>
        /// Stores every argument as given, with no null or consistency checks.
        /// </summary>
        public InconsistencyData( PlantObjectId    pidObj,  string pidObjClass,
                                  PlantObjectId    p3dObj,  string p3dObjClass,
                                  string pidTag, string p3dTag,  string lineTag, InconsistencyReason? reason, InconsistencyUpdateType updateType )
        {
            _pidObj = pidObj;
            _lineTag = lineTag;
            _pidObjClass = pidObjClass;
            _p3dObj = p3dObj;
            _p3dObjClass = p3dObjClass;
            _pidTag = pidTag;
            _p3dTag = p3dTag;
            _reason = reason;
            _updateType = updateType;
        }

        public PlantObjectId P3dObj
        {
            get { return _p3dObj; }
        }

        public PlantObjectId PidObj
        {
            get { return _pidObj; }
        }

        public string LineTag
        {
            get { return _lineTag; }
        }

        public string P3dTag
        {
            get { return _p3dTag; }
        }

        public string PidTag
        {
            get { return _pidTag; }
        }

        public string P3dObjClass
        {
            get { return _p3dObjClass; }
        }

        public string PidObjClass
        {
            get { return _pidObjClass; }
        }

        /// <summary>
        /// Returns the live list, not a copy, so additions and removals made through it change this
        /// object.
        /// </summary>
        public List<PairPropertiesData> PropertiesList
        {
            get { return _propertiesList; }
        }

        public InconsistencyReason? Reason
        {
            get { return _reason; }
        }


        public InconsistencyUpdateType UpdateType
        {
            get { return _updateType; }
        }
    


        /// <summary>
        /// Stores the property name and value from each side separately, along with the reason and
        /// update type for this one pair.
        /// </summary>
        public class PairPropertiesData
        {
            private readonly string _pidProperty;
            private readonly string _pidPropertyValue;
            private readonly string _p3dProperty;
            private readonly string _p3dPropertyValue;
            private readonly InconsistencyReason? _reason;

            private readonly InconsistencyUpdateType _updateType;

            public PairPropertiesData( string pidProperty, string pidPropertyValue, 
                                       string p3dProperty, string p3dPropertyValue, 
                                       InconsistencyReason? reason, InconsistencyUpdateType updateType )
            {
                _pidProperty = pidProperty;
                _pidPropertyValue = pidPropertyValue;
                _p3dProperty = p3dProperty;
                _p3dPropertyValue = p3dPropertyValue;
                _reason = reason;
                _updateType = updateType;
            }

            public InconsistencyUpdateType UpdateType
            {
                get { return _updateType; }
            }

            public string PidProperty
            {
                get { return _pidProperty; }
            }

            public string PidPropertyValue
            {
                get { return _pidPropertyValue; }
            }

            public string P3dProperty
            {
                get { return _p3dProperty; }
            }

            public string P3dPropertyValue
            {
                get { return _p3dPropertyValue; }
            }

            /// <summary>
            /// Named InconsistencyReason, not Reason as on the outer class. It returns the nullable
            /// reason passed to the constructor.
            /// </summary>
            public InconsistencyReason? InconsistencyReason
            {
                get { return _reason; }
            }
        }
    }


    /// <summary>
    ///   Extension methods which allow convenient access to the description of inconsitency reasons.
    /// </summary>
    public static class InconsistencyReasonEnumExtensions
    {
        /// <summary>
        ///   Gets the translated description of an inconsistency reason.
        /// </summary>
        public static string Description( this InconsistencyReason reason )
        {
            // Reads the matching resource string at call time for each of the four handled
            // reasons.
            switch( reason )
            {
                case InconsistencyReason.PropertiesDiffer:
                    return PlantToolsResources.InconsistencyReason_PropertiesDiffer;

                case InconsistencyReason.TagsDiffer:
                    return PlantToolsResources.InconsistencyReason_TagsDiffer;

                case InconsistencyReason.PidObjectDeleted:
                    return PlantToolsResources.InconsistencyReason_PidObjectDeleted;
                
                case InconsistencyReason.MultipleLinked3DObject:
                    return PlantToolsResources.InconsistencyReason_P3DObjectMultipleLinked;

                // Any other value falls back to the enum's own ToString. A named member gives its
                // name, and a numeric value with no named member gives its digits, for example 99
                // gives "99".
                default:
                    return reason.ToString();
            }
        }
    }

} // end of namespace
