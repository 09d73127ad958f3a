// The special skills as prefabs: what a SpecialFx spawns when a fighter's special fires (the
// fighters' specials are listed in GameplayScene.cs), and what those skills spawn in turn.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds a skill by adding BaseSkill to the object Effect returns and setting its damage.
	/// Every skill made here gets a cooldown of 5 and an MP cost of 5, so only the damage and the
	/// value passed on to Effect differ from skill to skill.
	/// </summary>
	static GameObject Skill(string name, float damage, float destroyTime)
	{
		GameObject skill = Effect(name, destroyTime);
		BaseSkill baseSkill = skill.AddComponent<BaseSkill>();
		baseSkill.baseDamage = damage;
		baseSkill.cooldown = 5f;
		baseSkill.useMp = 5f;
		return skill;
	}

	// A moving skill object: a trigger that meets the fighters, networked as the projectiles are.
	static GameObject Projectile(GameObject go, float radius, bool networked)
	{
		// Only networked projectiles get a PhotonView. BeamShot, Skill_Cross and Skill_Charge pass
		// false and carry none from here.
		if (networked) go.AddComponent<PhotonView>();
		// Gravity is off so the body keeps its course unless a force moves it. Because the sphere
		// is a trigger, it reports overlaps without pushing the fighters aside.
		go.AddComponent<Rigidbody>().useGravity = false;
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.isTrigger = true;
		c.radius = radius;
		return go;
	}

	/// <summary>
	/// A mask with only the Player layer's bit set, recomputed on each read; a Player layer at
	/// index 8 gives 1 &lt;&lt; 8 = 256.
	/// </summary>
	static int PlayerLayer { get { return 1 << LayerMask.NameToLayer("Player"); } }

	static void SkillPrefabs()
	{
		GameObject explode = Skill("Skill_Explode", 3f, 3f);
		TaroExplode taro = explode.AddComponent<TaroExplode>();
		taro.hitFx = Fx("HitFx", null);
		taro.explodeObject = Obj("Explosion", explode);
		// The Flame object, made from the explosion object, carries the particle emitter.
		Obj("Flame", taro.explodeObject).AddComponent<ParticleEmitter>();

		GameObject guilotineShot = Projectile(Effect("GuilotineProjectile", 1.5f), 0.5f, true);
		guilotineShot.AddComponent<GuilotineProjectile>().damageFx = Fx("HitFx", null);
		GameObject guilotine = Skill("Skill_Guilotine", 2f, 2f);
		// The cast is not made through Projectile, so its PhotonView is added here directly.
		guilotine.AddComponent<PhotonView>();
		guilotine.AddComponent<GuilotineCast>().guilotineProjectile = guilotineShot.GetComponent<GuilotineProjectile>();

		GameObject beam = Skill("Skill_Beam", 1f, 2f);
		BeamAttack2 beam2 = beam.AddComponent<BeamAttack2>();
		beam2.targetNode = Obj("BeamEnd", beam).transform;
		beam2.beamRenderer = Obj("BeamMesh", beam).AddComponent<SkinnedMeshRenderer>();
		beam2.hitFx = Fx("HitFx", null);
		// The field takes the bit mask from PlayerLayer, not a layer index.
		beam2.layer = PlayerLayer;

		GameObject straightBeam = Skill("Skill_BeamAttack", 1f, 2f);
		straightBeam.AddComponent<BeamAttack>().layer = PlayerLayer;
		LookAtMyEnemy aim = straightBeam.AddComponent<LookAtMyEnemy>();
		aim.lookFlag = LookAtFlag.CLOSET;
		aim.ignoreHeight = true;

		GameObject particleBeam = Skill("Skill_BeamParticle", 1f, 2f);
		BeamParticle particles = particleBeam.AddComponent<BeamParticle>();
		particles.layer = PlayerLayer;
		particles.hitFx = Obj("BeamHit", particleBeam);
		particles.beamEmitter = Obj("BeamParticles", particleBeam).AddComponent<ParticleEmitter>();

		GameObject shot = Projectile(Effect("BeamShot", 2f), 0.3f, false);
		// relativeForce pushes along the shot's own forward axis at 30 on each physics step. With
		// gravity off, the shot speeds up straight ahead of where it faces.
		shot.AddComponent<ConstantForce>().relativeForce = new Vector3(0, 0, 30);
		// Objects with DestroyIfHit are the ones AutoMagnet pulls in, so a magnet can draw these
		// shots.
		DestroyIfHit shotHit = shot.AddComponent<DestroyIfHit>();
		shotHit.message = "OnHit";
		shotHit.ignoreTag = "Untagged";
		GameObject beamCast = Skill("Skill_BeamCast", 1f, 2f);
		BeamCast cast = beamCast.AddComponent<BeamCast>();
		cast.pref_bullet = shot;
		cast.hitFx = Fx("HitFx", null);
		cast.maxBulletNum = 3;
		beamCast.AddComponent<BeamBullet>().hitFx = Fx("HitFx", beamCast.transform);

		// Projectile wraps Skill's result, so one object holds the BaseSkill, the Rigidbody and
		// the trigger collider.
		GameObject cross = Projectile(Skill("Skill_Cross", 2f, 3f), 1f, false);
		CrossSkill crossSkill = cross.AddComponent<CrossSkill>();
		// This mask is built the same way as PlayerLayer, but for the Ground layer.
		crossSkill.groundLayer = 1 << LayerMask.NameToLayer("Ground");
		crossSkill.fx_cast = Fx("HitFx", cross.transform);
		crossSkill.fx_hitGround = Fx("HitFx", cross.transform);

		Projectile(Skill("Skill_EyeSlugger", 1f, 3f), 0.5f, true).AddComponent<EyeSluggerProjectile>().damageFx = Fx("HitFx", null);

		Skill("Skill_FatherCatch", 2f, 3f).AddComponent<FatherCatch>().radius = 2f;

		GameObject charge = Projectile(Skill("Skill_Charge", 2f, 4f), 1f, false);
		GomoraCharge gomora = charge.AddComponent<GomoraCharge>();
		gomora.fx_Charge = Fx("HitFx", charge.transform);
		gomora.fx_ChargeHit = Fx("HitFx", charge.transform);

		// Builds two networked prefabs that differ only in name and isStartMoveOnSpawn, which is
		// true for "Skill_Lightning" and false for "FireBall". Both have a 0.3 trigger and a
		// DamageInArea radius of 2.
		foreach (string ball in new[] { "Skill_Lightning", "FireBall" })
		{
			GameObject lightning = Projectile(Skill(ball, 2f, 5f), 0.3f, true);
			LightningBall lightningBall = lightning.AddComponent<LightningBall>();
			lightningBall.isStartMoveOnSpawn = ball == "Skill_Lightning";
			lightningBall.explodeFx = Fx("HitFx", lightning.transform);
			lightning.AddComponent<DamageInArea>().radius = 2f;
		}
		// This cast is a prefab of its own, apart from the loop's "FireBall". Its fx comes from Fx
		// under the same name.
		ZtonFireBallCast fireBall = Skill("Skill_FireBall", 2f, 3f).AddComponent<ZtonFireBallCast>();
		fireBall.castArmor = new PlayerArmor { type = PlayerArmor.PlayerArmorType.BREAKABLE, armorValue = 2 };
		fireBall.fireBallFx = Fx("FireBall", null);

		// With a damage of 0, RingPrison deals no base damage of its own.
		Skill("RingPrison", 0f, 2f).AddComponent<RingPrison>();
		Skill("Skill_RingPrison", 1f, 3f).AddComponent<RingPrisonCast>().fxPrisonStatus = Fx("RingPrison", null);
		// The same 0.3 is used for both the trigger radius and RingPrisonProjectile's radius.
		Projectile(Skill("Skill_RingProjectile", 1f, 3f), 0.3f, true).AddComponent<RingPrisonProjectile>().radius = 0.3f;
	}
}
