// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): not the real library. The camera follows its
// targets without smoothing: each LateUpdate it moves (x, y; z kept) to the targets' influence-weighted mid point,
// between PreMoveUpdate and PostMoveUpdate. Durations of target changes are ignored (instant), so the camera is
// centred on its targets from the first frame whatever CenterTargetOnStart says. The parallax only keeps its root.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        private static ProCamera2D instance;
        private readonly List<Target> targets = new List<Target>();

        public static ProCamera2D Instance
        {
            get
            {
                if (!instance)
                    instance = FindObjectOfType<ProCamera2D>();
                return instance;
            }
        }

        public bool CenterTargetOnStart;
        public Action<float> PreMoveUpdate;
        public Action<float> PostMoveUpdate;

        private void Awake()
        {
            instance = this;
        }

        private void LateUpdate()
        {
            float x = 0, y = 0, h = 0, v = 0;
            foreach (var target in targets)
            {
                if (!target.transform)
                    continue;
                x += target.transform.position.x * target.influenceH;
                y += target.transform.position.y * target.influenceV;
                h += target.influenceH;
                v += target.influenceV;
            }
            if (h <= 0 && v <= 0)
                return;
            Vector3 position = transform.position;
            PreMoveUpdate?.Invoke(Time.deltaTime);
            MoveCameraInstantlyToPosition(new Vector2(h > 0 ? x / h : position.x, v > 0 ? y / v : position.y));
            PostMoveUpdate?.Invoke(Time.deltaTime);
        }

        public void RemoveAllCameraTargets(float duration = 0)
        {
            targets.Clear();
        }

        public void AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f)
        {
            targets.Add(new Target { transform = targetTransform, influenceH = targetInfluenceH, influenceV = targetInfluenceV });
        }

        public void MoveCameraInstantlyToPosition(Vector2 cameraPos)
        {
            transform.position = new Vector3(cameraPos.x, cameraPos.y, transform.position.z);
        }

        private struct Target
        {
            public Transform transform;
            public float influenceH, influenceV;
        }
    }

    public class ProCamera2DParallax : MonoBehaviour
    {
        public Vector3 RootPosition;
    }
}
