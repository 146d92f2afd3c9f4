/*
 * Keeps particles moving while time is nearly stopped by stepping the system manually with
 * unscaled frame time.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class UnscaledTimeParticleSystem : MonoBehaviour
{
	private ParticleSystem particle;

	private void Start()
	{
		particle = GetComponent<ParticleSystem>();
	}

	private void Update()
	{
		// Below 0.01 the scaled update barely advances, so manual simulation takes over.
		if (Time.timeScale < 0.01f)
		{
			particle.Simulate(Time.unscaledDeltaTime, true, false);
		}
	}
}
