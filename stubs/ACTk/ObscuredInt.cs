// Stand-in for the Anti-Cheat Toolkit's ObscuredInt: an int kept in memory under a random key, read and
// written through the conversions and operators that the game uses.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        static readonly Random keys = new Random();

        int key;
        int hidden;

        ObscuredInt(int value)
        {
            key = keys.Next();
            hidden = value ^ key;
        }

        int Value
        {
            get { return hidden ^ key; }
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Value;
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt(input.Value + 1);
        }

        public static ObscuredInt operator --(ObscuredInt input)
        {
            return new ObscuredInt(input.Value - 1);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
