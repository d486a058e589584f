/*
 * Decodes one growth-stage record from a big-endian buffer: two integers followed by eight
 * length-prefixed UTF-8 strings, read in declaration order. The eight strings hold the stage name
 * and seven condition columns. ReadBody returns the offset just past the record so records can be
 * read back to back.
 */
using System;
using System.Text;
using YooAsset;

namespace Game
{
    /// <summary>
    /// All conditions are kept as the raw text stored in the data; any numeric meaning must be
    /// parsed by whoever reads these properties.
    /// </summary>
    public class RofGrowthStagesRow : IRofBase
    {
        public int ID { get; private set; }
        public int CropID { get; private set; }
        public string StageName { get; private set; }
        public string Light { get; private set; }
        public string Temperature { get; private set; }
        public string Humidity { get; private set; }
        public string Gravity { get; private set; }
        public string Nutruent { get; private set; }
        public string Radiation { get; private set; }
        public string Oxygen { get; private set; }

        /// <summary>
        /// The fixed part is two integers plus eight length prefixes, 40 bytes; the rest is string
        /// data. Starting at 0 with eight strings of 2 bytes each, the method returns 56.
        /// </summary>
        public int ReadBody(byte[] rData, int nOffset)
        {
            // The in-place swap on little-endian hosts changes rData, so each record's bytes must
            // be decoded only once.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            ID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // CropID is read as a plain integer; nothing here checks it against any other record.
            CropID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // The prefix counts bytes, not characters, so a multi-byte UTF-8 character adds more
            // than one to the offset.
            int strStageNameLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            StageName = Encoding.UTF8.GetString(rData, nOffset, strStageNameLength);
            nOffset += strStageNameLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strLightLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // A zero length gives an empty string. A length reaching beyond rData throws, and the
            // earlier properties stay set.
            Light = Encoding.UTF8.GetString(rData, nOffset, strLightLength);
            nOffset += strLightLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strTemperatureLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            Temperature = Encoding.UTF8.GetString(rData, nOffset, strTemperatureLength);
            nOffset += strTemperatureLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strHumidityLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            Humidity = Encoding.UTF8.GetString(rData, nOffset, strHumidityLength);
            nOffset += strHumidityLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strGravityLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            Gravity = Encoding.UTF8.GetString(rData, nOffset, strGravityLength);
            nOffset += strGravityLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strNutruentLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            Nutruent = Encoding.UTF8.GetString(rData, nOffset, strNutruentLength);
            nOffset += strNutruentLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strRadiationLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            Radiation = Encoding.UTF8.GetString(rData, nOffset, strRadiationLength);
            nOffset += strRadiationLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strOxygenLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // Oxygen is the last field; its bytes end the record, and the returned offset points
            // just after them.
            Oxygen = Encoding.UTF8.GetString(rData, nOffset, strOxygenLength);
            nOffset += strOxygenLength;
            return nOffset;
        }
    }
}
