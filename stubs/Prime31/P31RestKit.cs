// Stands in for Prime31's P31RestKit: the REST client base the Facebook class is built on; here it only routes calls, nothing goes on the network.
using System;
using System.Collections.Generic;

namespace Prime31
{
	/// <summary>
	/// Every call ends in send, which the subclass answers. The completion handler gets
	/// (error, result): error null and the parsed result on success, an error text and null
	/// otherwise.
	/// </summary>
	public abstract class P31RestKit
	{
		public void get (string path, Action<string, object> completionHandler)
		{
			send(HTTPVerb.GET, path, null, completionHandler);
		}

		public void get (string path, Dictionary<string, object> parameters, Action<string, object> completionHandler)
		{
			send(HTTPVerb.GET, path, parameters, completionHandler);
		}

		public void post (string path, Dictionary<string, object> parameters, Action<string, object> completionHandler)
		{
			send(HTTPVerb.POST, path, parameters, completionHandler);
		}

		protected abstract void send (HTTPVerb httpVerb, string path, Dictionary<string, object> parameters, Action<string, object> completionHandler);
	}
}
