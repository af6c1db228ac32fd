/*
 * Declares the contract for a wrapper around a value of type T that can be read, set, copied,
 * blended, scaled, measured and cloned.
 */
using System;
using System.Linq;

namespace GameLibrary.Axe
{
    public interface Attribute<T>
    {
        bool IsEqual(T value);
        T Get();
        void Set(T value);
        void Update(T target);
        void Copy(T from, T to);
        void Interpolate(T start, T end, float delta);
        void Add(T value, float delta);
        void Mul(T value);
        void Scale(float d);
        float Distance(T to);
        T Clone();
        Attribute<T> Create();
    }
}
