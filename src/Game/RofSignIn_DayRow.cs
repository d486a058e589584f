/*
 * Decodes one daily sign-in record from a big-endian buffer as nine four-byte integers in
 * declaration order. The record has no strings, so it always takes 36 bytes, and the returned
 * offset is the start plus 36.
 */
using System;
using YooAsset;

namespace Game
{
    /// <summary>
    /// Values are set only by ReadBody, through private setters.
    /// </summary>
    public class RofSignIn_DayRow : IRofBase
    {
        public int ID { get; private set; }
        public int DayIndex { get; private set; }
        public int BaseRewardType { get; private set; }
        public int BaseRewardId { get; private set; }
        public int BaseRewardAmount { get; private set; }
        public int AdRewardType { get; private set; }
        public int AdRewardId { get; private set; }
        public int AdRewardAmount { get; private set; }
        public int AdRewardMultiplier { get; private set; }

        /// <summary>
        /// The record has a fixed size, so ten records read back to back from offset 0 end at
        /// offset 360.
        /// </summary>
        public int ReadBody(byte[] rData, int nOffset)
        {
            // On little-endian hosts the four bytes are reversed inside rData, which changes the
            // caller's buffer; the same bytes must not be decoded twice.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // Each value is cast from uint unchecked, so bytes above 7F in the first position
            // produce a negative int.
            ID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            DayIndex = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            BaseRewardType = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            BaseRewardId = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            BaseRewardAmount = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            AdRewardType = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            AdRewardId = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            AdRewardAmount = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // AdRewardMultiplier is stored as a whole number; nothing here scales or validates it.
            AdRewardMultiplier = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // An offset closer than 36 bytes to the end of rData throws partway through, leaving
            // the earlier properties set.
            return nOffset;
        }
    }
}
