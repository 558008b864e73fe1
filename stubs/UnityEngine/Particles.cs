// Plain stand-in for particles: a particle system holds what is set on it and emits nothing, so it is
// never playing.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        public bool loop { get; set; } = true;
        public bool isPlaying { get { return false; } }
        public void Play() { }
        public void Play(bool withChildren) { }
    }
}
