/*
 * Fills one growth-option record from a big-endian buffer, reading its fields in the order the
 * properties are declared. Each integer takes four bytes, and each string is a four-byte length
 * followed by UTF-8 bytes. The returned offset points at the next record's first byte.
 */
using System;
using System.Text;
using YooAsset;

namespace Game
{
    /// <summary>
    /// Every setter is private, so only ReadBody can populate an instance.
    /// </summary>
    public class RofGrowthOptionsRow : IRofBase
    {
        public int ID { get; private set; }
        public string Type { get; private set; }
        public string OptionName { get; private set; }
        public int AppearanceBonus { get; private set; }
        public int TasteBonus { get; private set; }
        public int QualityBonus { get; private set; }
        public int StorageBonus { get; private set; }
        public int NutritionBonus { get; private set; }
        public int Cost { get; private set; }
        public string BigImage { get; private set; }

        /// <summary>
        /// The fixed part is ten four-byte fields (seven integers plus three length prefixes), 40
        /// bytes in total. Starting at 100 with strings of 3, 6 and 0 bytes, the method returns
        /// 149.
        /// </summary>
        public int ReadBody(byte[] rData, int nOffset)
        {
            // Bytes are swapped in rData itself on little-endian hosts, so the buffer no longer
            // holds its original order afterwards.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            ID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strTypeLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // Type is kept as raw text; nothing here maps it to another value.
            Type = Encoding.UTF8.GetString(rData, nOffset, strTypeLength);
            nOffset += strTypeLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strOptionNameLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            OptionName = Encoding.UTF8.GetString(rData, nOffset, strOptionNameLength);
            nOffset += strOptionNameLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // Bonuses go through an unchecked uint-to-int cast, so two's-complement bytes FF FF FF
            // FE give -2, which allows negative bonuses.
            AppearanceBonus = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            TasteBonus = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            QualityBonus = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            StorageBonus = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            NutritionBonus = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            Cost = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strBigImageLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // An empty BigImage string is stored as a zero length with no bytes after it.
            BigImage = Encoding.UTF8.GetString(rData, nOffset, strBigImageLength);
            nOffset += strBigImageLength;
            return nOffset;
        }
    }
}
