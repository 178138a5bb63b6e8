// Stand-in for the news server that IDNews asks (menu.md J15): serves a folder's files over HTTP on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Serves each file of a folder at "/name" (the query, e.g. IDNews's "?dummy=", is ignored; a missing file
	/// gives 404) on a free port of 127.0.0.1, and sets SAILBOAT_NEWS to its address, from which the menu scene
	/// fills IDNews's address fields.
	/// </summary>
	public sealed class NewsServer : IDisposable
	{
		/// <summary>The environment variable with the news address (ending in '/'); unset means no news.</summary>
		public const string Setting = "SAILBOAT_NEWS";

		private readonly HttpListener m_Listener = new HttpListener();
		private readonly string m_Folder;

		/// <summary>The server's address, "http://127.0.0.1:PORT/".</summary>
		public readonly string Url;

		/// <summary>Starts serving the folder (default &lt;dataPath&gt;/news) and points SAILBOAT_NEWS at it.</summary>
		public NewsServer(string folder = null)
		{
			m_Folder = folder ?? Path.Combine(Application.dataPath, "news");
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			m_Listener.Prefixes.Add(Url);
			m_Listener.Start();
			Environment.SetEnvironmentVariable(Setting, Url);
			Task.Run(Serve);
		}

		/// <summary>The host's start: a server on &lt;dataPath&gt;/news unless SAILBOAT_NEWS is set already.</summary>
		public static void StartUnlessSet()
		{
			if (Environment.GetEnvironmentVariable(Setting) == null)
			{
				new NewsServer();
			}
		}

		/// <summary>The address of a news file, or "" (IDNews then loads nothing) when SAILBOAT_NEWS is unset.</summary>
		public static string Address(string file)
		{
			string url = Environment.GetEnvironmentVariable(Setting);
			return string.IsNullOrEmpty(url) ? "" : url + file;
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = m_Listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				string path = Path.Combine(m_Folder, Path.GetFileName(context.Request.Url.AbsolutePath));
				bool found = File.Exists(path);
				byte[] body = found ? File.ReadAllBytes(path) : new byte[0];
				context.Response.StatusCode = found ? 200 : 404;
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		/// <summary>Stops the server; requests to it then fail (connection refused).</summary>
		public void Dispose()
		{
			m_Listener.Close();
		}
	}
}
