// Stand-in for the Enchilada.Particles particle renderer: the types and members the game calls,
// keeping what they are given; emitting draws nothing.
using System.Collections.Generic;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Framework.Primitives;

namespace Enchilada.Particles
{
    public enum BlendMode
    {
        NonPremultiplied,
        Additive,
    }

    public enum BillboardStyle
    {
        PerspectiveAligned,
    }

    public enum TriggerMode
    {
        Burst,
    }

    public class ColorRange
    {
        public ColorRange(Color color) { Color = color; }
        public Color Color { get; private set; }
    }

    public class FloatRange
    {
        public FloatRange(float value) { Value = value; }
        public float Value { get; private set; }
    }

    public class Vector3Range
    {
        public Vector3Range(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }

        public Vector3 Min { get; private set; }
        public Vector3 Max { get; private set; }
    }

    public abstract class ParticleGenerator
    {
    }

    public abstract class ParticleModifier
    {
        protected ParticleModifier(float start, float end)
        {
            Start = start;
            End = end;
        }

        public float Start { get; private set; }
        public float End { get; private set; }
    }

    public class TriggerContext
    {
        public TriggerContext(int count) { Count = count; }
        public int Count { get; private set; }
    }

    public class ParticleEmitter
    {
        private readonly List<ParticleModifier> modifiers = new List<ParticleModifier>();

        public ParticleEmitter(string texturePath, ParticleGenerator generator, int life, float burstTime,
            BlendMode blendMode, BillboardStyle billboardStyle, int maxParticles)
        {
            TexturePath = texturePath;
            Generator = generator;
            Life = life;
            BurstTime = burstTime;
            BlendMode = blendMode;
            BillboardStyle = billboardStyle;
            MaxParticles = maxParticles;
        }

        public string TexturePath { get; private set; }
        public ParticleGenerator Generator { get; private set; }
        public int Life { get; private set; }
        public float BurstTime { get; private set; }
        public BlendMode BlendMode { get; private set; }
        public BillboardStyle BillboardStyle { get; private set; }
        public int MaxParticles { get; private set; }

        public ColorRange InitialColor { get; set; }
        public FloatRange InitialSize { get; set; }
        public Vector3Range InitialVelocity { get; set; }
        public int BurstQuantity { get; set; }
        public int BurstRate { get; set; }
        public TriggerMode Mode { get; set; }

        public void AddModifier(ParticleModifier modifier)
        {
            modifiers.Add(modifier);
        }
    }

    public class ParticleSystemManager : IManagerService
    {
        private readonly List<ParticleSystem> systems = new List<ParticleSystem>();

        public ParticleSystemManager(SceneInterface sceneInterface, bool enabled) { }

        internal void Add(ParticleSystem system)
        {
            systems.Add(system);
        }
    }

    public class ParticleSystem
    {
        private readonly List<ParticleEmitter> emitters = new List<ParticleEmitter>();

        public ParticleSystem(string name, int capacity)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void AddEmitter(ParticleEmitter emitter)
        {
            emitters.Add(emitter);
        }

        public void OnSubmittedToManager(ParticleSystemManager manager)
        {
            manager.Add(this);
        }

        public void Emit(ref Matrix world, int elapsedMilliseconds, TriggerContext context) { }
    }
}

namespace Enchilada.Particles.Generators
{
    public class PointGenerator : ParticleGenerator
    {
    }
}

namespace Enchilada.Particles.Modifiers
{
    public class Size2Modifier : ParticleModifier
    {
        public Size2Modifier(float start, float end) : base(start, end) { }
    }

    public class Alpha2Modifier : ParticleModifier
    {
        public Alpha2Modifier(float start, float end) : base(start, end) { }
    }
}
