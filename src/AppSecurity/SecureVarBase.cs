using System;

namespace AppSecurity
{
	/// <summary>
	/// Storage for SecureVar: a grid of slots, each holding a value as masked chunks. A variable
	/// uses one row, picked at random, and writes each new value into another slot of that row than
	/// the active one, so the value moves in memory on every write.
	/// </summary>
	public class SecureVarBase
	{
		protected class BitStorage
		{
			public bool isActive;
			public ulong[] activeChunk = new ulong[5];
		}

		const int RowCount = 4;
		const int SlotCount = 4;
		static readonly Random _random = new Random();

		protected BitStorage[,] _bitStrg = new BitStorage[RowCount, SlotCount];
		readonly int _row;

		public SecureVarBase()
		{
			for (int row = 0; row < RowCount; row++)
			{
				for (int slot = 0; slot < SlotCount; slot++)
				{
					_bitStrg[row, slot] = new BitStorage();
				}
			}
			_row = _random.Next(RowCount);
		}

		/// <summary>
		/// The active slot, or -1 before the first write.
		/// </summary>
		int FindActiveSlot()
		{
			for (int slot = 0; slot < SlotCount; slot++)
			{
				if (_bitStrg[_row, slot].isActive)
				{
					return slot;
				}
			}
			return -1;
		}

		/// <summary>
		/// Where the next value goes (row, select) and the slot that is active now (before, -1 if
		/// none).
		/// </summary>
		protected void GetStrgIndexToSave(out int row, out int select, out int before)
		{
			row = _row;
			before = FindActiveSlot();
			select = _random.Next(SlotCount - 1);
			if (select >= before && before != -1)
			{
				select++;
			}
		}

		/// <summary>
		/// The slot holding the current value; before the first write an empty slot, which reads as
		/// zero.
		/// </summary>
		protected void GetCurrentStrgIndex(out int row, out int select)
		{
			row = _row;
			select = Math.Max(FindActiveSlot(), 0);
		}
	}
}
