/*
 * Downloads textures from a base URL, keeps each one on disk under persistentDataPath/Cache next
 * to a matching .md5 file, and holds one TextureContainer per full URL in memory. Each public load
 * call builds the URL and goes through StartLoadCacheTexture, which allows one LoadTexture
 * coroutine per URL at a time. It also starts a WaitForSetTexture coroutine that checks the shared
 * state dictionary every frame and assigns the texture at PRE_LOAD and at CACHED. LoadTexture
 * shows the disk copy first, then downloads the image only if the remote .md5 differs or no disk
 * copy was loaded. PreLoadTexture refreshes the disk files only, and a sweep every five seconds
 * drops entries whose objects are gone.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.AccessControl;
using UnityEngine;
using OBNONO.Security;
using OBNONO;


public class TextureCacheLoader : MonoSingleton<TextureCacheLoader>
{
	/// <summary>
	/// Keyed by full URL (baseUrl plus texture path). Each value holds the decoded texture and the
	/// GameObjects using it. Entries are added only in LoadTexture and removed only in
	/// CheckForUnusedTextures.
	/// </summary>
	private Dictionary<string, TextureContainer> dictLoaderCached = null;	
	/// <summary>
	/// Per-URL state read by every coroutine. LOADING means LoadTexture is running, PRE_LOAD means
	/// the disk copy is showing, CACHED means the texture is final, and INIT follows a failed
	/// download. A URL with no entry is treated as never requested.
	/// </summary>
	private Dictionary<string, TEXTURE_LOADER_STATE> dictLoaderState = null;
	
	/// <summary>
	/// Each texture path is appended as given, so the trailing slash here is the only separator
	/// between prefix and path.
	/// </summary>
	string baseUrl = "https://cdn.example/Textures/";	
	
	void Awake()
	{	
		// The cache folder is created before any coroutine writes to it. The dictionaries are only
		// created in Awake, so the load methods must not be called before Awake runs.
		SettingCache();
	
		this.dictLoaderCached = new Dictionary<string, TextureContainer>();
		this.dictLoaderState = new Dictionary<string, TEXTURE_LOADER_STATE>();
	}
	
	void Start () {
		// The first sweep runs after 5 seconds and then every 5 seconds. The method is found by
		// its name string, so renaming it stops the sweep without an error.
		InvokeRepeating("CheckForUnusedTextures", 5, 5);
	}
	
	/// <summary>
	/// Destroyed GameObjects compare equal to null under Unity's == operator, so ClearEmptyObjects
	/// removes them from the list. An entry left with no objects is unloaded and deleted from both
	/// dictionaries.
	/// </summary>
	private void CheckForUnusedTextures()
	{
		if (dictLoaderCached.Count > 0)
		{
			// Keys are collected first because removing from a Dictionary while enumerating it
			// throws InvalidOperationException.
			List<string> removedKey = new List<string>();
			
			foreach (KeyValuePair<string, TextureContainer> kvp in dictLoaderCached)
			{
				kvp.Value.ClearEmptyObjects();
				
				if (kvp.Value.IsListEmpty())
				{
					kvp.Value.Unload();
					removedKey.Add(kvp.Key);
				}
			}
			
			foreach (string key in removedKey)
			{
				this.dictLoaderCached.Remove(key);
				// Removing the state as well makes the URL count as never requested, so the next
				// request for it starts a fresh load.
				this.dictLoaderState.Remove(key);
			}
		}
	}
	
	/// <summary>
	/// Only refreshes the disk cache and adds nothing to the in-memory dictionaries. The caller can
	/// poll go's LoadAssetStatus, which turns true once the disk copy is current. The GameObject is
	/// not destroyed here.
	/// </summary>
	public void PreLoadCacheTexture(string texturePath, out GameObject go)
	{
		string url = this.baseUrl + texturePath;
		
		go = new GameObject();		
		LoadAssetStatus loadAssetStatus = go.AddComponent<LoadAssetStatus>();
		loadAssetStatus.isLoadComplete = false;
		
		StartCoroutine(PreLoadTexture(url, loadAssetStatus));
	}
	
	/// <summary>
	/// Sets the texture on aRenderer's material and registers the renderer's GameObject, which
	/// keeps the texture through the sweep while that object lives. isLoadComplete turns true only
	/// when the URL reaches CACHED.
	/// </summary>
	public void LoadCacheTexture(string texturePath, Renderer aRenderer, out GameObject go)
	{
		string url = this.baseUrl + texturePath;
		
		go = new GameObject();		
		LoadAssetStatus loadAssetStatus = go.AddComponent<LoadAssetStatus>();
		loadAssetStatus.isLoadComplete = false;
		
		// Must run before the waiter starts, so the state entry already exists. Without an entry,
		// the wait loop would end at once and nothing would be assigned.
		StartLoadCacheTexture(url);
		
		StartCoroutine(WaitForSetTexture(url, aRenderer, loadAssetStatus));
	}
	
	/// <summary>
	/// Same flow as the Renderer overload, but the texture goes to UITexture.mainTexture.
	/// </summary>
	public void LoadCacheTexture(string texturePath, UITexture aTexture, out GameObject go)
	{
		string url = this.baseUrl + texturePath;
		
		go = new GameObject();
		LoadAssetStatus loadAssetStatus = go.AddComponent<LoadAssetStatus>();
		loadAssetStatus.isLoadComplete = false;
		
		StartLoadCacheTexture(url);
			
		StartCoroutine(WaitForSetTexture(url, aTexture, loadAssetStatus));
	}
	
	/// <summary>
	/// No status object is created here, so the caller gets no completion signal.
	/// </summary>
	public void LoadCacheTexture(string texturePath, Renderer aRenderer)
	{
		string url = this.baseUrl + texturePath;
		
		StartLoadCacheTexture(url);
		
		StartCoroutine(WaitForSetTexture(url, aRenderer));
	}
	
	public void LoadCacheTexture(string texturePath, UITexture aTexture)
	{
		string url = this.baseUrl + texturePath;
		
		StartLoadCacheTexture(url);
		
		StartCoroutine(WaitForSetTexture(url, aTexture));
	}
	
	/// <summary>
	/// Keeps to one running load per URL. A new URL, or one reset to INIT after a failure, starts
	/// LoadTexture; LOADING, PRE_LOAD and CACHED start nothing. For example, two calls for the same
	/// path in one frame: the first adds LOADING and starts the load, the second only adds its own
	/// waiter.
	/// </summary>
	void StartLoadCacheTexture(string url)
	{
		if(!this.dictLoaderState.ContainsKey(url))
		{
			this.dictLoaderState.Add(url, TEXTURE_LOADER_STATE.LOADING);
			StartCoroutine(LoadTexture(url));
			
		}
		else if(this.dictLoaderState[url] == TEXTURE_LOADER_STATE.INIT)
		{
			this.dictLoaderState[url] = TEXTURE_LOADER_STATE.LOADING;
			StartCoroutine(LoadTexture(url));
		}
	}
	
	/// <summary>
	/// Checks the state once per frame until loading ends. isPreLoad makes sure the disk copy is
	/// assigned only on the first PRE_LOAD frame, so the object is not blank during the version
	/// check. After the loop, a CACHED entry is assigned again because the download may have
	/// replaced the container's texture.
	/// </summary>
	IEnumerator WaitForSetTexture(string url, Renderer aRenderer, LoadAssetStatus loadAssetStatus)
	{
		// check for pre state
		bool isPreLoad = false;
		
		// The loop also ends if the entry was removed by the sweep; the status then stays false.
		while (this.dictLoaderState.ContainsKey(url) && ((this.dictLoaderState[url] == TEXTURE_LOADER_STATE.LOADING) || ((this.dictLoaderState[url] == TEXTURE_LOADER_STATE.PRE_LOAD))))
		{
			if (this.dictLoaderState[url] == TEXTURE_LOADER_STATE.PRE_LOAD && !isPreLoad)
			{
				isPreLoad = true;
				
				if (aRenderer != null)
				{
					// Renderer.material gives this renderer its own material instance, so other
					// renderers sharing the original material keep their texture.
					aRenderer.material.mainTexture = this.dictLoaderCached[url].ThisTexture;
					this.dictLoaderCached[url].ObjectList.Add(aRenderer.gameObject);
				}
				
			}
			
			yield return null;
		}
		

		// A failed download sets the state back to INIT; the wait loop then exits and
		// isLoadComplete stays false.
		if (this.dictLoaderState.ContainsKey(url) && (this.dictLoaderState[url] == TEXTURE_LOADER_STATE.CACHED) && (aRenderer != null))
		{
			aRenderer.material.mainTexture = this.dictLoaderCached[url].ThisTexture;
			this.dictLoaderCached[url].ObjectList.Add(aRenderer.gameObject);
			loadAssetStatus.isLoadComplete = true;
		}
	}
	
	
	
	/// <summary>
	/// UITexture version of the waiter above, with the same state checks and status rule.
	/// </summary>
	IEnumerator WaitForSetTexture(string url, UITexture aTexture, LoadAssetStatus loadAssetStatus)
	{
		// check for pre state
		bool isPreLoad = false;
		
		while (this.dictLoaderState.ContainsKey(url) && ((this.dictLoaderState[url] == TEXTURE_LOADER_STATE.LOADING) || (this.dictLoaderState[url] == TEXTURE_LOADER_STATE.PRE_LOAD)))
		{
			if (this.dictLoaderState[url] == TEXTURE_LOADER_STATE.PRE_LOAD && !isPreLoad)
			{
				isPreLoad = true;
				if (aTexture != null)
				{
					aTexture.mainTexture = this.dictLoaderCached[url].ThisTexture;
					this.dictLoaderCached[url].ObjectList.Add(aTexture.gameObject);
				}
			}
			
			yield return null;
		}
		
		if (this.dictLoaderState.ContainsKey(url) && (this.dictLoaderState[url] == TEXTURE_LOADER_STATE.CACHED) && (aTexture != null))
		{
			aTexture.mainTexture = this.dictLoaderCached[url].ThisTexture;
			this.dictLoaderCached[url].ObjectList.Add(aTexture.gameObject);
			loadAssetStatus.isLoadComplete = true;
		}
	}
	
	/// <summary>
	/// Same waiting and assignment as the status-reporting Renderer version, but there is no
	/// LoadAssetStatus to update.
	/// </summary>
	IEnumerator WaitForSetTexture(string url, Renderer aRenderer)
	{
		// check for pre state
		bool isPreLoad = false;
		
		while (this.dictLoaderState.ContainsKey(url) && ((this.dictLoaderState[url] == TEXTURE_LOADER_STATE.LOADING) || (this.dictLoaderState[url] == TEXTURE_LOADER_STATE.PRE_LOAD)))
		{
			if (this.dictLoaderState[url] == TEXTURE_LOADER_STATE.PRE_LOAD && !isPreLoad)
			{
				isPreLoad = true;
				if (aRenderer != null)
				{
					aRenderer.material.mainTexture = this.dictLoaderCached[url].ThisTexture;
					this.dictLoaderCached[url].ObjectList.Add(aRenderer.gameObject);
				}
			}
			
			yield return null;
		}
		
		if (this.dictLoaderState.ContainsKey(url) && (this.dictLoaderState[url] == TEXTURE_LOADER_STATE.CACHED) && (aRenderer != null))
		{
			aRenderer.material.mainTexture = this.dictLoaderCached[url].ThisTexture;
			this.dictLoaderCached[url].ObjectList.Add(aRenderer.gameObject);
		}
	}
	
	/// <summary>
	/// UITexture waiter without a status object.
	/// </summary>
	IEnumerator WaitForSetTexture(string url, UITexture aTexture)
	{
		// check for pre state
		bool isPreLoad = false;
		
		while (this.dictLoaderState.ContainsKey(url) && 
					((this.dictLoaderState[url] == TEXTURE_LOADER_STATE.LOADING) || 
						(this.dictLoaderState[url] == TEXTURE_LOADER_STATE.PRE_LOAD)))
		{
			if (this.dictLoaderState[url] == TEXTURE_LOADER_STATE.PRE_LOAD && !isPreLoad)
			{
				isPreLoad = true;
				
				if (aTexture != null)
				{
					aTexture.mainTexture = this.dictLoaderCached[url].ThisTexture;
					this.dictLoaderCached[url].ObjectList.Add(aTexture.gameObject);
				}
			}
			
			yield return null;
		}
		
		if (this.dictLoaderState.ContainsKey(url) && this.dictLoaderState[url] == TEXTURE_LOADER_STATE.CACHED && aTexture != null)
		{
			aTexture.mainTexture = this.dictLoaderCached[url].ThisTexture;
			this.dictLoaderCached[url].ObjectList.Add(aTexture.gameObject);
		}
	}
	
	/// <summary>
	/// Fetches the remote .md5 and compares it with the cached one. The image is downloaded to disk
	/// when they differ or no .md5 is cached. If either .md5 cannot be read, the current disk copy
	/// is accepted and completion is still reported.
	/// </summary>
	IEnumerator PreLoadTexture(string url, LoadAssetStatus loadAssetStatus)
	{
		string fileName = System.IO.Path.GetFileName(url);
		
		// The query value is the current UTC time from DateTime.ToBinary, which makes every
		// request URL unique, so no HTTP cache can answer with an old copy.
		string loadUrl = url + "?p=" + System.DateTime.UtcNow.ToBinary().ToString();
		
		string urlMD5 = url + ".md5?p=" + System.DateTime.UtcNow.ToBinary().ToString();
    	// Cache files are named by the last path segment only, so texture paths need distinct file
    	// names to get separate cache entries.
    	string fileNameMD5 = System.IO.Path.GetFileName(url) + ".md5";
		string realPathMD5 = string.Empty;
		
		bool hasNewVersion = false;
		
		
		WWW wwwMD5 = new WWW(urlMD5);
		yield return wwwMD5;
		
		if (wwwMD5.error == null)
		{
			if(CheckIfCache(fileNameMD5)) 
			{
				realPathMD5 = RealCachePath(fileNameMD5);
				WWW wwwCacheMD5 = new WWW(realPathMD5);
				yield return wwwCacheMD5;
				
				if (wwwCacheMD5.error == null)
				{
					// The two .md5 files are compared as plain text, so any difference counts as a
					// new version.
					if (wwwCacheMD5.text != wwwMD5.text)
					{
						hasNewVersion = true;						
						// The new .md5 is saved before the image is fetched. The failure branch
						// below deletes it so the next check still sees a mismatch.
						System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Cache" + "/" + fileNameMD5, wwwMD5.bytes);
						wwwMD5.Dispose();
					}
					
					wwwMD5.Dispose();
					wwwCacheMD5.Dispose();
				}
				else
				{
					Debug.LogError("Can't Load Cache MD5 : " + wwwCacheMD5.error);
				}
			}
			else
			{
				hasNewVersion = true;
				System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Cache" + "/" + fileNameMD5, wwwMD5.bytes);
				wwwMD5.Dispose();
			}
		}
		else
		{
			Debug.LogError("Can't Load MD5 : " + wwwMD5.error);
		}
		
		if (hasNewVersion == false)
		{
			loadAssetStatus.isLoadComplete = true;
		}
		else
		{
			WWW www = new WWW(loadUrl);
			yield return www;
			

			if(www.error == null)
			{								
				System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Cache" + "/" + fileName, www.bytes);
				www.Dispose();
				loadAssetStatus.isLoadComplete = true;
			}
			else
			{
				Debug.LogWarning("Can't Load Texture : " + url + " " + www.error);
				System.IO.File.Delete(Application.persistentDataPath + "/Cache" + "/" + fileNameMD5);
			}
			
		}
			
	}
	
	/// <summary>
	/// Runs in three stages: load the disk copy if there is one and mark PRE_LOAD, compare the
	/// remote .md5 with the cached one, then either mark CACHED or download, decode and save the
	/// image.
	/// </summary>
	IEnumerator LoadTexture(string url)
	{
		string fileName = System.IO.Path.GetFileName(url);
		string realPath = string.Empty;
		
		bool isPreLoad = false;
		
		
		string loadUrl = url + "?p=" + System.DateTime.UtcNow.ToBinary().ToString();
		
		string urlMD5 = url + ".md5?p=" + System.DateTime.UtcNow.ToBinary().ToString();
    	string fileNameMD5 = System.IO.Path.GetFileName(url) + ".md5";
		string realPathMD5 = string.Empty;
		
		bool hasNewVersion = false;
		
		if(CheckIfCache(fileName)) 
		{
			realPath = RealCachePath(fileName);
			WWW www = new WWW(realPath);
			yield return www;
			
			// Before the next step, the entry may have been swept or reset while waiting, so
			// loading stops unless this URL is still LOADING.
			if (!this.dictLoaderState.ContainsKey(url) || this.dictLoaderState[url] != TEXTURE_LOADER_STATE.LOADING)
			{
				www.Dispose();
				yield break;
			}
			
			if (www.error == null)
			{
				// LoadImageIntoTexture resizes the texture to the image, so 128x128 is only an
				// initial size. The last argument turns mipmaps off.
				Texture2D texture = new Texture2D(128, 128, TextureFormat.ARGB32, false);
				www.LoadImageIntoTexture(texture);	
				
				// prevent overwrite
				TextureContainer textureContainer = null;
			
				// Reusing an existing container keeps its ObjectList, so objects already
				// registered stay counted when the texture changes.
				this.dictLoaderCached.TryGetValue(url, out textureContainer);
				
				if (textureContainer != null)
				{
					textureContainer.ThisTexture = texture;
				}
				else
				{
					textureContainer = new TextureContainer();
					textureContainer.TextureName = url;
					textureContainer.ThisTexture = texture;
					
					this.dictLoaderCached.Add(url, textureContainer);
				}
				
				// Records that a disk copy is showing. Without it, the final stage always
				// downloads.
				isPreLoad = true;
				this.dictLoaderState[url] = TEXTURE_LOADER_STATE.PRE_LOAD;
				www.Dispose();
			}
			else
			{
				Debug.LogWarning("Can't Pre Load Texture : " + www.error);
			}
		}
		
		WWW wwwMD5 = new WWW(urlMD5);
		yield return wwwMD5;
		
		if (wwwMD5.error == null)
		{
			if(CheckIfCache(fileNameMD5)) 
			{
				realPathMD5 = RealCachePath(fileNameMD5);
				WWW wwwCacheMD5 = new WWW(realPathMD5);
				yield return wwwCacheMD5;
				
				if (wwwCacheMD5.error == null)
				{
					if (wwwCacheMD5.text != wwwMD5.text)
					{
						hasNewVersion = true;						
						System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Cache" + "/" + fileNameMD5, wwwMD5.bytes);
						wwwMD5.Dispose();
					}
					
					wwwMD5.Dispose();
					wwwCacheMD5.Dispose();
				}
				else
				{
					Debug.LogError("Can't Load Cache MD5 : " + wwwCacheMD5.error);
				}
			}
			else
			{
				hasNewVersion = true;
				System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Cache" + "/" + fileNameMD5, wwwMD5.bytes);
				wwwMD5.Dispose();
			}
		}
		else
		{
			Debug.LogError("Can't Load MD5 : " + wwwMD5.error);
		}
		
		// Example: a disk copy loaded and both .md5 files match, so the state becomes CACHED with
		// no download. Any of these leads to a download: no disk copy, no cached .md5, or a
		// different .md5. A failed remote .md5 after a disk copy loaded also ends at CACHED.
		if (isPreLoad && hasNewVersion == false)
		{
			this.dictLoaderState[url] = TEXTURE_LOADER_STATE.CACHED;
		}
		else
		{
			WWW www = new WWW(loadUrl);
			yield return www;
			
			// PRE_LOAD is accepted too, because the first stage may have set it.
			if (!this.dictLoaderState.ContainsKey(url) || ((this.dictLoaderState[url] != TEXTURE_LOADER_STATE.LOADING) && (this.dictLoaderState[url] != TEXTURE_LOADER_STATE.PRE_LOAD)))
			{
				www.Dispose();
				yield break;
			}
			
			if(www.error == null)
			{				
				Texture2D texture = new Texture2D(128, 128, TextureFormat.ARGB32, false);
				www.LoadImageIntoTexture(texture);
				
				// prevent dupplicate the instance Texture
				TextureContainer textureContainer = null;
				
				this.dictLoaderCached.TryGetValue(url, out textureContainer);
				
				if (textureContainer != null)
				{
					textureContainer.ThisTexture = texture;
				}
				else
				{
					textureContainer = new TextureContainer();
					textureContainer.TextureName = url;
					textureContainer.ThisTexture = texture;
					
					this.dictLoaderCached.Add(url, textureContainer);
				}
					
				this.dictLoaderState[url] = TEXTURE_LOADER_STATE.CACHED;
				System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Cache" + "/" + fileName, www.bytes);
				www.Dispose();
			}
			else
			{
				Debug.LogWarning("Can't Load Texture : " + url + " " + www.error);
				// The .md5 is dropped so the next run fetches the image again, and INIT lets the
				// next request retry.
				System.IO.File.Delete(Application.persistentDataPath + "/Cache" + "/" + fileNameMD5);
				this.dictLoaderState[url] = TEXTURE_LOADER_STATE.INIT;
			}
		}
	}
	
	/// <summary>
	/// Every cache read and write in this class assumes this folder exists.
	/// </summary>
	void SettingCache()
	{
		if(!Directory.Exists(Application.persistentDataPath + "/Cache"))
	    {
			Directory.CreateDirectory(Application.persistentDataPath + "/Cache");
	    }
		
	}
	
	private bool CheckIfCache(string fileName)
	{
		if(File.Exists(Application.persistentDataPath + "/Cache" + Path.DirectorySeparatorChar + fileName)) 
		{
			return true;
		}
		
		return false;
	}
	
	private string RealCachePath(string fileName)
	{
		return "file:///" + Application.persistentDataPath + "/Cache" + "/" + fileName;
	}
}
