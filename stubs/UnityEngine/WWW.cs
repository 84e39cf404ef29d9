// Stand-in for Unity's WWW and WWWForm (UnityEngine): a real HTTP GET, or POST of the form's
// fields, through HttpClient; file:// URLs are read from disk. A coroutine that yields it waits
// until it is done.
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();

		public void AddField (string fieldName, string value)
		{
			fields.Add (new KeyValuePair<string, string> (fieldName, value));
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient ();
		volatile bool done;
		byte[] data = new byte[0];
		string failure;

		public WWW (string url, WWWForm form = null)
		{
			if (url.StartsWith ("file://")) {
				try {
					data = File.ReadAllBytes (new Uri (url).LocalPath);
				} catch (Exception e) {
					failure = e.Message;
				}
				done = true;
			} else
				Fetch (url, form);
		}

		async void Fetch (string url, WWWForm form)
		{
			try {
				HttpResponseMessage response = await (form == null ? http.GetAsync (url) : http.PostAsync (url, new FormUrlEncodedContent (form.fields)));
				data = await response.Content.ReadAsByteArrayAsync ();
				if (!response.IsSuccessStatusCode)
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				failure = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }

		/// <summary>Null on success.</summary>
		public string error { get { return failure; } }

		public byte[] bytes { get { return data; } }

		public string text { get { return Encoding.UTF8.GetString (data); } }

		public int bytesDownloaded { get { return done ? data.Length : 0; } }

		/// <summary>The answer is read whole, so nothing is left open.</summary>
		public void Dispose ()
		{
		}
	}
}
