/*
 * Decodes one reward-configuration record from a big-endian buffer: two integers, a name, fourteen
 * more integers, then two trailing strings. The trailing strings are an icon path and a
 * description. Strings carry a four-byte byte-count prefix ahead of their UTF-8 bytes. Fields must
 * be read in exactly this order, because each field's position depends on the lengths of the
 * strings before it. ReadBody returns the offset where the next record starts.
 */
using System;
using System.Text;
using YooAsset;

namespace Game
{
    /// <summary>
    /// Every property has a private setter, so an instance holds defaults (0 or null) until
    /// ReadBody has run.
    /// </summary>
    public class RofRewardConfigRow : IRofBase
    {
        public int ID { get; private set; }
        public int RewardType { get; private set; }
        public string Name { get; private set; }
        public int RarityId { get; private set; }
        public int DecorationType { get; private set; }
        public int DeltaAppearance { get; private set; }
        public int DeltaTaste { get; private set; }
        public int DeltaQuality { get; private set; }
        public int DeltaStorage { get; private set; }
        public int DeltaNutrition { get; private set; }
        public int EnvLightDelta { get; private set; }
        public int EnvTemperatureDelta { get; private set; }
        public int EnvHumidityDelta { get; private set; }
        public int EnvGravityDelta { get; private set; }
        public int EnvNutrientDelta { get; private set; }
        public int EnvRadiationDelta { get; private set; }
        public int EnvOxygenDelta { get; private set; }
        public string IconPath { get; private set; }
        public string Desc { get; private set; }

        /// <summary>
        /// The fixed part is nineteen four-byte fields (sixteen integers and three length
        /// prefixes), 76 bytes. Starting at 0 with Name 8, IconPath 12 and Desc 0 bytes, the method
        /// returns 96.
        /// </summary>
        public int ReadBody(byte[] rData, int nOffset)
        {
            // rData is modified in place on little-endian hosts by the swap, so a given record can
            // be decoded only once from the same array.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            ID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            RewardType = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strNameLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // A zero length leaves Name as an empty string. The prefix counts bytes, so a name of
            // three two-byte characters has a length of 6.
            Name = Encoding.UTF8.GetString(rData, nOffset, strNameLength);
            nOffset += strNameLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            RarityId = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            DecorationType = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // Deltas pass through an unchecked uint-to-int cast: stored bytes FF FF FF FB decode
            // as -5, so negative adjustments survive.
            DeltaAppearance = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            DeltaTaste = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            DeltaQuality = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            DeltaStorage = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            DeltaNutrition = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // The seven Env fields follow the five stat deltas directly, with no separator bytes
            // between them.
            EnvLightDelta = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            EnvTemperatureDelta = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            EnvHumidityDelta = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            EnvGravityDelta = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            EnvNutrientDelta = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            EnvRadiationDelta = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            EnvOxygenDelta = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // IconPath is taken as stored text; nothing here checks that it names a real asset.
            int strIconPathLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            IconPath = Encoding.UTF8.GetString(rData, nOffset, strIconPathLength);
            nOffset += strIconPathLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strDescLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // Desc ends the record. A length that runs past rData makes GetString throw after all
            // the earlier fields have been set.
            Desc = Encoding.UTF8.GetString(rData, nOffset, strDescLength);
            nOffset += strDescLength;
            return nOffset;
        }
    }
}
