// Stand-in for Unity's WWW (UnityEngine): a real background download over HTTP(S), or a file read for file:// addresses.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Starts the request at once in the background; a coroutine that yields it resumes when isDone.
	/// error is null on success, else a message (an HTTP error gives "code reason").
	/// </summary>
	public class WWW
	{
		private static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		private readonly string m_Url;
		private byte[] m_Bytes = new byte[0];
		private string m_Error;
		private volatile bool m_Done;
		private readonly Task m_Task;

		public WWW(string url)
		{
			m_Url = url;
			m_Task = Task.Run(Fetch);
		}

		private void Fetch()
		{
			try
			{
				if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					m_Bytes = File.ReadAllBytes(Uri.UnescapeDataString(m_Url.Substring("file://".Length)));
				}
				else
				{
					using (HttpResponseMessage response = s_Http.GetAsync(m_Url).GetAwaiter().GetResult())
					{
						m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						if (!response.IsSuccessStatusCode)
						{
							m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
			}
			catch (Exception e)
			{
				Exception inner = e.InnerException ?? e;
				m_Error = inner.Message;
			}
			finally
			{
				m_Done = true;
			}
		}

		public string url { get { return m_Url; } }
		/// <summary>Asking waits for the request's end, so that a run does not depend on how fast frames go.</summary>
		public bool isDone { get { m_Task.Wait(); return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

		/// <summary>The body as UTF-8 text (without a byte order mark).</summary>
		public string text
		{
			get
			{
				byte[] data = bytes;
				int nSkip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, nSkip, data.Length - nSkip);
			}
		}

		/// <summary>A new blank texture of the image's size (PNG/JPEG header), or 2x2 when unknown.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				tex.name = Path.GetFileName(m_Url);
				return tex;
			}
		}

		/// <summary>A blank clip named after the file, or null when the request failed (ExternalSoundLoader checks it).</summary>
		public AudioClip audioClip
		{
			get { return error == null ? new AudioClip(Path.GetFileNameWithoutExtension(m_Url), 0f) : null; }
		}
	}
}
