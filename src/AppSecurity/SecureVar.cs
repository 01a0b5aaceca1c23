/*
 * Keeps a value of at most eight bytes as a 64-bit pattern that Set splits into five masked pieces
 * and Get ORs back together. Storage slots come from SecureVarBase: Set writes the slot
 * GetStrgIndexToSave picks and deactivates the previous one, while Get reads the slot
 * GetCurrentStrgIndex returns. float and double keep their raw bit patterns, and other types keep
 * their integer value.
 */
using System;
using System.Runtime.InteropServices;

namespace AppSecurity
{
    public class SecureVar<T> : SecureVarBase
        where T : IConvertible
    {
        /// <summary>
        /// Each mask selects the bits one stored piece keeps; Set and Get both loop over exactly
        /// these five entries.
        /// </summary>
        private ulong[] _aw64ChunkAndBit =
        {
            0xfc , 0xe003 , 0xfe1f00 , 0xc0ffff010000,  0xffff3f0000000000
        };

        public SecureVar(T value)
        {
            Set(value);
        }

        public SecureVar()
        {
        }

        public bool Set(T value)
        {
            // Types wider than 64 bits, such as decimal at 16 bytes, cannot fit, so Set returns
            // false without storing anything.
            int size = Marshal.SizeOf(typeof(T));
            if (size > 8)
            {
                //Error
                return false;
            }
            ulong ValAsUlong = 0;


            if (typeof(T).Equals(typeof(float)))
            {
                float f = Convert.ToSingle(value);
                byte[] temp = BitConverter.GetBytes(f);
                // The float's 32 bits land in the low half; Get reads them back with ToSingle on
                // the first four bytes.
                uint val = BitConverter.ToUInt32(temp, 0);
                ValAsUlong = val;
            }
            else if (typeof(T).Equals(typeof(double)))
            {
                double f = Convert.ToDouble(value);
                byte[] temp = BitConverter.GetBytes(f);
                ValAsUlong = BitConverter.ToUInt64(temp, 0);
            }
            else
            {
                // Other types are stored as their two's complement bits, so an int of -1 is kept;
                // only ulong goes through Convert.ToUInt64, as it may not fit in a long.
                ValAsUlong = typeof(T).Equals(typeof(ulong)) ? Convert.ToUInt64(value) : unchecked((ulong)Convert.ToInt64(value));
            }

            int row, select, before;
            GetStrgIndexToSave(out row, out select, out before);
            // A value of -1 means there is no previous slot to deactivate.
            if (before != -1)
            {
                _bitStrg[row, before].isActive = false;
            }

            for (int i = 0; i < 5; i++)
            {
                _bitStrg[row, select].activeChunk[i] = (ValAsUlong & _aw64ChunkAndBit[i]);
            }
            _bitStrg[row, select].isActive = true;
            return true;
        }

        public T Get()
        {
            int row, select;
            GetCurrentStrgIndex(out row, out select);
            ulong resultChunk = 0;

            for (int i = 0; i < 5; i++)
            {
                resultChunk = resultChunk | _bitStrg[row, select].activeChunk[i];
            }

            if (typeof(T).Equals(typeof(float)))
            {
                byte[] temp = BitConverter.GetBytes(resultChunk);
                float val = BitConverter.ToSingle(temp, 0);
                return (T)Convert.ChangeType(val, typeof(T));
            }
            else if (typeof(T).Equals(typeof(double)))
            {
                byte[] temp = BitConverter.GetBytes(resultChunk);
                double val = BitConverter.ToDouble(temp, 0);
                return (T)Convert.ChangeType(val, typeof(T));
            }
            // Example: an int of -1 was stored as all ones, which unchecked((long)) turns back
            // into -1 before ChangeType narrows it to int.
            return (T)Convert.ChangeType(typeof(T).Equals(typeof(ulong)) ? (object)resultChunk : unchecked((long)resultChunk), typeof(T));
        }
    }
}
