/*
 * Turns a pickup object into a power-up. When the player touches it during play, it spawns a
 * pooled particle burst, plays a sound, and updates the shared flags, end times and counters in
 * GBL for its powerUpType. It also notifies the player by SendMessage and raises onPowerUpPickup
 * with the duration. End times are absolute, as Time.time plus the power-up length, so other code
 * can compare them with the clock. The pickup is then moved far away rather than destroyed.
 */
using UnityEngine;
using System.Collections;


public class PowerUpHit : MonoBehaviour
{
	/// <summary>
	/// Subscribers receive the length, in seconds, of the power-up just picked.
	/// </summary>
	public delegate void OnPowerUpPickup(float forTime);

	/// <summary>
	/// Being static, one subscription hears pickups from every PowerUpHit instance; it is null with
	/// no subscribers, hence the null checks before raising it.
	/// </summary>
	public static event OnPowerUpPickup onPowerUpPickup;

	public PowerUpType powerUpType;
	
	public enum PowerUpType
	{
		BOOST,
		INVISIBLE,
		MAGNET,
		DOUBLECOINS,
		SHIELD,
		GOLDENBOOTS,
		JETPACK
	}

	void OnTriggerEnter(Collider other)
	{
		if (!GBL.GAME_OVER && other.CompareTag("Player"))
		{		
			StartCoroutine(ParticleEffect());
			AudioController.Play("PowerUp");
			if (powerUpType == PowerUpType.MAGNET)
			{
				GBL.ACHIEVED_MAGNETS_POWER++;
				other.SendMessage("MagnetOn");
				GBL.MAGNET_OFF_TIME = Time.time + GBL.MAGNET_POWER_UP_TIME;
				GBL.IS_MAGNET_ON = true;
				if (onPowerUpPickup != null)
				{
					onPowerUpPickup(GBL.MAGNET_POWER_UP_TIME);
				}
			}
			else if (powerUpType == PowerUpType.BOOST)
			{
				other.SendMessage("BoostOn");				
				GBL.ACHIEVED_BOOST_POWER++;
				GBL.BOOST_OFF_TIME = Time.time + GBL.BOOST_POWER_UP_TIME;
				// Boost also grants invisibility for the same length: picked at Time.time 30 with
				// a 5 s boost, both end at 35.
				GBL.INVISIBLE_OFF_TIME = Time.time + GBL.BOOST_POWER_UP_TIME;
				GBL.IS_INVISIBLE_ON = true;
				GBL.IS_BOOST_ON = true;
				if (onPowerUpPickup != null)
				{
					onPowerUpPickup(GBL.BOOST_POWER_UP_TIME);
				}
			}
			else if (powerUpType == PowerUpType.INVISIBLE)
			{
				GBL.ACHIEVED_INVISIBLE_POWER++;
				other.SendMessage("InvisibleOn");
				GBL.INVISIBLE_OFF_TIME = Time.time + GBL.INVISIBLE_POWER_UP_TIME;
				GBL.IS_INVISIBLE_ON = true;
				if (onPowerUpPickup != null)
				{
					onPowerUpPickup(GBL.INVISIBLE_POWER_UP_TIME);
				}
			}
			else if (powerUpType == PowerUpType.DOUBLECOINS)
			{
				GBL.ACHIEVED_DOUBLECOINS_POWER++;
				GBL.DOUBLECOINS_OFF_TIME = Time.time + GBL.DOUBLECOINS_POWER_UP_TIME;
				GBL.IS_DOUBLECOINS_ON = true;
				if (onPowerUpPickup != null)
				{
					onPowerUpPickup(GBL.DOUBLECOINS_POWER_UP_TIME);
				}
			}
			else if (powerUpType == PowerUpType.GOLDENBOOTS)
			{
				GBL.ACHIEVED_GOLDENBOOTS_POWER++;
				GBL.GOLDENBOOTS_OFF_TIME = Time.time + GBL.GOLDENBOOTS_POWER_UP_TIME;
				GBL.IS_GOLDENBOOTS_ON = true;
				other.SendMessage("GoldenBootsOn");
				if (onPowerUpPickup != null)
				{
					onPowerUpPickup(GBL.GOLDENBOOTS_POWER_UP_TIME);
				}
			}
			else if (powerUpType == PowerUpType.SHIELD)
			{
				GBL.ACHIEVED_SHIELD_POWER++;
				// Shield sets a value instead of an end time and raises no onPowerUpPickup event.
				GBL.SHIELD_VALUE = GBL.SHIELD_OFF_VALUE;
				GBL.IS_SHIELD_ON = true;
			}
			else if (powerUpType == PowerUpType.JETPACK)
			{
				GBL.ACHIEVED_JETPACK_POWER++;
				other.GetComponent<NewPlayerTest>().jetPackToggle = true;
				if (onPowerUpPickup != null)
				{
					onPowerUpPickup(GBL.JETPACK_POWER_UP_TIME);
				}
			}
			GBL.POWERUP_USED++;
			// Moving the object away instead of deactivating it lets the ParticleEffect coroutine
			// keep running, since coroutines stop when their object is deactivated.
			transform.position = new Vector3(-10000, -10000, -10000);
		}
	}

	IEnumerator ParticleEffect()
	{
		// This runs before the pickup is moved away, so the particle appears at the old spot,
		// offset 2 along z and 0.5 up.
		Vector3 pos = this.transform.position;
		pos.z += 2f;
		pos.y += .5f;
		Transform particle = PoolManager.Pools["Particle"].Spawn(PoolManager.Pools["Particle"].prefabs["PowerUpParticle"], pos, this.transform.rotation);
		particle.particleSystem.Play();
		yield return new WaitForSeconds(.5f);
		particle.particleSystem.Stop();
		PoolManager.Pools["Particle"].Despawn(particle);
	}
}
