/*
 * Scatters coin, health and mana pickups from pooled prefabs around a character. This happens when
 * the local player deals damage or when a non-local character explodes. Each drop count is a base
 * value plus a random extra. Pickups are launched with physics, kept from colliding with the
 * character that dropped them, and stripped of their magnet component.
 */
using UnityEngine;

public class PowerUpSpawner : MonoBehaviour {
	
	public GameObject prefCoin;
	public int coinNumWhenDoDamage = 1;
	public int coinNumWhenDoDamageRand;
	public int coinNumWhenDoCriticalDamage = 3;
	public int coinNumWhenKill = 1;
	public int coinNumWhenKillRand;
	
	public GameObject prefHealth;
	public int healthNumWhenDoDamage;
	/*random plus with healthNumWhenDoDamage*/
	public int healthNumWhenDoDamageRand;
	public int healthNumWhenDoCriticalDamage;
	public int healthNumWhenKill;
	public int healthNumWhenKillRand;
	
	public GameObject prefMana;
	public int manaNumWhenKill;
	/*random plus with manaNumWhenKill*/
	public int manaNumWhenKillRand;
	
	void Spawn(GameObject pref, Vector3 spawnPos, int num, int numr, Collider spawnerCollider)
	{
		int realnum = num + AbUtilRand.RandRange(0,numr);
		for(int i=0; i<realnum; i++)
		{
			Vector3 circle = Random.insideUnitSphere;
			// Flipping y upward keeps each drop in the upper half of a unit sphere around the
			// spawn point, and the result is then lifted 1.2 units.
			circle.y = Mathf.Abs(circle.y);
			circle = spawnPos + circle + Vector3.up*1.2f;
			
			Transform t = PoolManager.Pools["FX"].Spawn(pref.transform, circle, Quaternion.identity);
			
			GameObject go = t.gameObject;
			// Pooled objects can come back still moving, so velocity and spin are zeroed before
			// the new push.
			go.rigidbody.velocity = Vector3.zero;
			go.rigidbody.angularVelocity = Vector3.zero;
			go.rigidbody.AddExplosionForce(5, spawnPos, 0, 0, ForceMode.VelocityChange);
			go.rigidbody.AddTorque(Vector3.up * AbUtilRand.RandRange(10,20));
			go.rigidbody.useGravity = true;
			
			Collider c = go.collider;
			if(c != null)
			{
				// Stops the drop from colliding with the character it spawns next to.
				Physics.IgnoreCollision(c, spawnerCollider);
			}
			
			MagnetChildObject mag = go.GetComponent<MagnetChildObject>();
			if(mag != null)
			{
				Destroy(mag);
			}
		}
	}
	
	void OnDamage(DamageMessage msg)
	{
		if(msg.dealer.IsLocalPlayer())
		{
			if(msg.downType > 0)
			{
				// Critical hits (downType above 0) use the critical base counts but the same
				// random extras as normal hits.
				Spawn(prefCoin, msg.receiver.myTransform.position, coinNumWhenDoCriticalDamage, coinNumWhenDoDamageRand, msg.receiver.collider);
				Spawn(prefHealth, msg.receiver.myTransform.position, healthNumWhenDoCriticalDamage, healthNumWhenDoDamageRand, msg.receiver.collider);
			}
			else
			{
				Spawn(prefCoin, msg.receiver.myTransform.position, coinNumWhenDoDamage, coinNumWhenDoDamageRand, msg.receiver.collider);
				Spawn(prefHealth, msg.receiver.myTransform.position, healthNumWhenDoDamage, healthNumWhenDoDamageRand, msg.receiver.collider);
			}
		}
	}
	
	void OnPlayerExplode(PlayerControl p)
	{
		// Drops happen only for non-local characters, so the local player's own explosion yields
		// nothing.
		if(!p.IsLocalPlayer())
		{
			Spawn(prefCoin, p.myTransform.position, coinNumWhenKill, coinNumWhenKillRand, p.collider);
			Spawn(prefHealth, p.myTransform.position, healthNumWhenKill, healthNumWhenKillRand, p.collider);
			Spawn(prefMana, p.myTransform.position, manaNumWhenKill, manaNumWhenKillRand, p.collider);
		}
	}
}
