/*
 * Collects per-link update outcomes in the order they are added, alongside a free-form message.
 * Each AddResult overload builds an UpdateLinkResult from its arguments and appends it.
 */
using System;
using System.Collections.Generic;
namespace FenroNor.PlantLinkCommon;

public class UpdateLinksResult
{
	// Methods
	public UpdateLinksResult()
	{
	}
	// Properties
	public IEnumerable<UpdateLinkResult> Results
	{
		get
		{
			// The list is returned as is, not copied, so results added afterwards appear in later
			// enumerations.
			return _linksStatusCollection;
		}
	}
	public string Message { get; set; }
	// Methods
	public void AddResult(string linkName, string status, bool hasError)
	{
		UpdateLinkResult item = new UpdateLinkResult(linkName, status, hasError);
		_linksStatusCollection.Add(item);
	}

	public void AddResult(string linkName, Exception ex)
	{
		UpdateLinkResult item = new UpdateLinkResult(linkName, ex);
		_linksStatusCollection.Add(item);
	}
	// Fields
	private readonly List<UpdateLinkResult> _linksStatusCollection = new List<UpdateLinkResult>();
}
