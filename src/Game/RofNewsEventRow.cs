/*
 * Decodes one news-event record from a big-endian buffer in declaration order. Four of its fields
 * are length-prefixed UTF-8 strings, and the other two are four-byte integers. The return value is
 * the offset of the next record.
 */
using System;
using System.Text;
using YooAsset;

namespace Game
{
    public class RofNewsEventRow : IRofBase
    {
        public int ID { get; private set; }
        public string Title { get; private set; }
        public string Content { get; private set; }
        public string DimensionalWeight { get; private set; }
        public int Weight { get; private set; }
        public string Image { get; private set; }

        /// <summary>
        /// The fixed part is six four-byte fields, 24 bytes. For example, starting at 0 with Title
        /// 5, Content 20, DimensionalWeight 0 and Image 8 bytes, the method returns 57.
        /// </summary>
        public int ReadBody(byte[] rData, int nOffset)
        {
            // The byte swap on little-endian hosts is done in place on rData.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            ID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strTitleLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            Title = Encoding.UTF8.GetString(rData, nOffset, strTitleLength);
            nOffset += strTitleLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strContentLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            Content = Encoding.UTF8.GetString(rData, nOffset, strContentLength);
            nOffset += strContentLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strDimensionalWeightLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // DimensionalWeight is read as text, unlike the integer Weight that follows, so any
            // values inside it are left for callers to parse.
            DimensionalWeight = Encoding.UTF8.GetString(rData, nOffset, strDimensionalWeightLength);
            nOffset += strDimensionalWeightLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // Weight goes through an unchecked uint-to-int cast, so stored values above
            // int.MaxValue become negative.
            Weight = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strImageLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            Image = Encoding.UTF8.GetString(rData, nOffset, strImageLength);
            nOffset += strImageLength;
            return nOffset;
        }
    }
}
