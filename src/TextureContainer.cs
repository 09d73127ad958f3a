/*
 * Holds one decoded texture and the GameObjects using it. The loader's sweep calls
 * ClearEmptyObjects to drop destroyed objects, then calls Unload when IsListEmpty is true. Unload
 * asks Unity to free assets nothing references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OBNONO;


public class TextureContainer
{
	private Texture2D thisTexture;
	
	
	public Texture2D ThisTexture {
		get {return this.thisTexture;}
		set {this.thisTexture = value;}
	}
	
	
	private string textureName;
	
	private List<GameObject> objectList = new List<GameObject>();
	
	public List<GameObject> ObjectList {
		get {return this.objectList;}
	}
	
	public bool IsListEmpty()
	{
		if (this.objectList.Count == 0)
		{
			return true;
		}
		return false;
	}
	
	public string TextureName
	{
		get { return textureName; }
		set { textureName = value; }
	}
	
	public void ClearEmptyObjects()
	{
		// Walks backwards so RemoveAt never shifts an element that has not yet been checked.
		for (int i = this.objectList.Count - 1; i >= 0; i--)
		{
			if (this.objectList[i] == null)
			{
				this.objectList.RemoveAt(i);
			}
		}
	}
	
	public void Unload()
	{
		Debug.Log("Objects that holds a reference to " + textureName + ": " + objectList.Count);
		Debug.Log("Unload Texture:" + textureName);
		Resources.UnloadUnusedAssets();
	}
}
