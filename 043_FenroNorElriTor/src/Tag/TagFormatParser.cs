using System;
using System.Collections.Generic;
using System.Linq;
namespace FenroNor.ElriTor.Tag
{
    public static class TagFormatParser
    {
        #region Constants

        private const string TagTokenStart = "#(";
        private const char TagTokenEnd = ')';

        #endregion

        #region Parser

        /// <summary>
        /// The string must start with "#(" and end with the ")" of its last token; text after the
        /// final token throws. Example: "#(A.B)-#(C.D)" gives tokens ("A.B", "-") and ("C.D", "").
        /// The first ')' at index 5 leaves "-#(C.D)", the next "#(" is at index 1 so "-" becomes
        /// the separator, and the second ')' is the last character, which ends the loop.
        /// </summary>
        public static void ParseTagFormat(string tagFormatString, out List<TagPart> tagParts)
        {
            // Set when the last token ends the format string
            bool shouldStop = false;
            // Extract tag tokens from format string
            List<Token> tagTokens = new List<Token>();
            do
            {
                string tagToken = null;
                // Every pass begins at a token, so an empty string or leading text throws here.
                if (!tagFormatString.StartsWith(TagTokenStart))
                    throw new Exception();
                // Find end of the token - if this is last token following text is empty
                int tokenEnd = -1;
                // The search starts after "#(" and stops at the first ')', so token content can
                // never contain ')'.
                for (int index = 2; index < tagFormatString.Length; ++index)
                {
                    if (tagFormatString[index] == TagTokenEnd)
                    {
                        tagToken = tagFormatString.Substring(2, index - 2);
                        tokenEnd = index + 1;
                        if (index == tagFormatString.Length - 1)
                        {
                            shouldStop = true;
                            break;
                        }
                        break;
                    }
                }

                if (shouldStop)
                {
                    tagTokens.Add(new Token(tagToken, string.Empty));
                    break;
                }

                // No ')' was found after "#(", so the token is unterminated.
                if (tokenEnd == -1)
                    throw new Exception();

                // Remove token from format
                tagFormatString = tagFormatString.Substring(tokenEnd);

                int nextToken = tagFormatString.IndexOf(TagTokenStart);
                // A closed token that is not at the end must be followed by another token;
                // trailing text throws.
                if (nextToken == -1)
                    throw new Exception();

                // Extract text up until next token
                if (nextToken == 0)
                {
                    // Adjacent tokens such as "#(A)#(B)" give the first one an empty separator.
                    // The continue jumps to the loop test, which is still true.
                    tagTokens.Add(new Token(tagToken, string.Empty));
                    continue;
                }

                string followingText = tagFormatString.Substring(0, nextToken);
                tagTokens.Add(new Token(tagToken, followingText));
                tagFormatString = tagFormatString.Substring(nextToken);
            }
            while (!shouldStop);

            // Tokens are converted in order, and each separator stays with the part before it.
            tagParts = new List<TagPart>();
            foreach (Token tagToken in tagTokens)
            {
                //Parse format
                TagPartType tagPartType;
                TagPartFormatting partFormatting;
                string classOrCategory, property;
                AutoGenPropertyType autoGenPropertyType;
                string autoGenProperty;
                ParseTagToken(tagToken.TagToken, out tagPartType, out partFormatting,
                    out classOrCategory, out property,
                    out autoGenPropertyType, out autoGenProperty);

                // Add to Tag format
                TagPart tagPart = new TagPart(tagPartType, partFormatting, classOrCategory, property,
                    autoGenPropertyType, autoGenProperty, tagToken.FollowingSeparator);
                tagParts.Add(tagPart);
            }
        }

        #endregion

        #region Helper classes
        private class Token
        {
            public Token(string tagToken, string followingSeparator)
            {
                this.TagToken = tagToken;
                this.FollowingSeparator = followingSeparator;
            }

            public string TagToken { get; private set; }
            public string FollowingSeparator { get; private set; }

            public override string ToString()
            {
                return this.TagToken + " _ " + this.FollowingSeparator;
            }
        }
        #endregion
        #region Helper methods

        private static void ParseTagToken(string tagToken, out TagPartType tagPartType, out TagPartFormatting partFormatting,
            out string classOrCategory, out string property,
            out AutoGenPropertyType autoGenPropertyType, out string autoGenProperty)
        {
            tagPartType = TagPartType.Empty;
            partFormatting = null;
            classOrCategory = string.Empty;
            property = string.Empty;
            autoGenPropertyType = AutoGenPropertyType.None;
            autoGenProperty = string.Empty;

            string main = null, formatting = null, secondary = null;
            if (tagToken.StartsWith("+"))
                tagToken = tagToken.Substring(1);
            if (string.IsNullOrEmpty(tagToken))
            {
                tagPartType = TagPartType.Empty;
                return;
            }

            if (tagToken.StartsWith("%"))
            {
                tagPartType = TagPartType.FormatOnly;
                partFormatting = new TagPartFormatting(tagToken.Substring(1));
                return;
            }

            if (tagToken.Contains("^"))
            {
                // Only the first two pieces are used, so a second '^' and everything after it are
                // dropped.
                var results = tagToken.Split('^');
                main = results[0];
                if (results.Length > 1)
                    tagToken = results[1];
                else
                    tagToken = string.Empty;
            }
            else if (tagToken.StartsWith("@"))
            {
                tagPartType = TagPartType.FormatOnly;
            }
            else
            {
                main = tagToken;
                tagToken = string.Empty;
            }

            // Check if we have secondary (can only be property without secondary)
            if (tagToken.Contains("$"))
            {
                // Likewise, only the text between the first and second '$' becomes the secondary.
                var results = tagToken.Split('$');
                formatting = results[0];
                secondary = results[1];
            }
            else
            {
                formatting = tagToken;
            }
            if (!string.IsNullOrEmpty(formatting))
            {
                if (formatting.StartsWith("@"))
                    formatting = formatting.Substring(1);
                partFormatting = new TagPartFormatting(formatting);
            }
            // Main stays null for "@" tokens, so their type stays FormatOnly. An empty main before
            // "^" leaves the type Empty, with formatting still set.
            if (!string.IsNullOrEmpty(main))
                ParseMain(main, out tagPartType, out classOrCategory, out property);
            if (!string.IsNullOrEmpty(secondary))
                ParseSecondary(secondary, out autoGenPropertyType, out autoGenProperty);
        }
        /// <summary>
        /// The first dot-separated element picks the kind: "TargetObject.prop",
        /// "Drawing.category.prop", "Project.category.prop", or "class.prop" for any other object.
        /// Too few elements throw IndexOutOfRangeException, and extra elements are ignored.
        /// </summary>
        private static void ParseMain(string main, out TagPartType tagPartType, out string classOrCategory, out string property)
        {
            classOrCategory = string.Empty;

            string[] elements = main.Split('.');
            if (elements[0] == "TargetObject")
            {
                tagPartType = TagPartType.TargetObject;
                property = elements[1];
                return;
            }
            if (elements[0] == "Drawing")
            {
                tagPartType = TagPartType.Drawing;
                classOrCategory = elements[1];
                // Only Drawing properties pass through
                // PropertyUtils.SolvePropertyNameInconsistency.
                property = PropertyUtils.SolvePropertyNameInconsistency(elements[2]);
                return;
            }
            if (elements[0] == "Project")
            {
                tagPartType = TagPartType.Project;
                classOrCategory = elements[1];
                property = elements[2];
                return;
            }
            // OtherObject
            tagPartType = TagPartType.OtherObject;
            classOrCategory = elements[0];
            property = elements[1];
        }

        /// <summary>
        /// Accepts exactly "Project.name" or "Drawing.name"; any other shape or prefix throws.
        /// </summary>
        private static void ParseSecondary(string secondary, out AutoGenPropertyType autoGenPropertyType, out string autoGenProperty)
        {
            autoGenPropertyType = AutoGenPropertyType.None;

            string[] elements = secondary.Split('.');
            if (elements.Length == 2)
            {
                if (elements[0] == "Project")
                    autoGenPropertyType = AutoGenPropertyType.Project;
                else if (elements[0] == "Drawing")
                    autoGenPropertyType = AutoGenPropertyType.Drawing;
                else
                    throw new Exception();
                autoGenProperty = elements[1];
                return;
            }
            throw new Exception();
        }
        #endregion
    }
}
