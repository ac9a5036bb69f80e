// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A document server refused an operation.</summary>
    public class DocumentServiceException : System.Exception
    {
        public DocumentServiceException(ErrorCode error, string message)
            : base(message)
        {
            Error = error;
        }

        public ErrorCode Error { get; }

        private readonly System.Collections.Generic.List<System.Tuple<string, string>> _parameters = new System.Collections.Generic.List<System.Tuple<string, string>>();

        /// <summary>The named values the server sent with the error.</summary>
        public System.Collections.Generic.List<System.Tuple<string, string>> GetParameters() => _parameters;
}
}
