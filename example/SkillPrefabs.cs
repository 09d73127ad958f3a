// The special skills as prefabs: what a SpecialFx spawns when a fighter's special fires.
using UnityEngine;

public static partial class Scenes
{
	static GameObject Skill(string name, float damage, float destroyTime)
	{
		GameObject skill = Effect(name, destroyTime);
		BaseSkill baseSkill = skill.AddComponent<BaseSkill>();
		baseSkill.baseDamage = damage;
		baseSkill.cooldown = 5f;
		baseSkill.useMp = 5f;
		return skill;
	}

	static int PlayerLayer { get { return 1 << LayerMask.NameToLayer("Player"); } }

	static void SkillPrefabs()
	{
		GameObject explode = Skill("Skill_Explode", 3f, 3f);
		TaroExplode taro = explode.AddComponent<TaroExplode>();
		taro.hitFx = Fx("HitFx", null);
		taro.explodeObject = Obj("Explosion", explode);
		Obj("Flame", taro.explodeObject).AddComponent<ParticleEmitter>();

		GameObject projectile = Effect("GuilotineProjectile", 1.5f);
		projectile.AddComponent<PhotonView>();
		projectile.AddComponent<Rigidbody>();
		projectile.AddComponent<SphereCollider>().isTrigger = true;
		projectile.AddComponent<GuilotineProjectile>().damageFx = Fx("HitFx", null);
		GameObject guilotine = Skill("Skill_Guilotine", 2f, 2f);
		guilotine.AddComponent<PhotonView>();
		guilotine.AddComponent<GuilotineCast>().guilotineProjectile = projectile.GetComponent<GuilotineProjectile>();

		GameObject beam = Skill("Skill_Beam", 1f, 2f);
		BeamAttack2 beam2 = beam.AddComponent<BeamAttack2>();
		beam2.targetNode = Obj("BeamEnd", beam).transform;
		beam2.beamRenderer = Obj("BeamMesh", beam).AddComponent<SkinnedMeshRenderer>();
		beam2.hitFx = Fx("HitFx", null);
		beam2.layer = PlayerLayer;
	}
}
