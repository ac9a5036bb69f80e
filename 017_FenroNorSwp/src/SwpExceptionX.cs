using System;
using System.Runtime.InteropServices;

namespace FenroNor.Swp
{
	/// <summary>
	/// Marked serializable and COM-visible with a fixed GUID so COM clients see a stable type
	/// identity. A failure without a status code of its own (<see cref="StatusCode.UndefinedError"/>),
	/// caught by the callers as <see cref="SwpException"/>.
	/// </summary>
	[Serializable]
	[GuidAttribute("EB84389B-7527-4B73-9A52-A54B04E79280")]
	[ComVisibleAttribute(true)]
    public class SwpExceptionX : SwpException
	{

        #region constructors


        public SwpExceptionX()
			: base(StatusCode.UndefinedError, (string)null)
		{
		}

        public SwpExceptionX(string message)
			: base(StatusCode.UndefinedError, message)
		{
		}

        public SwpExceptionX(string message, Exception inner)
			: base(StatusCode.UndefinedError, message, inner)
		{
		}

        #endregion constructors

    } // OF CLASS SwpExceptionX

} // OF NAMESPACE FenroNor.Swp
