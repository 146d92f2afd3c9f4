/*
 * Kills whatever touches this object through any collision or trigger callback, 3D or 2D. OnDetect
 * calls Boom on a DynamicObject and Die on a Life where present, then fires onKill and plays the
 * death sound. onKill and the sound run even when the other object has neither component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SuperKiller : MonoBehaviour {
    public Button.ButtonClickedEvent onKill;
    public AudioSource diedAudio;
    float originalPitch;
    float lastPlayTime;
    public float playDelay = 0.2f;
    public float randomPitchOffset = 0.5f;

    void Start()
    {
        if(diedAudio != null)
        {
            originalPitch = diedAudio.pitch;
        }
    }
    
    void OnCollisionEnter(Collision collision) 
    {
        OnDetect(collision.gameObject);        
    }
    
    void OnCollisionEnter2D(Collision2D collision) 
    {
        OnDetect(collision.gameObject);        
    }
    
    void OnTriggerEnter(Collider other) 
    {
        OnDetect(other.gameObject);        
    }
    
    void OnTriggerEnter2D(Collider2D other) 
    {
        OnDetect(other.gameObject);     
    }

    void OnDetect(GameObject gObject)
    {
        DynamicObject dynamic = gObject.GetComponent<DynamicObject>();
        if(dynamic != null)
        {
            dynamic.Boom();
        }
        Life life = gObject.GetComponent<Life>();
        if(life != null)
        {
            life.Die();
        }
        
        if(onKill != null)
        {
            onKill.Invoke();
        }

        PlayAudio();
    }

    void PlayAudio()
    {
        // Playback is throttled to once per playDelay seconds, so the first play needs Time.time
        // above playDelay. Pitch varies by up to half of randomPitchOffset either way: pitch 1
        // with an offset of 0.5 gives a value from 0.75 to 1.25.
        if(diedAudio != null && lastPlayTime + playDelay < Time.time)
        {
            lastPlayTime = Time.time;
            diedAudio.pitch = originalPitch + originalPitch * Random.Range(randomPitchOffset / -2f, randomPitchOffset / 2f);
            diedAudio.Play();
        }
    }
    
}
