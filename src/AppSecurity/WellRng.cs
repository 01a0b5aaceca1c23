/*
 * A shared 16-word WELL512-style generator: each call mixes words of the static state table,
 * overwrites two of them and returns the newly written word.
 */
using System;

namespace AppSecurity
{
    public class WellRng
    {
        /// <summary>
        /// Position in _state, kept within 0..15 by the &amp; 15 masks.
        /// </summary>
        private static uint _index = 0;
        private const int WELLRNG512_TB_NUM = 16;


        private static uint[] _state = new uint[]
        {
            414664567u, 2282248934u, 4279200368u, 1711684554u, 2405801727u, 4167216745u, 1634467795u, 376229701u,
            3608007406u, 1308918612u, 956543938u, 2808555105u, 1231636301u, 1047427035u, 2932959818u, 3654703836u
        };

        public static void WELLINIT()
        {
            Random rnd = new Random();
            // Only the starting index is randomized; the state table is the same on every run.
            _index = (uint)rnd.Next(0, WELLRNG512_TB_NUM);
        }

        public static uint WELLRNG512()
        {
            uint a, b, c, d;
            a = _state[_index];

            c = _state[(_index + 13) & 15];
            b = a ^ c ^ (a << 16) ^ (c << 15);

            c = _state[(_index + 9) & 15];
            c ^= (c >> 11);
            a = _state[_index] = b ^ c;

            d = a ^ ((a << 5) & 0xda442d24U);
            // Adding 15 and masking steps back one slot mod 16, so index 0 becomes 15.
            _index = (_index + 15) & 15;
            a = _state[_index];

            _state[_index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);

            return _state[_index];
        }
    }
}
