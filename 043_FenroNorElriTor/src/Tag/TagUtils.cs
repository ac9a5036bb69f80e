namespace FenroNor.ElriTor.Tag
{
    public static class TagUtils
    {
        /// <summary>
        /// A tag is complete only when it is non-empty and holds no '?' placeholder.
        /// </summary>
        public static bool IsComplete(string tagValue)
        {
            return !string.IsNullOrEmpty(tagValue) && !tagValue.Contains("?");
        }

        /// <summary>
        /// Adds at most one '?': an empty tag becomes "?", and a tag already holding '?' is
        /// returned unchanged.
        /// </summary>
        public static string MakeTagIncomplete(string tagValue)
        {
            if (string.IsNullOrEmpty(tagValue))
            {
                return "?";
            }

            if (!IsComplete(tagValue))
            {
                return tagValue;
            }
            return tagValue + "?";
        }

        public static string AssembleNozzleTag(string nozzleTag, PlantObjectId ownerId)
        {
            // A placed owner gives "N1_42"; an owner that is not placed gives "N1_-42"; an invalid
            // owner leaves the tag bare.
            if (ownerId.IsValid)
            {
                if (ownerId.IsPlaced)
                {
                    return $"{nozzleTag}_{ownerId.RowId}";
                }
                return $"{nozzleTag}_-{ownerId.RowId}";
            }
            return nozzleTag;
        }

        /// <summary>
        /// Normalizes a tag value into the canonical reservation key.
        /// A trailing-? tag yields an identical key whether allocated from an
        /// autogen value or a modal-entered V counter; a mid-tag ? yields the
        /// empty key (inexpressible in a TagFormat, exempt from enforcement).
        /// </summary>
        /// <param name="tag">The candidate tag value.</param>
        /// <returns>
        /// The canonical key: the tag itself when it carries no '?',
        /// <see cref="string.Empty"/> when the '?' is mid-tag or embedded
        /// inside a larger token (e.g. "GCRT307?2"), otherwise the tag with
        /// exactly one trailing '?' removed when its last character is
        /// alphanumeric (a separator-delimited '?' such as "GCRT-307?" or
        /// "GCRT.307?"), else <see cref="string.Empty"/>. A null or
        /// zero-length tag normalizes to itself (null/empty pass through
        /// unchanged). Idempotent: CanonicalKey(CanonicalKey(x)) equals
        /// CanonicalKey(x).
        /// </returns>
        public static string CanonicalKey(string tag)
        {
            if (string.IsNullOrEmpty(tag))
            {
                return tag;
            }

            int qmarkIndex = tag.IndexOf('?');
            if (qmarkIndex < 0)
            {
                return tag;
            }

            // Checked before the leading-'?' test, so "?" alone reaches the index-0 check and
            // returns empty.
            if (qmarkIndex != tag.Length - 1)
            {
                return string.Empty;
            }

            if (qmarkIndex == 0)
            {
                return string.Empty;
            }

            // "GCRT-307?" gives "GCRT-307", but "GCRT-?" gives empty because the '?' follows a
            // separator.
            if (!char.IsLetterOrDigit(tag[qmarkIndex - 1]))
            {
                return string.Empty;
            }

            return tag.Substring(0, qmarkIndex);
        }
    }
} // namespace
