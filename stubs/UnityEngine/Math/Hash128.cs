// Stand-in for Unity's Hash128: a value type that compares by its parts.
namespace UnityEngine
{
    public struct Hash128
    {
        public ulong u64_0;
        public ulong u64_1;

        /// <summary>A hash of all zeros is the invalid one.</summary>
        public bool isValid => u64_0 != 0 || u64_1 != 0;
    }
}
