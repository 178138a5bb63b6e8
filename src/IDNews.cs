/*
 * Shows a downloaded news image on a board and opens a downloaded link when the board is clicked.
 * Start, and each return from background until a texture has loaded, checks network reachability
 * and then fetches a version number. If the parsed number differs from the stored one, the texture
 * and link downloads start side by side. Any failure sets m_nNewsVersion back to -1, which
 * disables clicks, and raises EventTextureFailDownloaded. A loaded texture raises
 * EventTextureDownloaded with the version.
 */
using System;
using UnityEngine;
using System.Collections;

public class IDNews : MonoBehaviour 
{
	public Collider _Collider; // collider panela
	public Renderer _Board; // tu sie materialik sam ustawi jak namierzy tex i gdzie jest mainTex
	
	public string _TextureAdress; // adres textury
	public string _TextureAdressAndroid; // adres textury
	
	public string _iOSNewsVersionAdress; // adres pliku txt z numerem wersji w iPhonie
	public string _AndroidNewsVersionAdress;
	
	public string _IOSLink; // plik z linkiem do ios buildera	
	public string _AndroidLink;
	
	// Sekcja Test env
	public string _TESTNewsVersionAdress;
	public string _TESTTextureAdress;
	public string _TESTIOSLink;
	// Sekcja TESTEnd
	
	private bool m_bTextureDownloaded = false; // aktualizowania textury co wykonuj sie jak aplikacja pojdzie w tlo i wroci
	/// <summary>
	/// -1 means there is no valid news. It is also the start value, so the first version that
	/// parses always starts the downloads.
	/// </summary>
	private int m_nNewsVersion = -1;
	private string m_strRedirect = "www.newsportal.example";
	
	
	public static event System.Action<int> EventTextureDownloaded; 
	public static event System.Action EventTextureFailDownloaded; 
	
	public int NewsVersion
	{
		get
		{
			return m_nNewsVersion;
		}
	}
	
	void Start () 
	{
		StartLoading();
	}
	
	void Awake()
	{
	}
	
	void OnDestroy()
	{
	}


	void Update () 
	{
		RaycastHit hit;
	// A click counts only while a version is valid, and only if the ray from the pointer hits
	// _Collider within 10000 units.
	if (Input.GetMouseButtonDown(0) && m_nNewsVersion != -1)
		{
						
			if (_Collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out hit,10000f))
			{
				Application.OpenURL(m_strRedirect);				
			}
	
		}
	}
	
	void OnApplicationPause(bool bPause)
	{
		// bPause is false when the app comes back. Once m_bTextureDownloaded is set, later returns
		// skip reloading.
		if (!bPause)
		{
			if (!m_bTextureDownloaded)
			{
				StartLoading();
			}
			
		}		
	}
	
	void StartLoading()
	{
		if(_TextureAdressAndroid != string.Empty)	
		{
			if(Application.internetReachability != NetworkReachability.NotReachable	)
				StartCoroutine(DownloadNewsVersion(_AndroidNewsVersionAdress));				
			else
			{
				if(EventTextureFailDownloaded != null)
					EventTextureFailDownloaded();
			}
		}
		
	}
	
	System.Collections.IEnumerator DownloadNewsVersion(string strAddress)
	{
		// The changing dummy query value makes each request URL different, so a cache does not
		// return an old file.
		strAddress = strAddress +"?dummy="+Time.time;
		WWW www = new WWW(strAddress);
	
		yield return www; // Waits for the download to complete.
	
		if (www.error == null) 	
		{
			try
			{
				// int.Parse throws on text that is not a whole number, and the catch below treats
				// that like a failed download.
				int nDownloadedersion = int.Parse(www.text);
				// A version equal to the stored one means the news is current, so nothing is
				// downloaded again.
				if( nDownloadedersion != m_nNewsVersion)
				{
					m_nNewsVersion = nDownloadedersion;
					
					
					StartCoroutine(DownloadTexture(_TextureAdressAndroid));
								
					StartCoroutine(DownloadNewsLink(_AndroidLink));
						
				}
				
			}
			catch(Exception exc)
			{
				m_nNewsVersion = -1;
				
				print("Error = "+exc.Message+"\nNiepoprawna zawartosc pliku txt z "+strAddress+" = "+www.text);
				
				if(EventTextureFailDownloaded != null)
					EventTextureFailDownloaded();
			}
		}
		else
		{
			print("No text file with version number "+strAddress+" Error = "+www.error);
			
			if(EventTextureFailDownloaded != null)
				EventTextureFailDownloaded();
		}
	
		{
			www = null;
		}
		
		yield return null;
		
	}
	
	System.Collections.IEnumerator DownloadNewsLink(string strAddress)
	{
		strAddress = strAddress +"?dummy="+Time.time;
		WWW www = new WWW(strAddress);
	
		yield return www; // Waits for the download to complete.
	
		if (www.error == null) 	
		{
			m_strRedirect = www.text;
		}
		else
		{
			m_nNewsVersion = -1;

			if(EventTextureFailDownloaded != null)
				EventTextureFailDownloaded();
		}
	
		
		{
			www = null;
		}
		
		yield return null;
		
	}
	
	System.Collections.IEnumerator DownloadTexture(string strTexName)
	{
		strTexName = strTexName +"?dummy="+Time.time;
		WWW www = new WWW(strTexName);
		
		yield return www; // Waits for the download to complete.
	
		if (www.error != null) 	
		{
			m_nNewsVersion = -1;
			print("No texture to download from "+strTexName);

			if(EventTextureFailDownloaded != null)
				EventTextureFailDownloaded();
			
		}
		else
		{
			Texture2D texture = www.texture;
			_Board.material.SetTexture("_MainTex",texture);
			m_bTextureDownloaded = true;
			
			// The link download runs in parallel. If it has already failed, m_nNewsVersion is -1,
			// and that is the value the handlers receive.
			if(EventTextureDownloaded != null)
				EventTextureDownloaded(m_nNewsVersion);
		}
	
		{
			www = null;
		}
		
		yield return null;
		
	}
	
}
