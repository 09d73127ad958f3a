using UnityEngine;

/// <summary>
/// Pulls the drops within radius toward this player at magnetForce: each drop gets a
/// MagnetChildObject aimed here. ItemMagnet sets both values; a radius of 0 pulls nothing.
/// </summary>
public class AutoMagnet : MonoBehaviour
{
	public float radius = 0f;
	public float magnetForce = 3f;

	void Update()
	{
		if(radius <= 0f)
		{
			return;
		}
		foreach(Collider c in Physics.OverlapSphere(transform.position, radius))
		{
			if(c.GetComponent<DestroyIfHit>() != null && c.GetComponent<MagnetChildObject>() == null)
			{
				MagnetChildObject child = c.gameObject.AddComponent<MagnetChildObject>();
				child.StartCoroutine(child.SetTarget(transform, magnetForce, 0f));
			}
		}
	}
}
