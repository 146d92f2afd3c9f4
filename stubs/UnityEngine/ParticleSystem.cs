// Stand-in for Unity's UnityEngine.ParticleSystem. No particles: it keeps whether it is playing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }

        // Unity fast-forwards the system by t seconds and leaves it paused.
        public void Simulate(float t, bool withChildren, bool restart) { isPlaying = false; }
    }
}
