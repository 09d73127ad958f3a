/*
 * Carries one hit from dealer to receiver: down type, receiver's remaining HP and the applied
 * force.
 */
using UnityEngine;

public class DamageMessage  {
	public PlayerControl dealer;
	public PlayerControl receiver;
	public int downType;
	public float restHp;
	public Vector3 force;

	public DamageMessage(PlayerControl d, PlayerControl r, int down, float hp, Vector3 f) {
		dealer = d;
		receiver = r;
		downType = down;
		restHp = hp;
		force = f;
	}
}
