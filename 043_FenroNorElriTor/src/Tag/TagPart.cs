namespace FenroNor.ElriTor.Tag
{
    public class TagPart
    {
        /// <summary>
        /// Internal, so parts are only built inside this assembly, where TagFormatParser lives.
        /// </summary>
        internal TagPart(TagPartType tagPartType, TagPartFormatting tagFormatting,
            string classOrCategory, string property,
            AutoGenPropertyType autoGenPropertyType, string autogenProp, string separator)
        {
            TagPartType = tagPartType;
            Formatting = tagFormatting;
            ClassOrCategory = classOrCategory;
            Property = property;
            AutoGenPropertyType = autoGenPropertyType;
            AutoGenProperty = autogenProp;
            Separator = separator;
        }

        public TagPartType TagPartType { get; private set; }
        public string ClassOrCategory { get; private set; }
        public string Property { get; private set; }
        public AutoGenPropertyType AutoGenPropertyType { get; private set; }
        public string AutoGenProperty { get; private set; }
        /// <summary>
        /// Text between this part and the next one; empty for the last part.
        /// </summary>
        public string Separator { get; private set; }

        public TagPartFormatting Formatting { get; private set; }
        /// <summary>
        /// Null, or a value whose ToString is empty, renders as "?". Without formatting the value's
        /// ToString is used; otherwise TagPartFormatting.ApplyValueFormatting produces the text.
        /// </summary>
        public string GenerateFormattedValue(object value)
        {
            if (value == null) return "?";
            if (string.IsNullOrEmpty(value.ToString())) return "?";

            if (Formatting == null) return value.ToString();

            return Formatting.ApplyValueFormatting(value);
        }

        public override string ToString()
        {
            string toString = $"{base.ToString()} <{TagPartType}>, <{ClassOrCategory}>, <{Property}>, <{AutoGenPropertyType}>, <{AutoGenProperty}>";

            if (Formatting != null)
                toString += $" <<{Formatting}> <{Formatting.FormatString}>, <{Formatting.FormattingType}>>";
            else
                toString += " <>";

            return toString;
        }
    }
}
