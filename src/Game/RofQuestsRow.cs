/*
 * Turns one quest record in a big-endian buffer into read-only properties, reading fourteen fields
 * in declaration order. Ten are four-byte integers, and four are UTF-8 strings, each preceded by a
 * four-byte length. The method returns the offset following the record so that a caller can step
 * through a table of quests in one array.
 */
using System;
using System.Text;
using YooAsset;

namespace Game
{
    /// <summary>
    /// Setters are private, so ReadBody is the only way values get in.
    /// </summary>
    public class RofQuestsRow : IRofBase
    {
        public int ID { get; private set; }
        public int QuestType { get; private set; }
        public string Title { get; private set; }
        public string Key { get; private set; }
        public int AchievementCode { get; private set; }
        public int Condition { get; private set; }
        public int TargetValue { get; private set; }
        public int NextQuestID { get; private set; }
        public int ExpireType { get; private set; }
        public string TimeRange { get; private set; }
        public int SortOrder { get; private set; }
        public int RewardId { get; private set; }
        public int BaseRewardAmount { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// The fixed part is fourteen four-byte fields, 56 bytes. With Title, Key, TimeRange and
        /// Description of 6, 4, 0 and 30 bytes, a record starting at 200 returns 296.
        /// </summary>
        public int ReadBody(byte[] rData, int nOffset)
        {
            // The little-endian swap rewrites rData in place, so decoding the same region twice
            // would read reversed bytes.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            ID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // Integer fields are cast from uint unchecked, so all-ones bytes give -1 rather than
            // failing.
            QuestType = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strTitleLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            Title = Encoding.UTF8.GetString(rData, nOffset, strTitleLength);
            nOffset += strTitleLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strKeyLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            Key = Encoding.UTF8.GetString(rData, nOffset, strKeyLength);
            nOffset += strKeyLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            AchievementCode = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            Condition = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            TargetValue = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            // NextQuestID is stored as a plain number; nothing here resolves it to another record.
            NextQuestID = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            ExpireType = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strTimeRangeLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // TimeRange is kept as raw text; no time parsing happens here.
            TimeRange = Encoding.UTF8.GetString(rData, nOffset, strTimeRangeLength);
            nOffset += strTimeRangeLength;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            SortOrder = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            RewardId = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            BaseRewardAmount = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(rData, nOffset, 4);
            int strDescriptionLength = (int)BitConverter.ToUInt32(rData, nOffset);
            nOffset += 4;
            // If a length prefix is corrupt, GetString throws on a negative or oversized count,
            // and the fields read before it remain assigned.
            Description = Encoding.UTF8.GetString(rData, nOffset, strDescriptionLength);
            nOffset += strDescriptionLength;
            return nOffset;
        }
    }
}
