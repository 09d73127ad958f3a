/*
 * Singleton holding the diamond package list; GetDiamonPackage scans it in order and returns the
 * first package whose name matches exactly.
 */
using UnityEngine;

public class DiamonPackageDB : MonoSingleton<DiamonPackageDB> {
	
	public DiamonPackage[] list_diamonPackage;
	
	public DiamonPackage GetDiamonPackage(string name)
	{
		foreach(DiamonPackage p in list_diamonPackage)
		{
			if(p.name == name)
			{
				return p;
			}
		}
		// Reaching here means no package matched, so callers get null and must check for it.
		Debug.LogError("ERROR:: no diamonpackage name: ");
		return null;
	}
	
	
}
