/*
 * Wraps one Facebook app request read from a dictionary. Refresh reads the id, message, type and
 * sender id. The sender property resolves the sending user lazily through SZ3Facebook. Accept and
 * Delete hand the request to SZ3Facebook.
 */
using UnityEngine;
using System.Collections.Generic;

public class SZ3FacebookRequest
{
	// -- Properties --
	public string id { get; protected set; }
	public string message { get; protected set; }
	public SZ3RequestType requestType { get; protected set; }
	public string senderId { get; protected set; }
	protected Dictionary<string, object> _from = null;
	protected SZ3FacebookUser _sender = null;

	// -- Constructors --
	public SZ3FacebookRequest(Dictionary<string, object> data)
	{
		Refresh(data);
	}

	// -- Properties --
	public SZ3FacebookUser sender
	{
		get
		{
			// Looked up again only when Refresh has changed the sender id; otherwise the cached
			// user is returned.
			if (_sender == null || _sender.id != senderId)
			{
				_sender = SZ3Facebook.FindUser(senderId);
				if (_sender == null && _from != null)
				{
					// A sender outside the friends list is fetched on its own.
					_sender = new SZ3FacebookUser(_from);
					SZ3Facebook.RefreshUser(_sender);
				}
			}
			return _sender;
		}
	}

	// -- Interface --
	public void Refresh(Dictionary<string, object> data)
	{
		object value;
		// The id key is required; the dictionary indexer throws when it is missing.
		id = data["id"] as string;
		message = data.TryGetValue("message", out value) ? value as string : string.Empty;
		// The request's data holds the stored SZ3RequestType number; anything else (an invite) is NONE.
		int type;
		data.TryGetValue("data", out value);
		// For example, data "1" gives type 1 if 1 is below NONE; a missing, non-numeric, negative
		// or too-large value gives NONE.
		requestType = int.TryParse(value as string, out type) && type >= 0 && type < (int)SZ3RequestType.NONE ? (SZ3RequestType)type : SZ3RequestType.NONE;
		_from = data.TryGetValue("from", out value) ? value as Dictionary<string, object> : null;
		// With no from entry the sender id is null, and sender then stays null.
		senderId = _from == null ? null : _from["id"] as string;
	}
	public void Accept()
	{
		SZ3Facebook.AcceptRequest(this);
	}
	public void Delete()
	{
		SZ3Facebook.DeleteRequest(this);
	}
}
