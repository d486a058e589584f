/*
 * Reads one judge-text record from a big-endian buffer: three four-byte integers, then one
 * length-prefixed UTF-8 string. It returns the offset just past the record, which is the start
 * plus 16 plus the string's byte length.
 */
using System;
using System.Text;
using YooAsset;

namespace Game
{
    public class RofJudgeTextRow : IRofBase
    {
        public int ID { get; private set; }
        public int ActorID { get; private set; }
        public int JudgePoints { get; private set; }
        public string Dialogs { get; private set; }

        public int ReadBody(byte[] rData, int nOffset)
        {
            // On little-endian hosts the swap happens inside rData, so the buffer must not be
            // decoded again.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            ID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            ActorID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            JudgePoints = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strDialogsLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // Dialogs is kept exactly as stored; nothing here splits it into separate lines.
            Dialogs = Encoding.UTF8.GetString(rData, nOffset, strDialogsLength);
            nOffset += strDialogsLength;
            return nOffset;
        }
    }
}
