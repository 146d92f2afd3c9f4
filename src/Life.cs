/*
 * Tracks armor and health for an object and handles its death. Die detaches the configured 3D and
 * 2D parts as loose physics bodies, records their earlier state, plays effects and locks the
 * engine. It then enables DiedEvent to start the respawn flow. Alive, run from Start and Respawn,
 * puts the recorded parts back, unlocks the engine and disables DiedEvent. Damage and AddHeal move
 * points between armor and health.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class Life : MonoBehaviour
{

    /// <summary>
    /// Holds one detached part's parent, local pose, kinematic flag and collider flag as they were
    /// before death, so Rebuild can restore them.
    /// </summary>
    private class HistoryItem
    {

        public GameObject collider;
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public bool wasKinematic;
        public bool wasColliderEnabled;

        public HistoryItem(GameObject collider, Transform parent, Vector3 localPosition, Quaternion localRotation)
        {
            this.collider = collider;
            this.parent = parent;
            this.localPosition = localPosition;
            this.localRotation = localRotation;

            if (collider.GetComponent<Rigidbody>() != null)
            {
                // When an object has both a Rigidbody and a Rigidbody2D, the 2D value, read later,
                // is the one kept. The same holds for the collider flag.
                wasKinematic = collider.GetComponent<Rigidbody>().isKinematic;
            }
            if (collider.GetComponent<Rigidbody2D>() != null)
            {
                wasKinematic = collider.GetComponent<Rigidbody2D>().isKinematic;
            }
            if (collider.GetComponent<Collider>() != null)
            {
                wasColliderEnabled = collider.GetComponent<Collider>().enabled;
            }
            if (collider.GetComponent<Collider2D>() != null)
            {
                wasColliderEnabled = collider.GetComponent<Collider2D>().enabled;
            }
        }
    }

    public Collider[] removebleColliders;
    public Collider2D[] removebleColliders2D;

    public AudioSource boomAudio;

    public ParticleSystem boom;

    public float maxHeal = 100;
    public float maxArmor = 100;
    public float heal = 100;
    public float armor = 100;

    public DiedEvent diedEvent;

    public bool god = false;


    /// <summary>
    /// This is filled by Detach during Die and emptied by Rebuild.
    /// </summary>
    private ArrayList history = new ArrayList();

    /// <summary>
    /// This guards Die so a second call before Alive does nothing.
    /// </summary>
    private bool wasDied = false;

    private PlayerEngine engine;

    private DontGoThroughThings dontGoThroughThings;


    void Awake()
    {
        engine = GetComponent<PlayerEngine>();
        dontGoThroughThings = GetComponent<DontGoThroughThings>();
    }

    void Start()
    {
        Alive();
    }

    void Alive()
    {
        wasDied = false;
        // Rebuild restores the parts before the engine is unlocked, so the body is whole when
        // control returns.
        Rebuild();
        if (engine != null)
        {
            engine.Stop();
            engine.SetLock(false);
        }
        if (diedEvent != null)
        {
            diedEvent.enabled = false;
        }
        UpdateGUI();

        if (dontGoThroughThings != null)
        {
            dontGoThroughThings.enabled = true;
        }
    }

    void Rebuild()
    {
        for (int i = 0; i < history.Count; i++)
        {
            HistoryItem item = (HistoryItem)history[i];

            // The parent is restored first because the saved position and rotation are local to
            // it.
            item.collider.transform.parent = item.parent;

            item.collider.transform.localPosition = item.localPosition;
            item.collider.transform.localRotation = item.localRotation;
            if (item.collider.GetComponent<Rigidbody>() != null)
            {
                item.collider.GetComponent<Rigidbody>().isKinematic = item.wasKinematic;
            }
            if (item.collider.GetComponent<Rigidbody2D>() != null)
            {
                item.collider.GetComponent<Rigidbody2D>().isKinematic = item.wasKinematic;
            }
            if (item.collider.GetComponent<Collider>() != null)
            {
                item.collider.GetComponent<Collider>().enabled = item.wasColliderEnabled;
            }
            if (item.collider.GetComponent<Collider2D>() != null)
            {
                item.collider.GetComponent<Collider2D>().enabled = item.wasColliderEnabled;
            }
        }

        // Clearing here means the next death records a fresh state.
        history.Clear();
    }

    public void Respawn()
    {
        wasDied = false;
        heal = maxHeal;
        armor = maxArmor;
        Alive();
        if (diedEvent != null)
        {
            diedEvent.enabled = false;
        }
    }

    public void Damage(float damage)
    {
        // In god mode no points are lost, but heal is still checked. Die returns at once for god.
        if (!god)
        {
            // Armor takes damage first, and the overflow reaches health. Example: armor 10 and
            // damage 25 give armor -15, then heal 100 drops to 85 and armor becomes 0.
            if (armor > 0)
            {
                armor -= damage;
                if (armor < 0)
                {
                    heal += armor;
                    armor = 0;
                }
            }
            else
            {
                heal -= damage;
            }
        }
        if (heal <= 0)
        {
            Die();
        }
        else
        {
            UpdateGUI();
        }
    }

    void Detach(Collider removebleCollider)
    {
        // A HingeJoint is looked up first, then any Joint. Zero break limits make it give way on
        // the next physics step.
        Joint joint = removebleCollider.GetComponent<HingeJoint>();
        if (joint == null)
        {
            joint = removebleCollider.gameObject.GetComponent<Joint>();
        }
        if (joint != null)
        {
            joint.breakForce = 0;
            joint.breakTorque = 0;
        }
        // The state is recorded before reparenting so Rebuild can return the part to its old
        // parent and pose.
        history.Add(new HistoryItem(removebleCollider.gameObject,
                                               removebleCollider.gameObject.transform.parent,
                                               removebleCollider.gameObject.transform.localPosition,
                                               removebleCollider.gameObject.transform.localRotation));
        removebleCollider.gameObject.transform.parent = gameObject.transform;
        // Each entry in removebleColliders needs a Rigidbody, because it is used here without a
        // null check.
        removebleCollider.GetComponent<Rigidbody>().useGravity = true;
        removebleCollider.GetComponent<Rigidbody>().isKinematic = false;
        removebleCollider.enabled = true;
    }

    void Detach(Collider2D removebleCollider)
    {
        history.Add(new HistoryItem(removebleCollider.gameObject,
                                               removebleCollider.gameObject.transform.parent,
                                               removebleCollider.gameObject.transform.localPosition,
                                               removebleCollider.gameObject.transform.localRotation));
        // Each entry in removebleColliders2D needs a Rigidbody2D.
        removebleCollider.gameObject.transform.parent = gameObject.transform;
        removebleCollider.GetComponent<Rigidbody2D>().isKinematic = false;
        removebleCollider.enabled = true;
    }

    public void Die()
    {
        if (god || wasDied)
        {
            return;
        }
        wasDied = true;
        if (dontGoThroughThings != null)
        {
            dontGoThroughThings.enabled = false;
        }

        armor = 0;
        heal = 0;
        UpdateGUI();

        foreach (Collider collider in removebleColliders)
        {
            Detach(collider);
        }

        foreach (Collider2D collider in removebleColliders2D)
        {
            Detach(collider);
        }


        if (boom != null)
        {
            boom.Play();
        }
        if (boomAudio != null)
        {
            boomAudio.Play();
        }
        if (engine != null)
        {
            engine.Stop();
            engine.SetLock(true);
        }

        // The reference is cleared after playing, so the particle effect plays on the first death
        // only.
        boom = null;

        // Enabling DiedEvent runs its OnEnable, which starts the respawn or restart flow.
        if (diedEvent != null)
        {
            diedEvent.enabled = true;
        }
    }

    void UpdateGUI()
    {

    }

    public bool IsAlive()
    {
        return heal > 0f;
    }

    /// <summary>
    /// Healing beyond maxHeal spills into armor, capped at maxArmor. Example: heal 90, max 100 and
    /// newHeal 30 give heal 100 and armor +20. A negative value lowers heal and never touches
    /// armor.
    /// </summary>
    public void AddHeal(float newHeal)
    {
        heal += newHeal;
        if (heal > maxHeal)
        {
            newHeal = heal - maxHeal;
            heal = maxHeal;
        }
        else
        {
            newHeal = 0f;
        }
        if (newHeal > 0f)
        {
            armor += newHeal;
            armor = Mathf.Min(armor, maxArmor);
        }
        UpdateGUI();
    }
}
