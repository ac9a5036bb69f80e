using System;
using System.Runtime.InteropServices;

namespace FenroNor.Swp
{
	/// <summary>
	/// Marked serializable and COM-visible with a fixed GUID so COM clients see a stable type
	/// identity.
	/// </summary>
	[Serializable]
	[GuidAttribute("EB84389B-7527-4B73-9A52-A54B04E79280")]
	[ComVisibleAttribute(true)]
    public class SwpExceptionX : ApplicationException
	{

        #region constructors


        public SwpExceptionX()
		{
		}

        public SwpExceptionX(string message)
			: base(message)
		{
		}

        public SwpExceptionX(string message, Exception inner)
			: base(message, inner)
		{
		}

        #endregion constructors

    } // OF CLASS SwpExceptionX

} // OF NAMESPACE FenroNor.Swp
