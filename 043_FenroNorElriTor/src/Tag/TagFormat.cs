/*
 * Pairs a tag format name with the TagPart list parsed from its format string at construction, so
 * a malformed string makes the constructor throw the parser's exception. ToString renders the name
 * followed by each part.
 */
using System.Collections.Generic;
namespace FenroNor.ElriTor.Tag
{
    public class TagFormat
    {
        readonly List<TagPart> _parts;
        readonly string _name;

        public TagFormat(string tagFormatName, string tagFormatString)
        {
            _name = tagFormatName;
            TagFormatParser.ParseTagFormat(tagFormatString, out _parts);
        }

        public List<TagPart> Parts { get { return _parts; } }

        public string Name { get { return _name; } }

        public override string ToString()
        {
            string ret = base.ToString() + " <" + Name + ">";
            if (Parts.Count > 0)
            {
                ret += ":";
                foreach (TagPart part in Parts)
                {
                    ret += " <" + part.ToString() + ">";
                }
            }
            return ret;
        }
    }
}
