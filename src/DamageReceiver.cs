/*
 * Tracks hit points on a Rigidbody object and runs a one-time destruction sequence. ApplyDamage
 * subtracts damage, and on first reaching zero it increments the "enemiesdestroyed" PlayerPrefs
 * counter, starts any child particle emitter and schedules DelayedDetonate after detonationDelay.
 * Detonate then greys the material, pushes the body up, enables RotateObject, plays the audio and
 * detaches the emitter.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]

public class DamageReceiver : MonoBehaviour
{
    public float hitPoints = 100f;
    public float detonationDelay;
    public Transform explosion;

    UnityEngine.Color effectColor;
    UnityEngine.Color effectSpecColor;
    UnityEngine.Color effectEmissionColor;	

	
	void ApplyDamage(float damage)
	{
		// Once hit points are at or below zero, later damage is ignored, so the counter and the
		// detonation run only once.
		if (hitPoints <= 0)
			return; 

		hitPoints -= damage;
		
		if (hitPoints <= 0)
		{
			PlayerPrefs.SetInt("enemiesdestroyed", PlayerPrefs.GetInt("enemiesdestroyed") + 1);
			ParticleEmitter emitter = GetComponentInChildren<ParticleEmitter>();
			
			if (emitter){
				emitter.emit = true;
			}
			
			Invoke("DelayedDetonate", detonationDelay);
		}
	}
	

	
	void DelayedDetonate()
	{
		// BroadcastMessage calls Detonate on this object and on every child that defines it,
		// including this component's own Detonate.
		BroadcastMessage("Detonate");
	}
	
	void Detonate()
	{

		effectColor = new Color(0.585f, 0.585f, 0.585f);
		effectSpecColor = new Color(0.196f, 0.196f, 0.196f);
		effectEmissionColor = new Color(0f, 0f, 0f);
		
		transform.GetComponent<Renderer>().material.SetColor("_Color", effectColor);
		transform.GetComponent<Renderer>().material.SetColor("_SpecColor", effectSpecColor);
		transform.GetComponent<Renderer>().material.SetColor("_Emission", effectEmissionColor);
		
		gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up*2000);
		
		transform.GetComponent<RotateObject>().enabled = true;
		transform.GetComponent<AudioSource>().Play();
		ParticleEmitter emitter = GetComponentInChildren<ParticleEmitter>();
		
		if (emitter){
			emitter.emit = false;
			emitter.transform.parent = null;
		}
		

	}
}
