/*
 * Wraps an easing curve with a blend factor: delta passes the input to the type's own delta with
 * the chosen method, then mixes the result back toward the raw input by scale. Copies, default
 * values and paired get/set accessors let callers clone and retune an instance without rebuilding
 * it.
 */
using System;
using BraveTo.SunBurn;

namespace GameLibrary.Axe
{
    public class Easing
    {
        private EasingType type;
        private EasingMethod method;
        private float scale;

        public Easing()
            : this( Easings.In, Easings.Linear, 1.0f )
        {
        }

        public Easing( Easing e )
            : this( e.type, e.method, e.scale )
        {
        }

        public Easing( EasingType type, EasingMethod method ) 
            : this( type, method, 1.0f )
        {
        }

        public Easing( EasingType type, EasingMethod method, float scale )
        {
            this.type = type;
            this.method = method;
            this.scale = scale;
        }

        public float delta( float delta )
        {
            // The type performs the actual curve evaluation and receives the method as an
            // argument, so both must be set before any call.
            float f = type.delta( delta, method );
            // Scale 1 returns the pure eased value; otherwise the result is a linear mix, e.g.
            // scale 0.5, input 0.4 and eased 0.16 gives 0.5*0.16 + 0.5*0.4 = 0.28; scale 0 returns
            // the input unchanged.
            if ( scale != 1.0f )
                f = scale * f + ( 1.0f - scale ) * delta;
            return f;
        }

        #region Accessors

        /// <summary>
        /// Each property is a pair of same-named overloads: the parameterless one reads, the one
        /// taking a value writes.
        /// </summary>
        public EasingType Type()
        {
            return this.type;
        }

        public void Type( EasingType type )
        {
            this.type = type;
        }

        public EasingMethod Method()
        {
            return this.method;
        }

        public void Method( EasingMethod method )
        {
            this.method = method;
        }

        public float Scale()
        {
            return this.scale;
        }

        public void Scale( float scale )
        {
            this.scale = scale;
        }

        #endregion
    }
}
