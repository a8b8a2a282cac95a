namespace HashingUtilities {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    
    internal partial class CryptoHelper {
        
        private static byte[] pendingBytes;
        
        private static int stateVersion;
        
        private static bool isInitialized;
        
        private static long lastOffset;
        
        private static Dictionary<int, int> offsetMap;
        
        internal static System.Reflection.Assembly HostAssembly;
        
        private static CipherState cipherContext;
        
        private static IntPtr loadedLibraryHandle;
        
        private static ProtectionContext protectionContext;
        
        private static bool rijndaelUnavailable;
        
        internal static SessionSource PrimarySession;
        
        /// <summary>
        /// Per-step additive constants for Md5Hash, filled by the static constructor. There are 64
        /// entries, indexed by step - 1.
        /// </summary>
        private static uint[] sineTable;
        
        private static object emptyNames;
        
        internal static SessionSource SecondarySession;
        
        private static bool isAesChecked;
        
        private static bool useLegacyTransform;
        
        private static int pendingCount;
        
        private static byte[] keyMaterial;
        
        private static ResourceLoader resourceLoader;
        
        [TypeList(typeof(TypeListAttribute.ElementTypeHolder<object>[]))]
        private static bool isCompatibilityMode;
        
        private static ManagedHandle managedHandle;
        
        private static int retryCount;
        
        private static bool isDisposed;
        
        private static long totalLength;
        
        private static object syncLock;
        
        internal static Hashtable ResourceTable;
        
        private static IntPtr emptyHandle;
        
        private static int entryIndex;
        
        private static IntPtr moduleHandle;
        
        private static byte[] signatureBuffer;
        
        private static SortedList sortedSettings;
        
        private static SymbolTable symbolTable;
        
        private static ConfigRecord configRecord;
        
        private static int[] tokenIndexes;
        
        private static IntPtr procAddress;
        
        internal static RSACryptoServiceProvider RsaProvider;
        
        [DllImport("kernel32", EntryPoint="LoadLibrary")]
        public static extern IntPtr LoadLibrary(string fileName);
        
        [DllImport("kernel32", EntryPoint="GetProcAddress", CharSet=CharSet.Ansi)]
        public static extern IntPtr GetProcAddress(IntPtr libraryHandle, string procName);
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        static CryptoHelper() {
            HostAssembly = typeof(CryptoHelper).Assembly;
            sineTable = new uint[] {
                    3614090360u,
                    3905402710u,
                    606105819u,
                    3250441966u,
                    4118548399u,
                    1200080426u,
                    2821735955u,
                    4249261313u,
                    1770035416u,
                    2336552879u,
                    4294925233u,
                    2304563134u,
                    1804603682u,
                    4254626195u,
                    2792965006u,
                    1236535329u,
                    4129170786u,
                    3225465664u,
                    643717713u,
                    3921069994u,
                    3593408605u,
                    38016083u,
                    3634488961u,
                    3889429448u,
                    568446438u,
                    3275163606u,
                    4107603335u,
                    1163531501u,
                    2850285829u,
                    4243563512u,
                    1735328473u,
                    2368359562u,
                    4294588738u,
                    2272392833u,
                    1839030562u,
                    4259657740u,
                    2763975236u,
                    1272893353u,
                    4139469664u,
                    3200236656u,
                    681279174u,
                    3936430074u,
                    3572445317u,
                    76029189u,
                    3654602809u,
                    3873151461u,
                    530742520u,
                    3299628645u,
                    4096336452u,
                    1126891415u,
                    2878612391u,
                    4237533241u,
                    1700485571u,
                    2399980690u,
                    4293915773u,
                    2240044497u,
                    1873313359u,
                    4264355552u,
                    2734768916u,
                    1309151649u,
                    4149444226u,
                    3174756917u,
                    718787259u,
                    3951481745u};
            isAesChecked = false;
            rijndaelUnavailable = false;
            signatureBuffer = new byte[0];
            RsaProvider = null;
            offsetMap = null;
            syncLock = new object();
            keyMaterial = new byte[0];
            pendingBytes = new byte[0];
            emptyHandle = System.IntPtr.Zero;
            moduleHandle = System.IntPtr.Zero;
            emptyNames = new string[0];
            tokenIndexes = new int[0];
            stateVersion = 1;
            useLegacyTransform = false;
            sortedSettings = new SortedList();
            entryIndex = 0;
            lastOffset = 0L;
            PrimarySession = null;
            SecondarySession = null;
            totalLength = 0L;
            retryCount = 0;
            isInitialized = false;
            isDisposed = false;
            pendingCount = 0;
            loadedLibraryHandle = System.IntPtr.Zero;
            isCompatibilityMode = false;
            ResourceTable = new Hashtable();
            managedHandle = null;
            configRecord = null;
            protectionContext = null;
            symbolTable = null;
            resourceLoader = null;
            cipherContext = null;
            procAddress = System.IntPtr.Zero;
            // Sets the machine key store for RSA process-wide. The exception is swallowed so the
            // type initializer always completes; a throw here would surface as
            // TypeInitializationException on every later use of this class.
            try {
                System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = true;
            }
            catch {
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReservedHook() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte[] Md5Hash(byte[] data) {
            uint[] words = new uint[16];
            byte[] padded;
            uint wordCount;
            uint padBits;
            ulong bitLength;
            uint paddedLength;
            // C# % keeps the sign of the dividend, so padDelta can be negative; adding 512 before
            // the second % brings it into 0..511. For 60 bytes: 448 - 480 = -32, then (-32 + 512)
            // % 512 = 480 pad bits, which is 60 bytes.
            int padDelta = (448 - ((data.Length * 8) % 512));
            padBits = ((uint)(((padDelta + 512) % 512)));
            // Zero means the data already ends 8 bytes short of a block boundary. A full 64-byte
            // pad block is still added because the 0x80 marker byte must always fit. For 56 bytes
            // the padded length becomes 56 + 64 + 8 = 128.
            if ((padBits == 0u)) {
                padBits = 512u;
            }
            // The padded length is always a multiple of 64: the data, at least one pad byte, then
            // the 8-byte bit count. Empty input gives 0 + 56 + 8 = 64, one block.
            paddedLength = ((uint)((data.Length + ((long)((padBits / 8u))) + 8L)));
            // bitLength is computed in ulong, but data.Length * 8 above is int arithmetic. Inputs
            // must stay under 268,435,456 bytes for the padding size to come out right.
            bitLength = (((ulong)(data.Length)) * 8);
            padded = new byte[paddedLength];
            int index;
            for (index = 0; (index < data.Length); index = (index + 1)) {
                padded[index] = data[index];
            }
            // padBits is at least 8, so index data.Length is always inside the array and still
            // zero when the marker bit is set.
            padded[data.Length] |= 128;
            int lengthByte;
            // Writes the bit count little-endian into the last 8 bytes. lengthByte 8 puts the
            // lowest byte at paddedLength - 8, and lengthByte 1 puts the highest at paddedLength -
            // 1. The & 255 leaves the shifts 0..56 unchanged.
            for (lengthByte = 8; (lengthByte > 0); lengthByte = (lengthByte - 1)) {
                padded[(paddedLength - lengthByte)] = ((byte)(((bitLength >> (((8 - lengthByte) 
                                        * 8) 
                                        & 255)))));
            }
            wordCount = (((uint)((padded.Length * 8))) / 32u);
            // Standard MD5 initial chaining values.
            uint stateA = 1732584193u;
            uint stateB = 4023233417u;
            uint stateC = 2562383102u;
            uint stateD = 271733878u;
            uint block;
            uint blockOffset;
            uint byteIndex;
            uint savedA;
            uint savedB;
            uint savedC;
            uint savedD;
            for (block = 0u; (block < (wordCount / 16u)); block = (block + 1u)) {
                blockOffset = (block << 6);
                // byteIndex 0, 4, ..., 60 fills all 16 words. Each word is assembled little-endian
                // from four bytes starting at blockOffset = block * 64.
                for (byteIndex = 0u; byteIndex < 61u; byteIndex += 4u) {
                    words[(((int)((byteIndex >> 2))))] = (((((((((uint)(padded[(blockOffset + (byteIndex + 3u))])) << 24) 
                                        | (((uint)(padded[(blockOffset + (byteIndex + 2u))])) << 16)) | (((uint)(padded[(blockOffset + (byteIndex + 1u))])) << 8)) 
                                        | padded[(blockOffset + byteIndex)]))));
                }
                // Kept so they can be added back after the 64 steps.
                savedA = stateA;
                savedB = stateB;
                savedC = stateC;
                savedD = stateD;
                // Each call updates one register, and the next call rotates the roles A, D, C, B.
                // The step argument 1..64 selects sineTable[step - 1]. The word index is i in
                // round one, (1 + 5i) mod 16 in round two, (5 + 3i) mod 16 in round three and 7i
                // mod 16 in round four. Shifts repeat in groups of four per round. Moving any call
                // changes the digest.
                ApplyRoundOne(ref stateA, stateB, stateC, stateD, 0u, 7, 1u, words);
                ApplyRoundOne(ref stateD, stateA, stateB, stateC, 1u, 12, 2u, words);
                ApplyRoundOne(ref stateC, stateD, stateA, stateB, 2u, 17, 3u, words);
                ApplyRoundOne(ref stateB, stateC, stateD, stateA, 3u, 22, 4u, words);
                ApplyRoundOne(ref stateA, stateB, stateC, stateD, 4u, 7, 5u, words);
                ApplyRoundOne(ref stateD, stateA, stateB, stateC, 5u, 12, 6u, words);
                ApplyRoundOne(ref stateC, stateD, stateA, stateB, 6u, 17, 7u, words);
                ApplyRoundOne(ref stateB, stateC, stateD, stateA, 7u, 22, 8u, words);
                ApplyRoundOne(ref stateA, stateB, stateC, stateD, 8u, 7, 9u, words);
                ApplyRoundOne(ref stateD, stateA, stateB, stateC, 9u, 12, 10u, words);
                ApplyRoundOne(ref stateC, stateD, stateA, stateB, 10u, 17, 11u, words);
                ApplyRoundOne(ref stateB, stateC, stateD, stateA, 11u, 22, 12u, words);
                ApplyRoundOne(ref stateA, stateB, stateC, stateD, 12u, 7, 13u, words);
                ApplyRoundOne(ref stateD, stateA, stateB, stateC, 13u, 12, 14u, words);
                ApplyRoundOne(ref stateC, stateD, stateA, stateB, 14u, 17, 15u, words);
                ApplyRoundOne(ref stateB, stateC, stateD, stateA, 15u, 22, 16u, words);
                ApplyRoundTwo(ref stateA, stateB, stateC, stateD, 1u, 5, 17u, words);
                ApplyRoundTwo(ref stateD, stateA, stateB, stateC, 6u, 9, 18u, words);
                ApplyRoundTwo(ref stateC, stateD, stateA, stateB, 11u, 14, 19u, words);
                ApplyRoundTwo(ref stateB, stateC, stateD, stateA, 0u, 20, 20u, words);
                ApplyRoundTwo(ref stateA, stateB, stateC, stateD, 5u, 5, 21u, words);
                ApplyRoundTwo(ref stateD, stateA, stateB, stateC, 10u, 9, 22u, words);
                ApplyRoundTwo(ref stateC, stateD, stateA, stateB, 15u, 14, 23u, words);
                ApplyRoundTwo(ref stateB, stateC, stateD, stateA, 4u, 20, 24u, words);
                ApplyRoundTwo(ref stateA, stateB, stateC, stateD, 9u, 5, 25u, words);
                ApplyRoundTwo(ref stateD, stateA, stateB, stateC, 14u, 9, 26u, words);
                ApplyRoundTwo(ref stateC, stateD, stateA, stateB, 3u, 14, 27u, words);
                ApplyRoundTwo(ref stateB, stateC, stateD, stateA, 8u, 20, 28u, words);
                ApplyRoundTwo(ref stateA, stateB, stateC, stateD, 13u, 5, 29u, words);
                ApplyRoundTwo(ref stateD, stateA, stateB, stateC, 2u, 9, 30u, words);
                ApplyRoundTwo(ref stateC, stateD, stateA, stateB, 7u, 14, 31u, words);
                ApplyRoundTwo(ref stateB, stateC, stateD, stateA, 12u, 20, 32u, words);
                ApplyRoundThree(ref stateA, stateB, stateC, stateD, 5u, 4, 33u, words);
                ApplyRoundThree(ref stateD, stateA, stateB, stateC, 8u, 11, 34u, words);
                ApplyRoundThree(ref stateC, stateD, stateA, stateB, 11u, 16, 35u, words);
                ApplyRoundThree(ref stateB, stateC, stateD, stateA, 14u, 23, 36u, words);
                ApplyRoundThree(ref stateA, stateB, stateC, stateD, 1u, 4, 37u, words);
                ApplyRoundThree(ref stateD, stateA, stateB, stateC, 4u, 11, 38u, words);
                ApplyRoundThree(ref stateC, stateD, stateA, stateB, 7u, 16, 39u, words);
                ApplyRoundThree(ref stateB, stateC, stateD, stateA, 10u, 23, 40u, words);
                ApplyRoundThree(ref stateA, stateB, stateC, stateD, 13u, 4, 41u, words);
                ApplyRoundThree(ref stateD, stateA, stateB, stateC, 0u, 11, 42u, words);
                ApplyRoundThree(ref stateC, stateD, stateA, stateB, 3u, 16, 43u, words);
                ApplyRoundThree(ref stateB, stateC, stateD, stateA, 6u, 23, 44u, words);
                ApplyRoundThree(ref stateA, stateB, stateC, stateD, 9u, 4, 45u, words);
                ApplyRoundThree(ref stateD, stateA, stateB, stateC, 12u, 11, 46u, words);
                ApplyRoundThree(ref stateC, stateD, stateA, stateB, 15u, 16, 47u, words);
                ApplyRoundThree(ref stateB, stateC, stateD, stateA, 2u, 23, 48u, words);
                ApplyRoundFour(ref stateA, stateB, stateC, stateD, 0u, 6, 49u, words);
                ApplyRoundFour(ref stateD, stateA, stateB, stateC, 7u, 10, 50u, words);
                ApplyRoundFour(ref stateC, stateD, stateA, stateB, 14u, 15, 51u, words);
                ApplyRoundFour(ref stateB, stateC, stateD, stateA, 5u, 21, 52u, words);
                ApplyRoundFour(ref stateA, stateB, stateC, stateD, 12u, 6, 53u, words);
                ApplyRoundFour(ref stateD, stateA, stateB, stateC, 3u, 10, 54u, words);
                ApplyRoundFour(ref stateC, stateD, stateA, stateB, 10u, 15, 55u, words);
                ApplyRoundFour(ref stateB, stateC, stateD, stateA, 1u, 21, 56u, words);
                ApplyRoundFour(ref stateA, stateB, stateC, stateD, 8u, 6, 57u, words);
                ApplyRoundFour(ref stateD, stateA, stateB, stateC, 15u, 10, 58u, words);
                ApplyRoundFour(ref stateC, stateD, stateA, stateB, 6u, 15, 59u, words);
                ApplyRoundFour(ref stateB, stateC, stateD, stateA, 13u, 21, 60u, words);
                ApplyRoundFour(ref stateA, stateB, stateC, stateD, 4u, 6, 61u, words);
                ApplyRoundFour(ref stateD, stateA, stateB, stateC, 11u, 10, 62u, words);
                ApplyRoundFour(ref stateC, stateD, stateA, stateB, 2u, 15, 63u, words);
                ApplyRoundFour(ref stateB, stateC, stateD, stateA, 9u, 21, 64u, words);
                // Feed-forward of the saved chaining values. All additions here and in the step
                // helpers wrap modulo 2^32, which relies on the default unchecked context.
                stateA = (stateA + savedA);
                stateB = (stateB + savedB);
                stateC = (stateC + savedC);
                stateD = (stateD + savedD);
            }
            // BitConverter uses machine byte order. On little-endian hosts the digest is A, B, C,
            // D, each stored low byte first.
            byte[] digest = new byte[16];
            System.Array.Copy(System.BitConverter.GetBytes(stateA), 0, digest, 0, 4);
            System.Array.Copy(System.BitConverter.GetBytes(stateB), 0, digest, 4, 4);
            System.Array.Copy(System.BitConverter.GetBytes(stateC), 0, digest, 8, 4);
            System.Array.Copy(System.BitConverter.GetBytes(stateD), 0, digest, 12, 4);
            return digest;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyRoundOne(ref uint target, uint second, uint third, uint fourth, uint wordIndex, ushort shift, uint step, uint[] words) {
            // Round one: each bit of second chooses between third and fourth.
            target = (second + RotateLeft((target + ((second & third) 
                            | (~second & fourth)) 
                            + words[wordIndex] + sineTable[(step - 1u)]), shift));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyRoundTwo(ref uint target, uint second, uint third, uint fourth, uint wordIndex, ushort shift, uint step, uint[] words) {
            // Round two: each bit of fourth chooses between second and third.
            target = (second + RotateLeft((target + ((second & fourth) 
                            | (third & ~fourth)) 
                            + words[wordIndex] + sineTable[(step - 1u)]), shift));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyRoundThree(ref uint target, uint second, uint third, uint fourth, uint wordIndex, ushort shift, uint step, uint[] words) {
            target = (second + RotateLeft((target + ((second ^ third ^ fourth) 
                            + (words[wordIndex] + sineTable[(step - 1u)]))), shift));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyRoundFour(ref uint target, uint second, uint third, uint fourth, uint wordIndex, ushort shift, uint step, uint[] words) {
            // Round four mixes with third ^ (second | ~fourth); unlike round three, operand order
            // matters here.
            target = (second + RotateLeft((target + ((third ^ (second | ~fourth)) 
                            + (words[wordIndex] + sineTable[(step - 1u)]))), shift));
        }
        
        /// <summary>
        /// C# masks shift counts to five bits, so a shift of 0 still returns value unchanged (value
        /// &gt;&gt; 32 acts as value &gt;&gt; 0). Callers pass only 4..23.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint RotateLeft(uint value, ushort shift) {
            return (((value >> (32 - shift)) 
                        | (value << shift)));
        }
        
        /// <summary>
        /// Runs the probe once and caches the result; later calls only read the flag. Concurrent
        /// first calls may both probe, which yields the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsRijndaelUnavailable() {
            if ((isAesChecked == false)) {
                ProbeRijndael();
                isAesChecked = true;
            }
            return rijndaelUnavailable;
        }
        
        /// <summary>
        /// When RijndaelManaged could not be constructed, this tries AesCryptoServiceProvider from
        /// System.Core first. Otherwise it tries RijndaelManaged first. Each branch falls back to
        /// the other, and an exception from the fallback reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SymmetricAlgorithm CreateSymmetricAlgorithm() {
            SymmetricAlgorithm algorithm = null;
            if (IsRijndaelUnavailable()) {
                try {
                    algorithm = ((SymmetricAlgorithm)(System.Activator.CreateInstance("System.Core, Version=3.5.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", "System.Security.Cryptography.AesCryptoServiceProvider").Unwrap()));
                }
                catch {
                    algorithm = new System.Security.Cryptography.RijndaelManaged();
                }
            }
            else {
                try {
                    algorithm = new System.Security.Cryptography.RijndaelManaged();
                }
                catch {
                    algorithm = ((SymmetricAlgorithm)(System.Activator.CreateInstance("System.Core, Version=3.5.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", "System.Security.Cryptography.AesCryptoServiceProvider").Unwrap()));
                }
            }
            return algorithm;
        }
        
        /// <summary>
        /// The constructor call is the test. Any exception marks Rijndael unavailable, and the
        /// instance is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ProbeRijndael() {
            try {
                new System.Security.Cryptography.RijndaelManaged();
                rijndaelUnavailable = false;
            }
            catch {
                rijndaelUnavailable = true;
            }
        }
        
        /// <summary>
        /// Uses the system MD5 provider only when the Rijndael probe succeeded, otherwise the
        /// managed Md5Hash. Both return a 16-byte digest of the same input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte[] ComputeHash2(byte[] data) {
            if ((IsRijndaelUnavailable() == false)) {
                using (System.Security.Cryptography.MD5CryptoServiceProvider provider = new System.Security.Cryptography.MD5CryptoServiceProvider()) {
                    return provider.ComputeHash(data);
                }
            }
            return Md5Hash(data);
        }
        
        /// <summary>
        /// Feeds exactly remaining bytes from the current stream position through TransformBlock,
        /// in chunks of at most buffer.Length. The caller must finish with TransformFinalBlock
        /// before reading the hash. buffer must be non-empty, otherwise chunkSize stays 0 and the
        /// loop never ends. A remaining of 0 does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HashStream(System.Security.Cryptography.HashAlgorithm algorithm, System.IO.Stream stream, uint remaining, byte[] buffer) {
            while ((remaining > 0u)) {
                int chunkSize;
                chunkSize = ((int)(((remaining > ((uint)(buffer.Length)))
                            ? ((uint)(buffer.Length))
                            : remaining)));
                stream.Read(buffer, 0, chunkSize);
                TransformChunk(algorithm, buffer, 0, chunkSize);
                remaining = (remaining - ((uint)(chunkSize)));
            }
        }
        
        /// <summary>
        /// The output buffer is the input buffer at the same offset, so the bytes are copied onto
        /// themselves and left unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void TransformChunk(System.Security.Cryptography.HashAlgorithm algorithm, byte[] buffer, int offset, int count) {
            algorithm.TransformBlock(buffer, offset, count, buffer, offset);
        }
        
        /// <summary>
        /// Maps an RVA to a file offset through the PE section table, which starts at
        /// sectionTableOffset with 40-byte entries. Returns 0 when no section's virtual range
        /// contains rva. The reader's position is left inside the table. Example: a section at VA
        /// 0x2000 with virtual size 0x1000 and raw pointer 0x400 maps rva 0x2150 to 0x400 + 0x150 =
        /// 0x550.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ResolveRva(uint rva, int sectionCount, long sectionTableOffset, System.IO.BinaryReader reader) {
            for (int section = 0; (section < sectionCount); section = (section + 1)) {
                // Offset 8 skips the 8-byte section name. The reads that follow are, in header
                // order, VirtualSize, VirtualAddress, SizeOfRawData (discarded) and
                // PointerToRawData.
                reader.BaseStream.Position = (sectionTableOffset + ((section * 40) 
                            + 8));
                uint virtualSize = reader.ReadUInt32();
                uint virtualAddress = reader.ReadUInt32();
                reader.ReadUInt32();
                uint rawDataPointer = reader.ReadUInt32();
                if (((virtualAddress <= rva) 
                            && (rva < (virtualAddress + virtualSize)))) {
                    return (rawDataPointer + (rva - virtualAddress));
                }
            }
            return 0u;
        }
    }
}
