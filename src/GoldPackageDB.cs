/*
 * Singleton list of gold packages. GetPackage returns the first exact name match, or logs an error
 * and returns null.
 */
using UnityEngine;

public class GoldPackageDB : MonoSingleton<GoldPackageDB> {

	public GoldPackage[]	list_goldPackage;

	
	public GoldPackage GetPackage(string  name)
	{
		foreach(GoldPackage p in list_goldPackage)
		{
			if(p.name == name)
			{
				return p;
			}
		}
		
		Debug.LogError("ERROR:: no goldpackage name: "+name);
		return null;
	}
}
