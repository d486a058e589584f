// Stand-in for Unity's Hash128: a value type that compares by its parts.
namespace UnityEngine
{
    public struct Hash128
    {
        public ulong u64_0;
        public ulong u64_1;
    }
}
