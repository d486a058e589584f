/*
 * Serializable holder for one value of any type in Value; it can also be built empty.
 */
using System;

namespace Game.Data.CustomGroup
{
    [Serializable]
    public class CommonNoneObject
    {
        public object Value;
        public CommonNoneObject(object value)
        {
            Value = value;
        }

        public CommonNoneObject()
        {
        }
    }
}
