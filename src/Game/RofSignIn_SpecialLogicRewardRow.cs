namespace Game
{
	/// <summary>
	/// Row of the special-logic sign-in reward table, filled field by field from a big-endian
	/// binary record.
	/// </summary>
	public class RofSignIn_SpecialLogicRewardRow:IRofBase
	{
		public int ID { get; private set; }

		public int LogicType { get; private set; }

		public int LogicValue { get; private set; }

		public int BaseRewardType { get; private set; }

		public int BaseRewardId { get; private set; }

		public int BaseRewardAmount { get; private set; }

		public int AdRewardType { get; private set; }

		public int AdRewardId { get; private set; }

		public int AdRewardAmount { get; private set; }

		public int AdRewardMultiplier { get; private set; }

		public int OverrideMode { get; private set; }

		public string StartDate { get; private set; }

		public string EndDate { get; private set; }

		public string Desc { get; private set; }

		/// <summary>
		/// Reads fields in fixed order from nOffset and returns the offset just past this row; the
		/// field order must match the table writer exactly or every later field shifts.
		/// </summary>
		public int ReadBody(byte[] rData, int nOffset)
		{
			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				// Reversal happens in place, so rData is modified and reading the same row twice
				// from one buffer would give scrambled values.
				System.Array.Reverse(rData, nOffset, sizeof(int));
			}
			// Reading as unsigned then casting means a stored value above int.MaxValue comes out
			// negative.
			ID = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += sizeof(System.Int32);

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(int));
			}
			LogicType = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += sizeof(System.Int32);

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(int));
			}
			LogicValue = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += sizeof(System.Int32);

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(int));
			}
			BaseRewardType = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += sizeof(System.Int32);

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(int));
			}
			BaseRewardId = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += sizeof(System.Int32);

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(int));
			}
			BaseRewardAmount = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += sizeof(System.Int32);

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(int));
			}
			AdRewardType = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += sizeof(System.Int32);

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(int));
			}
			AdRewardId = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += sizeof(System.Int32);

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(int));
			}
			AdRewardAmount = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += sizeof(System.Int32);

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(int));
			}
			AdRewardMultiplier = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += sizeof(System.Int32);

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(int));
			}
			OverrideMode = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += sizeof(System.Int32);

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(System.Int32));
			}
			// Strings are stored as a 4-byte big-endian byte count followed by that many UTF-8
			// bytes; a count of 0 yields an empty string.
			int nStartDateLength = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += (int)sizeof(System.Int32);
			StartDate = System.Text.Encoding.UTF8.GetString(rData, nOffset, nStartDateLength);
			// Advance by the byte count, not the character count, since UTF-8 characters can span
			// several bytes.
			nOffset += nStartDateLength;

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(System.Int32));
			}
			int nEndDateLength = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += (int)sizeof(System.Int32);
			EndDate = System.Text.Encoding.UTF8.GetString(rData, nOffset, nEndDateLength);
			nOffset += nEndDateLength;

			// Reverse the bytes if the system is little-endian
			if (System.BitConverter.IsLittleEndian)
			{
				System.Array.Reverse(rData, nOffset, sizeof(System.Int32));
			}
			int nDescLength = (int)System.BitConverter.ToUInt32(rData, nOffset);
			nOffset += (int)sizeof(System.Int32);
			Desc = System.Text.Encoding.UTF8.GetString(rData, nOffset, nDescLength);
			nOffset += nDescLength;

			// The caller uses this to start the next row, so a wrong length here corrupts all
			// following rows.
			return nOffset;
		}
	}
}
