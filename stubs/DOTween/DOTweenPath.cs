// Stand-in for DOTween Pro's DOTweenPath component (Demigiant), not the real library: moves its transform
// from where it stood at Awake through the waypoints (straight segments, equal time each) over duration.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1;
        public List<Vector3> wps = new List<Vector3>();

        Vector3 origin;

        void Awake() => origin = transform.position;

        // Runs the path again from its start; fromHere shifts the whole path to start at the current position.
        public void DORestart(bool fromHere = false)
        {
            this.DOKill();
            if (wps.Count == 0) return;
            var offset = fromHere ? transform.position - origin : Vector3.zero;
            var points = new List<Vector3> { origin + offset };
            foreach (var wp in wps) points.Add(wp + offset);
            DOTween.To(this, () => 0f, p =>
            {
                float s = p * (points.Count - 1);
                int i = Mathf.Min(Mathf.FloorToInt(s), points.Count - 2);
                transform.position = points[i] + (points[i + 1] - points[i]) * (s - i);
            }, 1f, duration, DOTween.Lerp);
        }
    }
}
