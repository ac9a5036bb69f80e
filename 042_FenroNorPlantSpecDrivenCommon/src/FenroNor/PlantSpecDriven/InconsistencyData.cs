/*
 * Holds one inconsistency found between a pid object and a p3d object: both object ids, their
 * classes and tags, a line tag, an optional reason and the update direction. The nested
 * PairPropertiesData describes one differing property pair with both values, its own optional
 * reason and its own update type. All fields are readonly and set by the constructors.
 * PropertiesList is the one part callers change: they add pairs to the list through its getter.
 * Description turns a reason into localized text and falls back to the enum name for reasons it
 * does not map.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using System.Collections.Generic;

namespace FenroNor.PlantSpecDriven
{
    public class InconsistencyData
    {
        /// <summary>
        /// Each instance describes one property pair; an InconsistencyData can hold any number of
        /// them in PropertiesList.
        /// </summary>
        public class PairPropertiesData
        {
            private readonly string _pidProperty;
            private readonly string _pidPropertyValue;
            private readonly string _p3dProperty;
            private readonly string _p3dPropertyValue;
            /// <summary>
            /// A nullable reason; callers must pass .Value to the Description extension, which
            /// accepts only a non-null reason.
            /// </summary>
            private readonly InconsistencyReason? _reason;
            private readonly InconsistencyUpdateType _updateType;

            public InconsistencyUpdateType UpdateType
            {
                get { return _updateType; }
            }

            /// <summary>
            /// All parameters except the last two are strings, so swapping two of them still
            /// compiles; keep the order: pid name, pid value, p3d name, p3d value.
            /// </summary>
            public PairPropertiesData(string pidProperty, string pidPropertyValue, string p3dProperty, string p3dPropertyValue, InconsistencyReason? reason, InconsistencyUpdateType updateType)
            {
                _pidProperty = pidProperty;
                _pidPropertyValue = pidPropertyValue;
                _p3dProperty = p3dProperty;
                _p3dPropertyValue = p3dPropertyValue;
                _reason = reason;
                _updateType = updateType;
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

            public InconsistencyReason? InconsistencyReason
            {
                get { return _reason; }
            }
        }

        private readonly PlantObjectId _pidObj;
        private readonly PlantObjectId _p3dObj;
        private readonly string _pidObjClass;
        private readonly string _p3dObjClass;
        private readonly string _pidTag;
        private readonly string _p3dTag;
        private readonly InconsistencyReason? _reason;
        private readonly string _lineTag;
        /// <summary>
        /// The only constructor always overwrites this initializer, so PIDToP3DCopy never survives
        /// as the value.
        /// </summary>
        private readonly InconsistencyUpdateType _updateType = InconsistencyUpdateType.PIDToP3DCopy;

        /// <summary>
        /// The list is created here, not passed in. The getter returns this same instance, so pairs
        /// added by callers become part of the record.
        /// </summary>
        private readonly List<PairPropertiesData> _propertiesList = new List<PairPropertiesData>();

        /// <summary>
        /// The parameter order alternates per object (pid id, pid class, p3d id, p3d class), then
        /// gives the tags and the line tag. This differs from the field order, and several adjacent
        /// strings would compile even if swapped.
        /// </summary>
        public InconsistencyData(PlantObjectId pidObj, string pidObjClass, PlantObjectId p3dObj, string p3dObjClass,
            string pidTag, string p3dTag, string lineTag, InconsistencyReason? reason, InconsistencyUpdateType updateType)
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
    }

    public static class InconsistencyReasonEnumExtensions
    {
        /// <summary>
        /// Each listed reason maps to its resource text. Any other value returns its enum name
        /// unchanged, for example a member named Foo displays as "Foo", untranslated.
        /// </summary>
        public static string Description(this InconsistencyReason reason)
        {
            switch (reason)
            {
                case InconsistencyReason.PropertiesDiffer:
                    return PlantToolResources.Resources.PlantToolsResources.InconsistencyReason_PropertiesDiffer;
                case InconsistencyReason.TagsDiffer:
                    return PlantToolResources.Resources.PlantToolsResources.InconsistencyReason_TagsDiffer;
                case InconsistencyReason.PidObjectDeleted:
                    return PlantToolResources.Resources.PlantToolsResources.InconsistencyReason_PidObjectDeleted;
                case InconsistencyReason.MultipleLinked3DObject:
                    return PlantToolResources.Resources.PlantToolsResources.InconsistencyReason_P3DObjectMultipleLinked;
                default:
                    return reason.ToString();
            }
        }
    }
}
