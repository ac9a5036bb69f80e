/*
 * Records the outcome of updating one link configuration. It holds a name, a status text and an
 * error flag, either given directly or taken from an exception, whose message becomes the status.
 */
using System;
namespace FenroNor.PlantLinkCommon;

public class UpdateLinkResult
{
	// Methods
	public UpdateLinkResult(string linkConfigName, string status, bool hasError)
	{
		_linkConfigName = linkConfigName;
		_status = status;
		_hasError = hasError;
	}

	public UpdateLinkResult(string linkConfigName, Exception ex)
	{
		_linkConfigName = linkConfigName;
		_ex = ex;
		_hasError = true;
		_status = ex.Message;
	}
	// Properties
	public string LinkConfigurationName
	{
		get
		{
			return _linkConfigName;
		}
	}

	public string Status
	{
		get
		{
			return _status;
		}
	}

	public bool HasError
	{
		get
		{
			return _hasError;
		}
	}

	internal string ErrorDescriptionDetailed
	{
		get
		{
			// With no exception, an error returns the status text and success returns an empty
			// string. With an exception, the stack trace is returned, or the message when the
			// trace is null or empty.
			if (_ex == null) {
				if (_hasError) {
					return _status;
				}
				return string.Empty;
			}
			if (!string.IsNullOrEmpty(_ex.StackTrace)) {
				return _ex.StackTrace;
			}
			return _ex.Message;
		}
	}
	// Fields
	private readonly string _linkConfigName;
	private readonly string _status;
	private readonly Exception _ex;
	private readonly bool _hasError;
}
