using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.ElriTor
{
    public static class PlantObjectNameGenerator
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log();} }

        /// <summary>
        /// Generates the name for an object.
        /// </summary>
        /// <param name="objId">object Id</param>
        /// <param name="db">database reference</param>
        /// <param name="valueProvider">property access for the object's properties.</param>
        public static string GenerateName(PlantObjectId objId, IDatabase_ db, IObjectDataAccessor valueProvider)
        {
            // A null id gives a null name without touching the database or the accessor.
            string name = null;
            if (objId.IsNull)
                return name;
            
            name = GenerateName(objId, db, valueProvider, false);

            return name;
        }

        /// <summary>
        /// Generates the name for an object.
        /// </summary>
        /// <param name="objId">object Id</param>
        /// <param name="db">database reference</param>
        /// <param name="objectTag">object's tag</param>
        public static string GenerateName(PlantObjectId objId, IDatabase_ db, string objectTag)
        {
            string name = null;
            if (objId.IsNull)
                return name;
            
            name = GenerateName(objId, db, objectTag, false);

            return name;
        }

        /// <summary>
        /// Generates the name for an object.
        /// </summary>
        /// <param name="objId">object Id</param>
        /// <param name="db">database reference</param>
        /// <param name="valueProvider">property access for the object's properties.</param>
        /// <param name="includeClassName">if to include the class name, otherwise only to tag. If there is no tag, always will
        /// add the class name.</param>
        public static string GenerateName(PlantObjectId objId, IDatabase_ db, IObjectDataAccessor valueProvider, 
            bool includeClassName)
        {
            string name = null;
            if (objId.IsNull)
                return name;

            string objTag = null;
            // The tag is read from the "Tag" property; a missing tag leads to a name built from
            // the class name.
            var tag = valueProvider.GetObjectProperty(objId, "Tag");
            if (tag != null)
                objTag = tag.ToString();

            name = GenerateName(objId, db, objTag, includeClassName);

            return name;
        }

        /// <summary>
        /// Generates the name for an object.
        /// </summary>
        /// <param name="objId">object Id</param>
        /// <param name="db">database reference</param>
        /// <param name="objectTag">object's tag</param>
        /// <param name="includeClassName">if to include the class name, otherwise only to tag. If there is no tag, always will
        ///     add the class name.</param>
        public static string GenerateName(PlantObjectId objId, IDatabase_ db, string objectTag, 
            bool includeClassName)
        {
            string name = null;
            if (objId.IsNull)
                return name;
            
            string className = null;
            // The non-short-circuit | makes no difference here because both sides are plain values
            // without side effects.
            if (string.IsNullOrEmpty(objectTag) | includeClassName)
            {
                //retrieving the class name of the object if there is no tag or if we are supposed to add the class name.
                var cname = db.GetObjectClassName(objId);
                // The class name is only looked up when it will be used, so tagged objects skip
                // the database call.
                className = db.GetLocalizedClassDisplayName(cname);
            }

            if (!string.IsNullOrEmpty(className))
            {
                if (!string.IsNullOrEmpty(objectTag))
                {
                    if (includeClassName)
                        name = string.Format("{0} {1} [{2}]", className, objectTag, objId.RowId);
                    else
                        name = string.Format("{0} [{1}]", objectTag, objId.RowId);
                }
                else
                {
                    // Untagged objects always get the class name, for example "Pump [42]".
                    name = string.Format("{0} [{1}]", className, objId.RowId);
                }
            }
            else
            {
                //no class name available
                if (!string.IsNullOrEmpty(objectTag))
                    name = string.Format("{0} [{1}]", objectTag, objId.RowId);
                else
                {
                    // The last fallback is the row id alone, for example "[42]".
                    name = string.Format("[{0}]", objId.RowId);
                }
            }

            return name;
        }
    }
}
