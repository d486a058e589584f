// Stand-in for Unity's ParticleSystem: play state only; nothing is simulated.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        /// <summary>Leaves the system paused at time t, as Unity does.</summary>
        public void Simulate(float t, bool withChildren, bool restart) => isPlaying = false;

        private MinMaxGradient _startColor = new MinMaxGradient(Color.white);

        public MainModule main => new MainModule(this);

        /// <summary>The main module writes through to its system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) => _system = system;

            public MinMaxGradient startColor
            {
                get => _system._startColor;
                set => _system._startColor = value;
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) => this.color = color;
        }
    }
}
