namespace LuaFramework
{
    /// <summary>
    /// 32-bit operations for Lua scripts; bit 0 is the lowest.
    /// </summary>
    public static class BitOp
    {
        public static int band(int a, int b)
        {
            return a & b;
        }

        public static int bor(int a, int b)
        {
            return a | b;
        }

        public static int xor(int a, int b)
        {
            return a ^ b;
        }

        public static int bnot(int a)
        {
            return ~a;
        }

        public static int lshift(int a, int n)
        {
            return a << n;
        }

        /// <summary>
        /// Shifts in zeros, whatever the sign bit.
        /// </summary>
        public static int rshift(int a, int n)
        {
            return (int)((uint)a >> n);
        }

        /// <summary>
        /// 0 or 1.
        /// </summary>
        public static int getBit(int value, int bit)
        {
            return rshift(value, bit) & 1;
        }

        /// <summary>
        /// The 32 bits, bit i at index i.
        /// </summary>
        public static int[] toBits(int value)
        {
            int[] bits = new int[32];
            for (int i = 0; i < bits.Length; i++)
            {
                bits[i] = getBit(value, i);
            }
            return bits;
        }
    }
}
