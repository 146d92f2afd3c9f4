/*
 * Runs its inherited animation when a 2D joint on this object or any of its descendants breaks.
 * Awake walks the hierarchy and attaches a listener component to each object that has a joint, and
 * that listener forwards the break message back here.
 */
using UnityEngine;

public class OnJoint2DBreak : AnimateObjects
{
    protected override void Awake(){
        base.Awake();
        RecursiveAddListeners(transform);
    }

    void RecursiveAddListeners(Transform transform)
    {       
        // Objects without a Joint2D pass null here, and AddListener skips them.
        AddListener(transform.GetComponent<Joint2D>());
        foreach(Transform child in transform)
        {
            RecursiveAddListeners(child);
        }        
    }

    void AddListener(Joint2D joint)
    {
        if(joint)
        {            
            var listener = joint.gameObject.AddComponent<OnJoint2DBreakListener>();
            listener.onBreak += (Joint2D brokenJoint) => {                
                ExecuteAnimation();
            };
        }                
    }

    class OnJoint2DBreakListener : MonoBehaviour
    {
        public delegate void OnBreak(Joint2D brokenJoint);
        public OnBreak onBreak;
        
        void OnJointBreak2D(Joint2D brokenJoint)
        {            
            if(onBreak != null)
            {
                onBreak.Invoke(brokenJoint);
            }
        }
    }
}
