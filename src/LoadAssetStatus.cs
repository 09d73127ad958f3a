/*
 * Holds two public load-state flags for other components to set and read.
 */
using UnityEngine;

public class LoadAssetStatus : MonoBehaviour {
	public bool isLoadComplete = false;
	public bool isPreLoad = false;
}
