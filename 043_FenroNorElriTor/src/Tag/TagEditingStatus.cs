/*
 * Immutable result stating whether tag editing is allowed or why it is not, optionally naming the
 * class display name and tag format involved. The one-argument constructor leaves both names null.
 */
namespace FenroNor.ElriTor.Tag
{
    public class TagEditingStatus
    {
        public enum Status
        {
            Allowed,
            NotAllowed,
            MissingPIDTagFormatsFile,
            InvalidPIDTagFormatsFile,
            IncompletePIDTagFormatsFile,
            FailedToLoadP3DTagFormats,
        };

        readonly Status m_status;
        readonly string m_classDisplayName;
        readonly string m_tagFormatName;

        public TagEditingStatus(Status status)
        {
            m_status = status;
        }

        public TagEditingStatus(Status status, string classDisplayName, string tagFormatName)
        {
            m_status = status;
            m_classDisplayName = classDisplayName;
            m_tagFormatName = tagFormatName;
        }

        public Status EditingStatus { get { return m_status; } }

        public string ClassDisplayName { get { return m_classDisplayName; } }

        public string TagFormatName { get { return m_tagFormatName; } }
    }
}
