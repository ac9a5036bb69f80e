/*
 * Resolves the raw value for one tag part, choosing its source by the part's TagPartType. Object
 * properties are read through the object data accessor. Class checks, related-object lookups,
 * drawing links and project or drawing properties come from the project part. Each call returns a
 * new TagPartValue. Fields that do not apply to a case stay null.
 */
using System;

namespace FenroNor.ElriTor.Tag
{
    /// <summary>
    /// Retrieves the PropertyFieldValues using Project AcPlantPart
    /// </summary>
    public class TagPartValueProvider : ITagPartValueProvider
    {
        private readonly IProjectPart_ m_prjPart;
        private readonly IObjectDataAccessor m_objectDataAccessor;

        public TagPartValueProvider(IProjectPart_ prjPart, IObjectDataAccessor objectDataAccessor)
        {
            m_prjPart = prjPart;
            m_objectDataAccessor = objectDataAccessor;
        }

        /// <summary>
        /// Empty and FormatOnly parts never read data; they echo currentTagPartValue. Any unlisted
        /// part type throws ArgumentOutOfRangeException.
        /// </summary>
        public TagPartValue GetValue(PlantObjectId objId, TagPart part, string currentTagPartValue)
        {
            var result = new TagPartValue();
            switch (part.TagPartType)
            {
                case TagPartType.Empty:
                case TagPartType.FormatOnly:
                    result.Value = currentTagPartValue;
                    break;
                case TagPartType.TargetObject:
                    result.Value = m_objectDataAccessor.GetObjectProperty(objId, part.Property);
                    result.SourceObject = objId;
                    result.PropertyName = part.Property;
                    break;
                // The object itself is used when it already belongs to part.ClassOrCategory.
                // Otherwise its related object of that type is used.
                case TagPartType.OtherObject:
                    if (m_prjPart.Database.IsObjectOfClassType(objId, part.ClassOrCategory))
                    {
                        result.Value = m_objectDataAccessor.GetObjectProperty(objId, part.Property);
                        result.PropertyName = part.Property;
                        result.SourceObject = objId;
                    }
                    else
                    {
                        var relatedObject = m_prjPart.Database.GetRelatedObjectOfType(objId, part.ClassOrCategory);
                        // When no valid related object exists, the result is returned with Value,
                        // PropertyName and SourceObject all null.
                        if (relatedObject.IsValid)
                        {
                            result.SourceObject = relatedObject;
                            result.Value = m_objectDataAccessor.GetObjectProperty(relatedObject, part.Property);
                            result.PropertyName = part.Property;
                        }
                    }
                    break;
                // Project values do not depend on objId, so SourceObject is left unset.
                case TagPartType.Project:
                    result.Value = m_prjPart.GetProjectProperty(part.ClassOrCategory, part.Property);
                    result.PropertyName = part.Property;
                    break;
                case TagPartType.Drawing:
                    result.Value = GetDrawingProperty(objId, part.ClassOrCategory, part.Property);
                    result.PropertyName = part.Property;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return result;
        }

        /// <summary>
        /// Reads the property from the object's first linked drawing only. It returns null when the
        /// object has no drawings or the list is null.
        /// </summary>
        private string GetDrawingProperty(PlantObjectId objId, string category, string property)
        {
            var drawingGuids = m_prjPart.Database.GetObjectDrawingGuids(objId);
            if (drawingGuids != null && drawingGuids.Count > 0)
            {
                return m_prjPart.GetDrawingProperty(drawingGuids[0], category, property);
            }
            return null;
        }
    }
} // namespace
