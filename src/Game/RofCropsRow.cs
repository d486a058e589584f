/*
 * Decodes one crop record from a big-endian byte buffer into read-only properties. Fields are read
 * strictly in declaration order, and the offset just past the record is returned so a caller can
 * walk consecutive records in one array. Integers take four bytes each. Each text field is a
 * four-byte length followed by that many UTF-8 bytes.
 */
using System;
using System.Text;
using YooAsset;

namespace Game
{
    /// <summary>
    /// Values arrive only through ReadBody, since every setter is private; before it runs, integers
    /// are 0 and strings are null.
    /// </summary>
    public class RofCropsRow : IRofBase
    {
        public int ID { get; private set; }
        public string Name { get; private set; }
        public int Appearance { get; private set; }
        public int Taste { get; private set; }
        public int Quality { get; private set; }
        public int Storage { get; private set; }
        public int Nutrition { get; private set; }
        public int BaseCost { get; private set; }
        public int StageCount { get; private set; }
        public string ExtOffset { get; private set; }
        public int UnlockCost { get; private set; }
        public int AutoMoneyTimes { get; private set; }
        public string Icon { get; private set; }

        /// <summary>
        /// A slice that runs past the end of rData makes Array.Reverse, BitConverter or GetString
        /// throw, and any properties decoded before that point stay set.
        /// </summary>
        public int ReadBody(byte[] rData, int nOffset)
        {
            // On little-endian hosts the four bytes are swapped inside rData itself: 00 00 00 2A
            // becomes 2A 00 00 00, which ToUInt32 reads as 42. Because the buffer is altered in
            // place, the same bytes must not be decoded a second time.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // The unsigned value is cast to int unchecked, so stored bytes FF FF FF FF come out as
            // -1.
            ID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strNameLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // A length of 0 yields an empty string; a length that casts to a negative number, or
            // that exceeds the bytes left, makes GetString throw.
            Name = Encoding.UTF8.GetString(rData, nOffset, strNameLength);
            nOffset += strNameLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            Appearance = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            Taste = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            Quality = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            Storage = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            Nutrition = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            BaseCost = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            StageCount = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strExtOffsetLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            ExtOffset = Encoding.UTF8.GetString(rData, nOffset, strExtOffsetLength);
            nOffset += strExtOffsetLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            UnlockCost = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            AutoMoneyTimes = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strIconLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            Icon = Encoding.UTF8.GetString(rData, nOffset, strIconLength);
            nOffset += strIconLength;
            // The result is the start offset plus 52 fixed bytes (ten integers and three length
            // prefixes) plus the three string lengths. For example, starting at 0 with a 4-byte
            // Name, an empty ExtOffset and a 5-byte Icon returns 61.
            return nOffset;
        }
    }
}
