/*
 * Float counterpart of ENumber: the value sits in the hash-checked store, and Add clamps the sum
 * at zero, so 1.5 plus -2 stores 0.
 */
using System;
using FJson.Core;
using Unity.Mathematics;

namespace Framework.Utils
{
    [Serializable]
    [FSerializeBaseClass]
    public class ESingleNumber : EData<float>
    {

        public ESingleNumber() : base(0f)
        {
        }

        public ESingleNumber(float value = 0) : base(value)
        {
        }

        public void Add(float value)
        {
            Write(math.max((Read + value), 0));
        }
    }
}
