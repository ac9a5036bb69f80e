/*
 * Tag part enums: how a part's text is formatted (numeric, text or mixed), and the kind of each
 * part.
 */
namespace FenroNor.ElriTor.Tag
{
    public enum TagPartFormattingType
    {
        NumericOnly,
        TextOnly,
        Mixed
    }

    public enum TagPartType
    {
        Empty,
        FormatOnly,
        TargetObject,
        OtherObject,
        Project,
        Drawing,
        Property,
        Input,
        AutogenProperty,
        ITEMTAG1Prop,
    }
}
