/*
 * Narrows the hash-checked store to ints and adds an increment that clamps at zero, so 3 plus -5
 * stores 0.
 */
using Unity.Mathematics;

namespace Framework.Utils
{
    [FJson.Core.FSerializeBaseClass]
    public class ENumber : EData<int>
    {
        public ENumber(ENumber other) : base(other)
        {
        }

        public ENumber(int value = 0) : base(value)
        {
        }

        public ENumber() : base(0)
        {
        }

        public void Add(int value)
        {
            Write(math.max((Read + value), 0));
        }
    }
}
