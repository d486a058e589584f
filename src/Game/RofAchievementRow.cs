/*
 * Parses one achievement row from a binary buffer: eight fields in a fixed order, each integer a
 * 4-byte big-endian value and each string a 4-byte big-endian length followed by that many UTF-8
 * bytes. ReadBody starts at the given offset and returns the offset just past the row, so a caller
 * can read consecutive rows from one buffer.
 */
using System;
using System.Text;


namespace Game
{
    public class RofAchievementRow : IRofBase
    {
        public int ID { get; private set; }
        public string Name { get; private set; }
        public int State { get; private set; }
        public string InfoDesc { get; private set; }
        public string Key { get; private set; }
        public int AchievementCode { get; private set; }
        public int Condition { get; private set; }
        public int TargetValue { get; private set; }
                  /// <summary>
                  /// On little-endian hosts the four bytes are reversed in place before conversion,
                  /// so the buffer itself is altered and reading the same region again gives
                  /// different values. Example: bytes 00 00 00 2A read as 42 and advance nOffset by
                  /// 4.
                  /// </summary>
                  public int ReadBody(byte[] rData, int nOffset)
        {
            if (BitConverter.IsLittleEndian) Array.Reverse(rData, nOffset, 4);
            ID = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
{
    if (BitConverter.IsLittleEndian) Array.Reverse(rData, nOffset, 4);
    int nLength = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
    Name = System.Text.Encoding.UTF8.GetString(rData, nOffset, nLength); nOffset += nLength; 
}
            if (BitConverter.IsLittleEndian) Array.Reverse(rData, nOffset, 4);
            State = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
{
    if (BitConverter.IsLittleEndian) Array.Reverse(rData, nOffset, 4);
    int nLength = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
    InfoDesc = System.Text.Encoding.UTF8.GetString(rData, nOffset, nLength); nOffset += nLength; 
}
{
    if (BitConverter.IsLittleEndian) Array.Reverse(rData, nOffset, 4);
    int nLength = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
    Key = System.Text.Encoding.UTF8.GetString(rData, nOffset, nLength); nOffset += nLength; 
}
            if (BitConverter.IsLittleEndian) Array.Reverse(rData, nOffset, 4);
            AchievementCode = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            if (BitConverter.IsLittleEndian) Array.Reverse(rData, nOffset, 4);
            Condition = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
            if (BitConverter.IsLittleEndian) Array.Reverse(rData, nOffset, 4);
            TargetValue = (int)BitConverter.ToUInt32(rData, nOffset); nOffset += 4;
			
            return nOffset;
        }


    }
}
