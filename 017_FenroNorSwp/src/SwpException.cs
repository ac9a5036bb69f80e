using System;
using System.Net.Http;

namespace FenroNor.Swp
{
	/// <summary>
	/// A licensing, activation or update failure with its <see cref="StatusCode"/>. Keeps the text it was
	/// given (often a serial number) as <see cref="OriginalMessage"/>, and, when the server answered, the
	/// response and its body, read at once because the caller disposes the response afterwards.
	/// </summary>
	[Serializable]
	public class SwpException : ApplicationException
	{
		public SwpException(StatusCode code, string message)
			: this(code, message, (Exception)null)
		{
		}

		public SwpException(StatusCode code, string message, Exception inner)
			: base(message ?? code.ToString(), inner)
		{
			SwpExceptionCode = code;
			OriginalMessage = message;
		}

		public SwpException(StatusCode code, HttpResponseMessage httpResponse)
			: this(code, httpResponse, (string)null)
		{
		}

		public SwpException(StatusCode code, HttpResponseMessage httpResponse, string message)
			: this(code, message ?? DescribeResponse(httpResponse))
		{
			HttpResponse = httpResponse;
			HttpResponseStreamAsString = ReadContent(httpResponse);
		}

		public SwpException(StatusCode code, HttpResponseMessage httpResponse, LicenseManager.LicenseData licenseData)
			: this(code, httpResponse)
		{
			LicenseData = licenseData;
		}

		/// <summary>
		/// The reason of the failure.
		/// </summary>
		public StatusCode SwpExceptionCode { get; }

		/// <summary>
		/// The text given when the exception was made (null when only a server response was given).
		/// </summary>
		public string OriginalMessage { get; }

		/// <summary>
		/// The server's response, when the failure came from one.
		/// </summary>
		[field: NonSerialized]
		public HttpResponseMessage HttpResponse { get; }

		/// <summary>
		/// The body of <see cref="HttpResponse"/>.
		/// </summary>
		public string HttpResponseStreamAsString { get; }

		/// <summary>
		/// The licence record the failed request was made for.
		/// </summary>
		public LicenseManager.LicenseData LicenseData { get; }

		private static string DescribeResponse(HttpResponseMessage httpResponse)
		{
			if (httpResponse == null)
			{
				return null;
			}
			return string.IsNullOrEmpty(httpResponse.ReasonPhrase)
				? ((int)httpResponse.StatusCode).ToString()
				: string.Format("{0} {1}", (int)httpResponse.StatusCode, httpResponse.ReasonPhrase);
		}

		private static string ReadContent(HttpResponseMessage httpResponse)
		{
			try
			{
				return httpResponse?.Content?.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
