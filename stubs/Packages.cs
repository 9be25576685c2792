// Stand-in for TextMesh Pro and URP's Volume, not them: the texts and the volume profile that the scripts set.
using System.Collections.Generic;
using System.Linq;

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
        public UnityEngine.Color color;
    }
}

namespace UnityEngine.Rendering
{
    public class Volume : Component
    {
        public VolumeProfile profile = new();
    }

    public class VolumeProfile
    {
        public readonly List<object> components = new();
        public bool TryGet<T>(out T component)
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    /// <summary>
    /// Unlike URP's, this keeps any value, with no clamping.
    /// </summary>
    public class ClampedFloatParameter
    {
        public float value;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class ChromaticAberration
    {
        public ClampedFloatParameter intensity = new();
    }
}
