// Stand-in for the game's online highscore server (not the real one): on a free loopback port,
// GET /get-key?game=G hands out a fresh key, GET /save?...&k=K&h=H takes a score sent with a key it issued.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class HighscoreServer : IDisposable
{
	HttpListener mListener = new HttpListener();
	HashSet<string> mIssuedKeys = new HashSet<string>();
	Action<string> mPrint;
	public string mAddress;

	public HighscoreServer(Action<string> aPrint)
	{
		mPrint = aPrint;
		TcpListener lFreePort = new TcpListener(IPAddress.Loopback, 0);
		lFreePort.Start();
		int lPort = ((IPEndPoint)lFreePort.LocalEndpoint).Port;
		lFreePort.Stop();
		mAddress = "http://127.0.0.1:" + lPort;
		mListener.Prefixes.Add(mAddress + "/");
		mListener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (mListener.IsListening)
		{
			HttpListenerContext lContext;
			try { lContext = mListener.GetContext(); }
			catch (Exception) { return; }
			string lAnswer = Answer(lContext.Request.Url.AbsolutePath, lContext.Request.QueryString);
			byte[] lBytes = System.Text.Encoding.UTF8.GetBytes(lAnswer);
			lContext.Response.OutputStream.Write(lBytes, 0, lBytes.Length);
			lContext.Response.Close();
		}
	}

	string Answer(string aPath, System.Collections.Specialized.NameValueCollection aQuery)
	{
		lock (mIssuedKeys)
		{
			if (aPath == "/get-key")
			{
				string lKey = Guid.NewGuid().ToString("N");
				mIssuedKeys.Add(lKey);
				mPrint("server: key " + lKey + " for game " + aQuery["game"]);
				return "result=success&key=" + lKey;
			}
			if (aPath == "/save")
			{
				bool lKnownKey = aQuery["k"] != null && mIssuedKeys.Contains(aQuery["k"]);
				mPrint("server: save game=" + aQuery["game"] + " score=" + aQuery["score"] + " k=" + aQuery["k"] + " h=" + aQuery["h"] + (lKnownKey ? " accepted" : " refused"));
				return lKnownKey ? "result=success" : "result=error";
			}
			return "result=error";
		}
	}

	public void Dispose()
	{
		mListener.Close();
	}
}
