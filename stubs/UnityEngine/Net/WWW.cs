// Stand-in for the Unity engine: WWW, a real HTTP GET through HttpClient (which honours http_proxy).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// The request runs on a background task; a coroutine that yields this waits until isDone.
	/// </summary>
	public sealed class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly object gate = new object();
		bool done;
		string failure;

		public WWW(string url)
		{
			Task.Run(() => Get(url));
		}

		public bool isDone
		{
			get
			{
				lock (gate)
					return done;
			}
		}

		/// <summary>
		/// Null while running and after a good answer; the failure otherwise.
		/// </summary>
		public string error
		{
			get
			{
				lock (gate)
					return failure;
			}
		}

		/// <summary>
		/// The answer is released as soon as it is read, so an ended request holds nothing more.
		/// </summary>
		public void Dispose()
		{
		}

		internal override bool KeepWaiting
		{
			get { return !isDone; }
		}

		async Task Get(string address)
		{
			string err = null;
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false))
				{
					if (!response.IsSuccessStatusCode)
						err = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				err = e.Message;
			}
			lock (gate)
			{
				failure = err;
				done = true;
			}
		}
	}
}
