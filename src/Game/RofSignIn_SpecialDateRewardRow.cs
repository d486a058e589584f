/*
 * Decodes one special-date sign-in record from a big-endian buffer in declaration order. A
 * length-prefixed UTF-8 date string comes first, then eight four-byte integers, then a
 * length-prefixed description. The offset after the record is returned so the next one can be
 * read.
 */
using System;
using System.Text;
using YooAsset;

namespace Game
{
    /// <summary>
    /// Private setters mean instances are filled only by ReadBody.
    /// </summary>
    public class RofSignIn_SpecialDateRewardRow : IRofBase
    {
        public int ID { get; private set; }
        public string Date { get; private set; }
        public int BaseRewardType { get; private set; }
        public int BaseRewardId { get; private set; }
        public int BaseRewardAmount { get; private set; }
        public int AdRewardType { get; private set; }
        public int AdRewardId { get; private set; }
        public int AdRewardAmount { get; private set; }
        public int AdRewardMultiplier { get; private set; }
        public int OverrideMode { get; private set; }
        public string Desc { get; private set; }

        /// <summary>
        /// The fixed part is eleven four-byte fields, 44 bytes, plus the Date and Desc byte counts.
        /// For example, a 10-byte Date and an empty Desc starting at 0 return 54.
        /// </summary>
        public int ReadBody(byte[] rData, int nOffset)
        {
            // The little-endian swap is done in rData itself, so a record's bytes are valid for
            // one decode only.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            ID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strDateLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // Date stays as the stored text; nothing here parses it as a calendar date.
            Date = Encoding.UTF8.GetString(rData, nOffset, strDateLength);
            nOffset += strDateLength;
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
            AdRewardMultiplier = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // OverrideMode is read as a plain integer; nothing in this class interprets its
            // values.
            OverrideMode = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strDescLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // A zero length gives an empty Desc; a negative or oversized length throws after every
            // other field has been set.
            Desc = Encoding.UTF8.GetString(rData, nOffset, strDescLength);
            nOffset += strDescLength;
            return nOffset;
        }
    }
}
