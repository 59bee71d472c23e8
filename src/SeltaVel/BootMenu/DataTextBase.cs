/*
 * Base for text elements. It keeps the string passed at construction, returns it from ToString,
 * and leaves Spawn to each subclass.
 */
using UnityEngine;

namespace SeltaVel.BootMenu
{
    public abstract class DataTextBase : IDataElement
    {
        public readonly string Text;

        public abstract void Spawn(RectTransform content);
        
        protected DataTextBase(string toString)
        {
            Text = toString;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
