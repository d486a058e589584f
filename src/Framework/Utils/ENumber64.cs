/*
 * Keeps a long in EData's hash-checked storage, and Add reads, sums and writes back, so once the
 * check fails Add changes nothing.
 */
using System;
using FJson.Core;
using Unity.Mathematics;

namespace Framework.Utils
{
    [FSerializeBaseClass]
    [Serializable]
    public class ENumber64 : EData<long>
    {
        /// <summary>
        /// The copy keeps the source's code and hash, so it passes or fails the check just as the
        /// source does.
        /// </summary>
        public ENumber64(ENumber64 other) : base(other)
        {
        }

        public ENumber64(long value = 0) : base(value)
        {
        }

        public ENumber64() : base(0)
        {
        }

        public void Add(long value)
        {
            // Clamps at zero, so the total never drops below 0.
            Write(math.max((Read + value), 0));
        }
    }
}
