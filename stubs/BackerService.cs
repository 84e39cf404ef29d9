// Stand-in for the game's backer service behind LoginBacker's URL: a small HTTP server on
// 127.0.0.1, on a free port, that answers the "check" and "activate" forms from the table of mails
// it is started with.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

public class Backer
{
	public bool isBacker;
	public int activations;
}

public class BackerService : IDisposable
{
	readonly HttpListener listener = new HttpListener ();
	readonly Dictionary<string, Backer> table;
	public readonly string url;

	public BackerService (Dictionary<string, Backer> table)
	{
		this.table = table;
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop ();
		listener.Prefixes.Add (url);
		listener.Start ();
		Serve ();
	}

	/// <summary>"check": "0" for an unknown mail, else the mail's row; "activate": one more
	/// activation for a backer and its row, "0" otherwise.</summary>
	async void Serve ()
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = await listener.GetContextAsync ();
			} catch (Exception) {
				return;
			}
			var form = HttpUtility.ParseQueryString (new StreamReader (context.Request.InputStream).ReadToEnd ());
			string type = form ["ablform_type"], answer = "0";
			lock (table) {
				if (table.TryGetValue (form ["ablform_mail"] ?? "", out Backer b) && (type == "check" || type == "activate" && b.isBacker)) {
					if (type == "activate")
						b.activations++;
					answer = "{\"IS_BACKER\":\"" + (b.isBacker ? 1 : 0) + "\",\"ACTIVATIONS\":\"" + b.activations + "\"}";
				}
			}
			context.Response.OutputStream.Write (Encoding.UTF8.GetBytes (answer));
			context.Response.Close ();
		}
	}

	public void Dispose ()
	{
		listener.Close ();
	}
}
