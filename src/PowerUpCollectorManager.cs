/*
 * Reacts to pickup messages only when the collector is the local player. Each handler plays the
 * matching collection effect on the collector. The health and mana handlers also raise Hp or Mp by
 * the character's orb value when its photon view is owned locally.
 */
using UnityEngine;

public class PowerUpCollectorManager : MonoBehaviour {
	
	public SpecialFx fx_collectCoin;
	public SpecialFx fx_collectHeal;
	public SpecialFx fx_collectMana;
	
	void Start () {
	
	}
	
	void OnGetCoin(Transform collector)
	{
		if(collector == GameManager.localPlayer)
		{
			fx_collectCoin.spawnTarget = collector;
			StartCoroutine(fx_collectCoin.Spawn());
		}
	}
	
	void OnGetHelth(Transform collector)
	{
		if(collector == GameManager.localPlayer)
		{
			fx_collectHeal.spawnTarget = collector;
			StartCoroutine(fx_collectHeal.Spawn());
			
			PlayerControl pc = collector.GetComponent<PlayerControl>();
			if(pc.photonView.isMine)
			{
				pc.DoSetHp(pc, pc.Hp + pc.charStat.HpOrb);
			}
		}
	}
	
	void OnGetMana(Transform collector)
	{
		if(collector == GameManager.localPlayer)
		{
			fx_collectMana.spawnTarget = collector;
			StartCoroutine(fx_collectMana.Spawn());
			
			PlayerControl pc = collector.GetComponent<PlayerControl>();
			if(pc.photonView.isMine)
			{
				pc.DoSetMp(pc, pc.Mp + pc.charStat.MpOrb);
			}
		}
	}
}
