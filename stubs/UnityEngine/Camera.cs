// Stand-in for Unity's UnityEngine.Camera. Data only: Render() draws nothing.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main =>
            Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.gameObject.CompareTag("MainCamera"));

        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        public void Render() { }
    }
}
