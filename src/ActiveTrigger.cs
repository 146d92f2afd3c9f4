/*
 * Switches a set of objects between active and dormant as things enter or leave this object's
 * trigger, 3D or 2D. Awake collects every Rigidbody2D and ParticleSystem under the listed objects
 * (and, if deactivateChildren is set, under the direct children) into two lists. Activate toggles
 * physics simulation from those lists and pauses or resumes the particles. With forceDeactive it
 * also calls SetActive. Enter and Exit fire the UnityEvents and then call Activate. Start can
 * queue an initial Activate(false), which any Enter or Exit cancels.
 */
using UnityEngine;
using System.Collections.Generic;
using HeavyDutyInspector;
using UnityEngine.Events;
using System;
using UniRx;


public class ActiveTrigger : MonoBehaviour 
{
	public bool activationObjectsOff = true;
	
	public bool deactivateChildren;
	
	[ReorderableArray(true)]
	public GameObject [] activationObjects;
	public UnityEvent enter;
	public UnityEvent exit;
	public UnityEvent always;
	
	[Space]
	public bool forceDeactive;
	
	List<Rigidbody2D> cachedRigidbodies;
	
	/// <summary>
	/// Remembers whether a particle system was playing, so reactivation only restarts the ones that
	/// were running when they were paused.
	/// </summary>
	class ParticleSystemCache{
		public ParticleSystem particleSystem;
		public bool isPlaying;
		
		public ParticleSystemCache(ParticleSystem particleSystem)
		{
			this.particleSystem = particleSystem;
			isPlaying = particleSystem.isPlaying;
		}
	}
	
	List<ParticleSystemCache> cachedParticleSystems;
	
	void OnTriggerEnter(Collider other) 
	{
		Enter(other.gameObject);
	}
	
	void OnTriggerEnter2D(Collider2D other) 
	{
		Enter(other.gameObject);
	}
	
	void OnTriggerExit(Collider other) 
	{
		Exit(other.gameObject);
	}
	
	void OnTriggerExit2D(Collider2D other) 
	{
		Exit(other.gameObject);
	}
	
	void Awake () 
	{
		InitCache();
	}
	
	void Start () 
	{
		if(activationObjectsOff)
		{
			// Defers the initial Activate(false) through UniRx and delivers it on the main thread.
			// The handle is kept so that Enter or Exit can cancel it, which stops it from
			// switching things off after an Enter.
			disposable = Observable.Start(()=>new WaitForEndOfFrame())
				.ObserveOnMainThread()
				.Subscribe(u =>
				           {
				Activate(false);
			});
		} 
	}
	IDisposable disposable;

	void CancelDisposable()
	{
		if(disposable != null)
		{
			disposable.Dispose();
		}
	}

	void InitCache()
	{
		cachedRigidbodies = new List<Rigidbody2D>();
		cachedParticleSystems = new List<ParticleSystemCache>();
		
		foreach (var activationObject in activationObjects) 
        {
			AddToCache(activationObject);
        }
		
		// Children are read only once, here. Ones added later are missing from the caches, though
		// the forceDeactive loop in Activate still reaches them.
		if(deactivateChildren)
		{
			for(int i=0; i < transform.childCount; i ++)
			{
				AddToCache(transform.GetChild(i).gameObject);
			}
		}
	}
	
	void AddToCache(GameObject gObject)
	{
		if(gObject != null)
		{
			cachedRigidbodies.AddRange(gObject.GetComponentsInChildren<Rigidbody2D>(true));
			Array.ForEach(gObject.GetComponentsInChildren<ParticleSystem>(true), p=>cachedParticleSystems.Add(new ParticleSystemCache(p)));
			
		}
	}
	
	public virtual void Enter(GameObject other)
	{
		CancelDisposable();

		if(enter != null)
		{
			enter.Invoke();
		}
		if(always != null) 
		{
			always.Invoke();
		}
		Activate(true);
	}
	
	public virtual void Exit(GameObject other)
	{
		CancelDisposable();
		if(exit != null)
		{
			exit.Invoke();
		}
		if(always != null)
		{
			always.Invoke();
		}
		Activate(false);
	}
	
	void Activate(bool value)
	{
		cachedRigidbodies.ForEach(r=>{
			if(r.simulated != value)
			{
				r.simulated = value;
			}
		});
		
		cachedParticleSystems.ForEach(p=>{
			if(value)
			{
				if(p.isPlaying)
				{
					p.particleSystem.Play();
				}
			}
			else{
				// The playing state is captured at each deactivation, so a system that stopped on
				// its own stays stopped on the next Activate(true).
				p.isPlaying = p.particleSystem.isPlaying;
				if(p.isPlaying)
				{
					p.particleSystem.Pause();
				}
			}
		});
		
		if(forceDeactive)
		{
			foreach (var activationObject in activationObjects) 
			{
				activationObject.SetActive(value);
			}
			
			if(deactivateChildren)
			{
				for(int i=0; i < transform.childCount; i ++)
				{
					transform.GetChild(i).gameObject.SetActive(value);
				}
			}
		}
	}
}
