/*
 * Reacts to trigger entries by the other object's tag. Obstacle tags cost 10 speed, record a hit
 * and flag the coyote unless it is invincible, and they always shake the camera, spawn an effect,
 * play a sound, retag the object and hide it. Roadblock tags cost 20 speed and record a hit unless
 * invincible. Pickup tags record the pickup, destroy the object and start a power-up. Untagged or
 * unknown tags do nothing.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour
{
	/// <summary>
	/// Walks children before the parent and disables only renderers, so the obstacle stays in the
	/// scene with its colliders; objects without a renderer are skipped.
	/// </summary>
	void HideObstacle (GameObject aObj)
	{
		for(int i = 0; i < aObj.transform.GetChildCount(); i++)
		{
			HideObstacle(aObj.transform.GetChild(i).gameObject);
		}
		if(aObj.renderer != null)
		{
			aObj.renderer.enabled = false;
		}
	}
	
	void OnTriggerEnter(Collider coll)
	{
		// Read once per entry; invincibility skips obstacle penalties but not their effects, and
		// it skips roadblocks entirely.
		bool lIsInvincible = GameManager.GetInstance().GetCoyoteManager().IsInvincible();
		switch(coll.gameObject.tag)
		{
		//OBSTACLE
		case "TNTObs":
			
			if (!lIsInvincible)
			{
				GameManager.GetInstance().GetRoadManager().AffectCurrentSpeed(-10);
				StatsManager.ObstacleHit();
				GameManager.GetInstance().GetCoyoteManager().CoyoteIsHit();
			}
			// TNT uses strength 1300 where other obstacles use 1100. With CameraManager's shake
			// divisor of 1500 − strength, that is 200 against 400, twice the jitter.
			GameManager.GetInstance().GetCameraManager().CameraShake(0.5f, 1300);
			// After retagging, later trigger entries with this obstacle fall through the switch,
			// so it can only be hit once even though its collider remains.
			coll.gameObject.tag = "Untagged";
			// The effect is spawned on the obstacle with a zero offset before the obstacle's
			// renderers are hidden.
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FXDatabase.FX.TNT, coll.gameObject, new Vector3(0,0,0), false);
			HideObstacle(coll.gameObject);
			SoundFXManager.GetInstance().PlayHitSound();
            break;
		
		case "BearTrapObs":
			
			if (!lIsInvincible)
			{
				GameManager.GetInstance().GetRoadManager().AffectCurrentSpeed(-10);
				StatsManager.ObstacleHit();
				GameManager.GetInstance().GetCoyoteManager().CoyoteIsHit();
			}
			coll.gameObject.tag = "Untagged";
			GameManager.GetInstance().GetCameraManager().CameraShake(0.5f, 1100);
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FXDatabase.FX.BEAR_TRAP, coll.gameObject, new Vector3(0,0,0), false);
			HideObstacle(coll.gameObject);
			SoundFXManager.GetInstance().PlayHitSound();
			break;
			
		case "CactusObs":
			
			if (!lIsInvincible)
			{
				GameManager.GetInstance().GetRoadManager().AffectCurrentSpeed(-10);
				StatsManager.ObstacleHit();
				GameManager.GetInstance().GetCoyoteManager().CoyoteIsHit();
			}
			coll.gameObject.tag = "Untagged";
			GameManager.GetInstance().GetCameraManager().CameraShake(0.5f, 1100);
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FXDatabase.FX.CACTUS, coll.gameObject, new Vector3(0,0,0), false);
			HideObstacle(coll.gameObject);
			SoundFXManager.GetInstance().PlayHitSound();
			break;
			
		case "RockObs":
			
			if (!lIsInvincible)
			{
				GameManager.GetInstance().GetRoadManager().AffectCurrentSpeed(-10);
				StatsManager.ObstacleHit();
				GameManager.GetInstance().GetCoyoteManager().CoyoteIsHit();
			}
			coll.gameObject.tag = "Untagged";
			GameManager.GetInstance().GetCameraManager().CameraShake(0.5f, 1100);
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FXDatabase.FX.ROCK_OBS, coll.gameObject, new Vector3(0,0,0), false);
			HideObstacle(coll.gameObject);
			SoundFXManager.GetInstance().PlayHitSound();
			break;
			
		case "PianoObs":
			
			if (!lIsInvincible)
			{
				GameManager.GetInstance().GetRoadManager().AffectCurrentSpeed(-10);
				StatsManager.ObstacleHit();
				GameManager.GetInstance().GetCoyoteManager().CoyoteIsHit();
			}
			coll.gameObject.tag = "Untagged";
			GameManager.GetInstance().GetCameraManager().CameraShake(0.5f, 1100);
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FXDatabase.FX.PIANO_OBS, coll.gameObject, new Vector3(0,0,0), false);
			HideObstacle(coll.gameObject);
			// The piano plays its own named sound in place of the shared hit sound.
			SoundFXManager.GetInstance().PlaySound("HitPiano");
            break;
			
		case "AnvilObs":
			
			if (!lIsInvincible)
			{
				GameManager.GetInstance().GetRoadManager().AffectCurrentSpeed(-10);
				StatsManager.ObstacleHit();
				GameManager.GetInstance().GetCoyoteManager().CoyoteIsHit();
			}
			coll.gameObject.tag = "Untagged";
			GameManager.GetInstance().GetCameraManager().CameraShake(0.5f, 1100);
			// The anvil reuses the rock obstacle's effect.
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FXDatabase.FX.ROCK_OBS, coll.gameObject, new Vector3(0,0,0), false);
			HideObstacle(coll.gameObject);
			SoundFXManager.GetInstance().PlayHitSound();
			break;
		
		
		//ROADBLOCK	
		case "Boulder":
		
			// Roadblocks are neither retagged nor hidden, so each new trigger entry with the same
			// object costs another 20 speed and records another hit.
			if (!lIsInvincible)
			{
				GameManager.GetInstance().GetRoadManager().AffectCurrentSpeed(-20);
				StatsManager.RoadblockHit();
			}
			break;
			
		case "Train":
			
			if (!lIsInvincible)
			{
				GameManager.GetInstance().GetRoadManager().AffectCurrentSpeed(-20);
				StatsManager.RoadblockHit();
			}
			break;
			
		case "MetalPanel":
			
			if (!lIsInvincible)
			{
				GameManager.GetInstance().GetRoadManager().AffectCurrentSpeed(-20);
				StatsManager.RoadblockHit();
			}
			break;
			
		case "RubberBand":
			
			if (!lIsInvincible)
			{
				GameManager.GetInstance().GetRoadManager().AffectCurrentSpeed(-20);
				StatsManager.RoadblockHit();
			}
			break;
				
		//POWERUPS
		case "Credit":
			StatsManager.CreditObtained();
			Object.Destroy(coll.gameObject);
			// Durations passed to the power-up manager: 0 for credits and fuel, 5 for speed and
			// mega boost, 10 for mini coyote and invincibility.
			PowerUpManager.GetInstance().AddActivePower(PowerUpManager.PowerType.CREDITS, 0f);
			// The credit effect is spawned on the rocket object, not on the pickup that was just
			// destroyed.
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FXDatabase.FX.CREDIT_PICKUP, GameManager.GetInstance().GetCoyoteManager().GetRocketObject(), new Vector3(0,0,0), true);
			SoundFXManager.GetInstance().PlaySound("CashCollect");
		break;
		
		case "SpeedBoost":
			StatsManager.SpeedBoostObtained();
			// Speed boost, mega boost, mini coyote and fuel spawn their effect on the rocket
			// through SpawnFX with the same extra arguments; the two boosts share one effect.
			GameManager.GetInstance().GetFXManager().SpawnFX((int)FXDatabase.FX.POWER_SPEED, GameManager.GetInstance().GetCoyoteManager().GetRocketObject(), new Vector3(0,0,0), true, false, 2);
			Object.Destroy(coll.gameObject);
			PowerUpManager.GetInstance().AddActivePower(PowerUpManager.PowerType.SPEED_BOOST, 5f);
		break;
		
		case "MegaBoost":
			StatsManager.MegaBoostObtained();
			GameManager.GetInstance().GetFXManager().SpawnFX((int)FXDatabase.FX.POWER_SPEED, GameManager.GetInstance().GetCoyoteManager().GetRocketObject(), new Vector3(0,0,0), true, false, 2);
			Object.Destroy(coll.gameObject);
			PowerUpManager.GetInstance().AddActivePower(PowerUpManager.PowerType.MEGA_BOOST, 5f);
		break;
		
		case "MiniCoyote":
			StatsManager.MiniCoyoteObtained();
			GameManager.GetInstance().GetFXManager().SpawnFX((int)FXDatabase.FX.POWER_MINI_COYOTE, GameManager.GetInstance().GetCoyoteManager().GetRocketObject(), new Vector3(0,0,0), true, false, 2);
			Object.Destroy(coll.gameObject);
			PowerUpManager.GetInstance().AddActivePower(PowerUpManager.PowerType.MINI_COYOTE, 10f);
		break;
		
		case "Invincibility":
			StatsManager.InvincibilityObtained();
			Object.Destroy(coll.gameObject);
			// Invincibility spawns no effect here, unlike the other pickups.
			PowerUpManager.GetInstance().AddActivePower(PowerUpManager.PowerType.INVINCIBILITY, 10f);
		break;
		
		case "Fuel":
			StatsManager.FuelObtained();
			GameManager.GetInstance().GetFXManager().SpawnFX((int)FXDatabase.FX.POWER_FUEL, GameManager.GetInstance().GetCoyoteManager().GetRocketObject(), new Vector3(0,0,0), true, false, 2);
			Object.Destroy(coll.gameObject);
			PowerUpManager.GetInstance().AddActivePower(PowerUpManager.PowerType.BARREL_OF_FUEL, 0f);
		break;
		}
	}	
}
