/*
 * Turns damage and skill messages that involve the local player into camera shake, zoom and
 * time-scale effects. When the local player deals damage, a kill that is the last of its wave gets
 * the full death effect and a hit that leaves the target alive gets a light shake. When the local
 * player takes damage, only hits with a nonzero downType react. OnSpecial runs the skill zoom at
 * most once per interval, and OnToTitle restores normal time.
 */
using UnityEngine;

public class HitDirector : MonoBehaviour {
	
	public CameraMotion cameraMotion;
	public TimeScaleControl timeControl;
	
	public PlayerWaveSpawn playerWaveSpawn;
	
	public float normalHitShake = 0.05f;
	public float normalHitShakeDuration = 0.1f;
	
	public float hardHitShake = 0.1f;
	public float hardHitShakeDuration = 0.1f;
	
	public AnimationCurve normalHitCurve;
	public AnimationCurve hardHitCurve;
	
	public float dieHitShake = 0.1f;
	public float dieHitShareDuration = 0.1f;
	
	public AnimationCurve dieHitCurve;
	
	public float dieHitZoomFov = 10f;
	public float dieHitZoomDuration =1f;
	
	public GoEaseType dieHitZoomInEase;
	public GoEaseType dieHitZoomOutEase;
	
	// skill setting
	public AnimationCurve skillCurve;
	public float skillFov = 25f;
	public float skillDuration = 1f;
	
	public GoEaseType skillZoomInEase;
	public GoEaseType skilZoomOutEase;
	
	public float skillZoomInDuration = 0.3f;
	public float skilZoomOutDuration = 0.1f;	
	
	/// <summary>
	/// Starts at 0, so the first skill effect fires only once Time.time reaches the interval.
	/// </summary>
	private float hard_die_skil_active_TimeStamp;
	public float hard_die_skil_active_interval = 4f;
	
	
	
	void OnDamage(DamageMessage msg)
	{
		if(msg.dealer.myTransform==GameManager.localPlayer)
		{
			// A kill that is not the last of its wave gets no effect at all.
			if(msg.restHp <= 0)
			{
				if(playerWaveSpawn.IsLastOfWave(msg.receiver))
				{
					cameraMotion.Zoom(dieHitZoomFov,dieHitZoomDuration,0.3f,dieHitZoomInEase,1f,dieHitZoomOutEase);
					cameraMotion.Shake(Vector3.one*dieHitShake,dieHitShareDuration);
					timeControl.SetTimeScale(dieHitCurve,true);
				}
				
			}else
			{
				cameraMotion.Shake(Vector3.one*normalHitShake,normalHitShakeDuration);
			}
			
		}else if(msg.receiver.myTransform==GameManager.localPlayer)
		{
			// Hits on the local player with downType 0 produce no effect.
			if(msg.downType == 0)
			{
				return;
			}
			
			// A lethal hit with a negative downType fails this test and falls to the hard-hit
			// branch below.
			if(msg.restHp <= 0 && msg.downType > 0)
			{
				cameraMotion.Zoom(dieHitZoomFov,dieHitZoomDuration,0.3f,dieHitZoomInEase,1f,dieHitZoomOutEase);
				cameraMotion.Shake(Vector3.one*dieHitShake,dieHitShareDuration);
				timeControl.SetTimeScale(dieHitCurve,true);
			}
			else if(msg.downType != 0)
			{
				cameraMotion.Shake(Vector3.one*hardHitShake,hardHitShakeDuration);
				timeControl.SetTimeScale(hardHitCurve,true);
			}
			
		}
	}
	
	void OnSpecial(PlayerControl caster)
	{
		if(caster.myTransform==GameManager.localPlayer)
		{
			// Example: with interval 4, a skill at 10s blocks effects until 14s, and calls in
			// between are ignored without moving the stamp.
			if(Time.time-hard_die_skil_active_TimeStamp>=hard_die_skil_active_interval)
			{
				hard_die_skil_active_TimeStamp = Time.time;
				timeControl.SetTimeScale(skillCurve,true);
				cameraMotion.Zoom(skillFov,skillDuration,skillZoomInDuration,skillZoomInEase,skilZoomOutDuration,skilZoomOutEase);
			}
		}
		
	}
	void OnToTitle()
	{
		timeControl.SetToNormal();
	}
}
