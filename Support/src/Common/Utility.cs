/*
 * Shared helpers: deep copy by binary serialization, bit reading, fixed-decimal display of REAL
 * and LREAL bit patterns, underscore grouping of binary digits, error text lookup through
 * DLL_Delegate, and a whitespace test written as a string extension.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Support.Common
{
    internal static class Utility
    {
        /// <summary>
        /// Copies through a memory stream, so every object in copyObj's graph must be serializable
        /// or Serialize throws; the result is null if the object read back is not a T.
        /// </summary>
        public static T DeepClone<T>(T copyObj)
            where T : class, new()
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                binaryFormatter.Serialize(stream, copyObj);
                stream.Position = 0;
                return binaryFormatter.Deserialize(stream) as T;
            }
        }

        /// <summary>
        /// Returns bit index of val as 0 or 1; e.g. val 6 (binary 110) with index 1 gives 1.
        /// </summary>
        public static int GetBit(int val, int index)
        {
            return (val >> index) & 1;
        }

        /// <summary>
        /// The index is the number of decimals; index 0, "R", prints the shortest text that reads
        /// back to the same value.
        /// </summary>
        private static String[] _showFloatFormat = new string[]
        {
            "R",
            "0.0",
            "0.00",
            "0.000",
            "0.0000",
            "0.00000",
            "0.000000",
            "0.0000000",
        };

        private static String[] _showDoubleFormat = new string[]
        {
            "R",
            "0.0",
            "0.00",
            "0.000",
            "0.0000",
            "0.00000",
            "0.000000",
            "0.0000000",
            "0.00000000",
            "0.000000000",
            "0.0000000000",
            "0.00000000000",
            "0.000000000000",
            "0.0000000000000",
            "0.00000000000000",
            "0.000000000000000",
        };

        /// <summary>
        /// Shows the bits of a REAL with the given number of decimals (0 is the shortest exact form).
        /// </summary>
        public static string ShowFormatFloatByInt(int bits, int digits)
        {
            // The int is taken as raw IEEE bits, not as a number. digits is clamped to 0..7, so 10
            // uses "0.0000000" and -1 uses "R".
            float value = BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
            return value.ToString(_showFloatFormat[Math.Max(0, Math.Min(digits, _showFloatFormat.Length - 1))]);
        }

        /// <summary>
        /// Shows the bits of an LREAL with the given number of decimals (0 is the shortest exact form).
        /// </summary>
        public static string ShowFormatDoubleByInt(long bits, int digits)
        {
            double value = BitConverter.Int64BitsToDouble(bits);
            return value.ToString(_showDoubleFormat[Math.Max(0, Math.Min(digits, _showDoubleFormat.Length - 1))]);
        }

        public static string FormatBinString(string s)
        {
            int length = s.Length;
            // Counts separators from the right: "101101" (6 digits) gets one and becomes
            // "10_1101", and exactly 8 digits also get one, as in "1011_0110", so no leading
            // underscore appears. Inserting from the right keeps the earlier positions valid.
            int block = length / 4 - (length % 4 == 0 ? 1 : 0);
            for (int i = 1; i <= block; i++)
            {
                s = s.Insert(length - 4 * i, "_");
            }
            return s;
        }

        /// <summary>
        /// DLL_Delegate.GetErrDescription must be assigned before this is called, or an exception
        /// is thrown.
        /// </summary>
        public static string GetErrDescription(int errDes)
        {
            if (DLL_Delegate.GetErrDescription != null)
            {
                return DLL_Delegate.GetErrDescription(errDes);
            }
            else
            {
                throw new Exception("GetErrDescription not init!");
            }
        }
        public static bool IsNullOrWhiteSpace(this string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return true;
            }
            foreach (char c in input.ToCharArray())
            {
                if (!char.IsWhiteSpace(c))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
