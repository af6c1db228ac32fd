/*
 * Declares a path that sets an attribute's value for a given delta.
 */
using System;

namespace GameLibrary.Axe
{
    public interface Path<T>
    {
        void Set(Attribute<T> subject, float delta);
    }
}
