using System.Collections.Generic;

namespace FenroNor.ElriTor.Tag
{
    /// <summary>
    /// Provides tag uniqueness validation: checks whether a proposed tag value
    /// is unique within the scope of its <see cref="TagDefinition"/>.
    /// <para>
    /// Implementations should maintain a cached index of existing tag values
    /// organized by definition scope. The cache is lazily built and can be
    /// invalidated when tag definitions or objects change.
    /// </para>
    /// </summary>
    public interface ITagUniquenessService
    {
        /// <summary>
        /// Check whether a tag value is unique for the given object.
        /// </summary>
        /// <param name="objId">The PlantObjectId being tagged.</param>
        /// <param name="tagValue">The proposed tag value.</param>
        /// <param name="propertyName">The target property name for the tag.</param>
        /// <returns>True if the tag value is unique within its valid scope.</returns>
        bool IsTagUnique(PlantObjectId objId, string tagValue, string propertyName);

        /// <summary>
        /// Returns true if any tag values violate uniqueness within their scopes.
        /// </summary>
        bool HasTagConflicts();

        /// <summary>
        /// Returns the list of tag values that violate uniqueness within their scopes.
        /// Useful for showing conflicts to the user (e.g. as validation messages).
        /// </summary>
        List<TagConflictInfo> GetTagConflicts();

        /// <summary>
        /// Invalidate the cached index. Call when tag definitions or objects are added,
        /// removed, or modified such that the index no longer reflects the current state.
        /// </summary>
        void Invalidate();

        /// <summary>
        /// Notify the service that specific objects were changed or removed, so that only
        /// the cached entries for those objects are invalidated rather than the entire cache.
        /// </summary>
        /// <param name="changedIds">The PlantObjectIds whose tags were changed or removed.</param>
        void NotifyObjectsChanged(IReadOnlyCollection<PlantObjectId> changedIds);
    }
}
