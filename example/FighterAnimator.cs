// The fighters' animator controller, the asset's part that the engine plays: built from what
// PlayerControl and the skills read of it (state names and tags, the parameters PlayerControl sets,
// the curves it reads). The art's clips are missing, so one set of plain placeholder values serves
// every fighter.
using System;
using UnityEngine;
using State = UnityEngine.RuntimeAnimatorController.State;

public static partial class Scenes
{
	/// <summary>
	/// One key at time 0, so the curve reads the same value over the whole state; the attacks'
	/// damage kind, knock-down and forces all use it.
	/// </summary>
	static AnimationCurve Constant(float value) { return new AnimationCurve(new Keyframe(0, value)); }

	// value within (from, to] of the state's normalized time, 0 elsewhere.
	static AnimationCurve During(float from, float to, float value)
	{
		// The first key pins 0 at time 0, and the paired keys at `from` and at `to` make the two
		// jumps; for During(0.3f, 0.6f, 1), the curve reads 0 up to 0.3, 1 until 0.6, then 0
		// again.
		return new AnimationCurve(new Keyframe(0, 0), new Keyframe(from, 0), new Keyframe(from, value), new Keyframe(to, value), new Keyframe(to, 0));
	}

	// An attack: it hits during its middle, with its damage kind (1 punch, 2 kick, 3 uppercut), knock-down and force.
	static State Attack(RuntimeAnimatorController c, string name, float damage, float down, float forceZ, float forceY)
	{
		// Every attack carries the "Attack" tag and the same 0.6f value, so only its five curves
		// tell one attack from another.
		State attack = c.AddState(name, "Attack", 0.6f, false);
		c.AddCurve(attack, "AttackDoDamage", During(0.3f, 0.6f, 1));
		c.AddCurve(attack, "AttackDamage", Constant(damage));
		c.AddCurve(attack, "AttackDoDown", Constant(down));
		c.AddCurve(attack, "AttackForceZ", Constant(forceZ));
		c.AddCurve(attack, "AttackForceY", Constant(forceY));
		return attack;
	}

	/// <summary>
	/// Hit builds on this, so a dead or held fighter takes no hit transition even while HitCount is
	/// above 0.
	/// </summary>
	static bool Free(Animator a) { return !a.GetBool("IsDie") && !a.GetBool("IsRingPrison") && !a.GetBool("IsCrossCatch") && !a.GetBool("IsCatchedByFather"); }
	static bool Hit(Animator a) { return a.GetInteger("HitCount") > 0 && Free(a); }
	/// <summary>
	/// Each call builds a new condition for one input type, and AttackSeq must also be above 0;
	/// type 1 leads into the punch chain, type 2 to the heavy kick and the uppercut.
	/// </summary>
	static Func<Animator, bool> Attacks(int type) { return a => a.GetInteger("AttackSeq") > 0 && a.GetInteger("InputAttackType") == type; }

	static RuntimeAnimatorController FighterController()
	{
		RuntimeAnimatorController c = new RuntimeAnimatorController();
		State idle = c.AddState("Base Layer.Idle", "MoveAble", 1f, true);
		State run = c.AddState("Base Layer.Run", "MoveAble", 0.6f, true);
		State roll = c.AddState("Base Layer.Roll", "MoveAble", 0.6f, false);
		State jump = c.AddState("Base Layer.Jump", string.Empty, 1f, false);
		State charge = c.AddState("Base Layer.Charge", "Charge", 1f, true);
		State special1 = c.AddState("Base Layer.Special1", "Special1", 2f, false);
		State special2 = c.AddState("Base Layer.Special2", string.Empty, 2f, false);
		// The numbers are damage kind, knock-down, forward force and upward force: Punch1 is the
		// only attack with knock-down 0, and Uppercut has the largest upward force, 6.
		State punch1 = Attack(c, "Attack.Punch1", 1, 0, 2, 0);
		State punch2 = Attack(c, "Attack.Punch2", 1, 1, 3, 1);
		State kick = Attack(c, "Attack.Kick", 2, 1, 4, 3);
		State heavyKick = Attack(c, "Attack.HeavyKick", 2, 1, 4, 2);
		State uppercut = Attack(c, "Attack.Uppercut", 3, 1, 2, 6);
		State release = Attack(c, "Attack.AttackRelease", 3, 1, 5, 3);
		State hit1 = c.AddState("BeHit.Hit1", "Hit", 0.4f, false);
		State hit2 = c.AddState("BeHit.Hit2", "Hit", 0.4f, false);
		State down = c.AddState("BeHit.Down", "Hit", 1.2f, false);
		State poped = c.AddState("BeHit.Poped", "Hit", 1f, true);
		State die = c.AddState("Base Layer.Die", string.Empty, 1f, true);
		State ringCatched = c.AddState("Base Layer.RingCatched", string.Empty, 1f, true);
		State crossCatched = c.AddState("Base Layer.CrossCatched", string.Empty, 1f, true);
		State fatherCatched = c.AddState("Base Layer.FatherCatched", string.Empty, 1f, false);

		// The skills' cues: SpecialDoDamage steps to 1, 2 and 3; a grab tries before the second;
		// a throw takes the attack force.
		AnimationCurve cues = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 0), new Keyframe(0.3f, 1), new Keyframe(0.55f, 1),
			new Keyframe(0.55f, 2), new Keyframe(0.8f, 2), new Keyframe(0.8f, 3), new Keyframe(1, 3));
		foreach (State special in new[] { special1, special2, fatherCatched }) c.AddCurve(special, "SpecialDoDamage", cues);
		// TryCatching is 1 from 0.25 to 0.55, so the grab is live from just before the first cue
		// until the second.
		c.AddCurve(special1, "TryCatching", During(0.25f, 0.55f, 1));
		c.AddCurve(special1, "AttackForceZ", Constant(6));
		c.AddCurve(special1, "AttackForceY", Constant(4));

		// Each catch condition also requires IsDie to be false, so death wins over any catch.
		c.AddTransition(null, die, -1, a => a.GetBool("IsDie"));
		c.AddTransition(null, fatherCatched, -1, a => a.GetBool("IsCatchedByFather") && !a.GetBool("IsDie"));
		c.AddTransition(null, ringCatched, -1, a => a.GetBool("IsRingPrison") && !a.GetBool("IsDie"));
		c.AddTransition(null, crossCatched, -1, a => a.GetBool("IsCrossCatch") && !a.GetBool("IsDie"));
		// DownType 3 also passes the > 0 test of the next line, so Poped is added ahead of Down,
		// and the plain hit comes last.
		c.AddTransition(null, poped, -1, a => Hit(a) && a.GetInteger("DownType") == 3);
		c.AddTransition(null, down, -1, a => Hit(a) && a.GetInteger("DownType") > 0);
		c.AddTransition(null, hit1, -1, Hit);
		c.AddTransition(hit1, hit2, -1, Hit);

		foreach (State ground in new[] { idle, run })
		{
			c.AddTransition(ground, special1, -1, a => a.GetBool("IsSpecial"));
			c.AddTransition(ground, special2, -1, a => a.GetBool("IsSpecial2"));
			c.AddTransition(ground, charge, -1, a => a.GetBool("IsAttackCharge"));
			c.AddTransition(ground, punch1, -1, Attacks(1));
			c.AddTransition(ground, heavyKick, -1, Attacks(2));
			c.AddTransition(ground, jump, -1, a => a.GetBool("IsJump"));
			c.AddTransition(ground, roll, -1, a => a.GetBool("IsRoll"));
		}
		// Both tests use 0.1, one strict and one not, so for any speed exactly one of the two
		// holds.
		c.AddTransition(idle, run, -1, a => a.GetFloat("Speed") > 0.1f);
		c.AddTransition(run, idle, -1, a => a.GetFloat("Speed") <= 0.1f);
		// The chain links carry 0.5 where the ground transitions carry -1: light, light, light
		// plays Punch1, Punch2, Kick, and a heavy input after Punch1, Punch2 or HeavyKick plays
		// Uppercut.
		c.AddTransition(punch1, punch2, 0.5f, Attacks(1));
		c.AddTransition(punch2, kick, 0.5f, Attacks(1));
		foreach (State from in new[] { punch1, punch2, heavyKick }) c.AddTransition(from, uppercut, 0.5f, Attacks(2));
		c.AddTransition(charge, release, -1, a => !a.GetBool("IsAttackCharge"));
		c.AddTransition(jump, idle, 0.9f, a => a.GetBool("IsOnGround"));
		c.AddTransition(poped, down, -1, a => a.GetBool("IsPopedFinish"));
		c.AddTransition(die, idle, -1, a => !a.GetBool("IsDie"));
		c.AddTransition(ringCatched, idle, -1, a => !a.GetBool("IsRingPrison"));
		c.AddTransition(crossCatched, idle, -1, a => !a.GetBool("IsCrossCatch"));
		c.AddTransition(fatherCatched, idle, 0.95f, a => !a.GetBool("IsCatchedByFather"));
		// These states return to Idle with 1f and no condition; Charge, Jump, Poped, Die and the
		// three catch states are not listed and leave only through their own flags.
		foreach (State done in new[] { roll, special1, special2, punch1, punch2, kick, heavyKick, uppercut, release, hit1, hit2, down })
			c.AddTransition(done, idle, 1f, null);
		return c;
	}
}
