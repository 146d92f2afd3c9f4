// Stand-in for Unity's UnityEngine.Rendering enums used by renderers.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
    public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1 }
    public enum LightProbeUsage { Off = 0, BlendProbes = 1 }
}
