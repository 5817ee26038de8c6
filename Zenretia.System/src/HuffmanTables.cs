/*
 * Builds the tables for a Huffman scheme with a literal/length alphabet, a distance alphabet and a
 * code-length alphabet. The static constructor fills the extra-bit tables and the fixed code
 * tables, then builds their bit trees, so FixedTrees is ready before any member is first used. A
 * custom code runs from frequencies through ComputeCodeLengths (length-limited package-merge),
 * then CreateCodes, then CreateTrees. EncodeLength and EncodeDistance map a value to a symbol plus
 * extra bits, and RunLengthEncode shortens a list of code lengths with the repeat symbols 16, 17
 * and 18.
 */
using System;

sealed class HuffmanTables {

    internal static HuffmanSymbol[] FixedLiteralCodes;
    internal static HuffmanSymbol[] FixedDistanceCodes;
    internal static TreePair FixedTrees;
    static HuffmanTables() {
        int index, bits = 0;
        // Permutation of code-length symbols 0 to 18: the repeat symbols 16, 17 and 18 come first,
        // then lengths alternate outward from 8 and end with 1 and 15.
        CodeLengthOrder = new int[19];
        CodeLengthOrder[0] = 16;
        CodeLengthOrder[1] = 17;
        CodeLengthOrder[2] = 18;
        CodeLengthOrder[3] = 0;
        CodeLengthOrder[4] = 8;
        CodeLengthOrder[5] = 7;
        CodeLengthOrder[6] = 9;
        CodeLengthOrder[7] = 6;
        CodeLengthOrder[8] = 10;
        CodeLengthOrder[9] = 5;
        CodeLengthOrder[10] = 11;
        CodeLengthOrder[11] = 4;
        CodeLengthOrder[12] = 12;
        CodeLengthOrder[13] = 3;
        CodeLengthOrder[14] = 13;
        CodeLengthOrder[15] = 2;
        CodeLengthOrder[16] = 14;
        CodeLengthOrder[17] = 1;
        CodeLengthOrder[18] = 15;
        FixedLiteralCodes = new HuffmanSymbol[288];
        FixedDistanceCodes = new HuffmanSymbol[32];
        LengthBases[28] = 258;
        LengthExtraBits = new int[29];
        // Indices 0 to 7 keep 0, and the count rises at each multiple of 4, so 8 to 11 get 1 and
        // 24 to 27 get 5. Index 28 (base 258) stays 0.
        for (index = 8; index < 28; index++) {
            if (index % 4 == 0) {
                bits++;
            }
            LengthExtraBits[index] = bits;
        }
        DistanceExtraBits = new int[30];
        bits = 0;
        // Indices 0 to 3 keep 0, and the count rises at each even index, so 4 and 5 get 1 and 28
        // and 29 get 13.
        for (int i = 4; i < 30; i++) {
            if (i % 2 == 0) {
                bits++;
            }
            DistanceExtraBits[i] = bits;
        }
        // The four ranges get zv 8, 9, 7 and 8, with zu counting up from 48, 400, 0 and 192. For
        // example, symbol 144 gets zu 400 and symbol 287 gets zu 199.
        for (int i = 0; i <= 143; i++) {
            FixedLiteralCodes[i].zu = 48 + i;
            FixedLiteralCodes[i].zv = 8;
        }
        for (int i = 144; i <= 255; i++) {
            FixedLiteralCodes[i].zu = 400 + i - 144;
            FixedLiteralCodes[i].zv = 9;
        }
        for (int i = 256; i <= 279; i++) {
            FixedLiteralCodes[i].zu = i - 256;
            FixedLiteralCodes[i].zv = 7;
        }
        for (int i = 280; i <= 287; i++) {
            FixedLiteralCodes[i].zu = 192 + i - 280;
            FixedLiteralCodes[i].zv = 8;
        }
        for (int i = 0; i <= 31; i++) {
            FixedDistanceCodes[i].zu = i;
            FixedDistanceCodes[i].zv = 5;
        }
        FixedTrees = CreateTrees(FixedLiteralCodes, FixedDistanceCodes);
    }

    internal static int DotProduct(int[] left, int[] right) {
        int sum = 0;
        for (int i = 0; i < left.Length; i++) {
            sum += left[i] * right[i];
        }
        return sum;
    }

    /// <summary>
    /// Each count, indexed by symbol, is weighted by that symbol's fixed zv. Arrays longer than 288
    /// or 32 entries throw.
    /// </summary>
    internal static int ComputeTotalBits(int[] literalCounts, int[] distanceCounts) {
        int total = 0;
        for (int i = 0; i < literalCounts.Length; i++) {
            total += literalCounts[i] * FixedLiteralCodes[i].zv;
        }
        for (int i = 0; i < distanceCounts.Length; i++) {
            total += distanceCounts[i] * FixedDistanceCodes[i].zv;
        }
        return total;
    }

    internal static readonly int[] CodeLengthOrder;
    /// <summary>
    /// A length symbol covers base to base plus 2^extra minus 1, so index 8 (symbol 265) covers 11
    /// and 12.
    /// </summary>
    internal static readonly int[] LengthBases = new int[] {
        3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31, 35, 43, 51, 59,
        67, 83, 99, 115, 131, 163, 195, 227, 258,
    };
    internal static readonly int[] LengthExtraBits;
    /// <summary>
    /// With DistanceExtraBits, index 4 covers 5 and 6, and index 29 covers 24577 to 32768.
    /// </summary>
    internal static readonly int[] DistanceBases = new int[] {
        1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193,
        257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577,
    };
    internal static readonly int[] DistanceExtraBits;

    /// <summary>
    /// A length of 0 leaves zu at 0, and BuildTree later skips that symbol.
    /// </summary>
    internal static HuffmanSymbol[] CreateCodes(int[] lengths) {
        HuffmanSymbol[] symbols = new HuffmanSymbol[lengths.Length];
        for (int i = 0; i < lengths.Length; i++) {
            symbols[i].zv = lengths[i];
        }
        AssignCanonicalCodes(symbols);
        return symbols;
    }

    /// <summary>
    /// Codes of equal length are consecutive in symbol order, and each length's first code follows
    /// the shorter ones shifted left. Lengths {2, 1, 3, 3} give first codes 0, 2 and 6, so zu
    /// becomes 2, 0, 6 and 7. The array must not be empty.
    /// </summary>
    internal static void AssignCanonicalCodes(HuffmanSymbol[] symbols) {
        int maxLength = symbols[0].zv;
        for (int i = 1; i < symbols.Length; i++) {
            if (maxLength < symbols[i].zv) {
                maxLength = symbols[i].zv;
            }
        }
        int[] lengthCounts = new int[maxLength + 1];
        for (int i = 0; i < symbols.Length; i++) {
            lengthCounts[symbols[i].zv]++;
        }
        int[] nextCodes = new int[maxLength + 1];
        int code = 0;
        // Unused symbols were counted under length 0; clearing that count keeps them from shifting
        // the first codes.
        lengthCounts[0] = 0;
        for (int i = 1; i <= maxLength; i++) {
            code = (code + lengthCounts[i - 1]) << 1;
            nextCodes[i] = code;
        }
        for (int i = 0; i < symbols.Length; i++) {
            int length = symbols[i].zv;
            if (length != 0) {
                symbols[i].zu = nextCodes[length];
                nextCodes[length]++;
            }
        }
    }

    internal static TreePair CreateTrees(HuffmanSymbol[] literalCodes, HuffmanSymbol[] distanceCodes) {
        HuffmanNode literalTree = BuildTree(literalCodes);
        HuffmanNode distanceTree = BuildTree(distanceCodes);
        TreePair pair = new TreePair();
        pair.LiteralTree = literalTree;
        pair.DistanceTree = distanceTree;
        return pair;
    }

    /// <summary>
    /// Only symbols with a non-zero zv are kept, each tagged with its index so a leaf can report
    /// it. The ushort cast limits tables to 65536 entries.
    /// </summary>
    internal static HuffmanNode BuildTree(HuffmanSymbol[] codes) {
        HuffmanTables.SymbolEntry[] entries = new HuffmanTables.SymbolEntry[codes.Length];
        int count = 0;
        for (int i = 0; i < codes.Length; i++) {
            if (codes[i].zv > 0) {
                HuffmanTables.SymbolEntry entry = new HuffmanTables.SymbolEntry();
                entry.Symbol = codes[i];
                entry.Index = (ushort)i;
                entries[count++] = entry;
            }
        }
        return BuildNode(entries, count, 0, 0);
    }
    /// <summary>
    /// The entry whose zv equals depth and whose zu equals prefix ends here and makes this node a
    /// leaf. Every other entry goes left or right by its next bit. For a prefix-free code a leaf
    /// has no leftover entries, so children are built only for inner nodes.
    /// </summary>
    private static HuffmanNode BuildNode(HuffmanTables.SymbolEntry[] entries, int count, int prefix, int depth) {
        HuffmanTables.SymbolEntry[] zeroEntries = new HuffmanTables.SymbolEntry[count];
        HuffmanTables.SymbolEntry[] oneEntries = new HuffmanTables.SymbolEntry[count];
        HuffmanNode node = new HuffmanNode();
        node.IsLeaf = false;
        int oneCount = 0, zeroCount = 0;
        for (int i = 0; i < count; i++) {
            HuffmanTables.SymbolEntry entry = entries[i];
            if ((entry.Symbol.zv == depth) && (entry.Symbol.zu == prefix)) {
                node.IsLeaf = true;
                node.Symbol = entry.Index;
                continue;
            }
            // This reads the code from its top bit. For zv 3 and zu 6 (110) at depth 0 the bit is
            // 1, so the entry goes right.
            if (((entry.Symbol.zu >> (entry.Symbol.zv - depth - 1)) & 1) != 0) {
                oneEntries[oneCount++] = entry;
            } else {
                zeroEntries[zeroCount++] = entry;
            }
        }
        if (!node.IsLeaf) {
            if (zeroCount > 0) {
                node.Left = BuildNode(zeroEntries, zeroCount, (prefix << 1), depth + 1);
            }
            if (oneCount > 0) {
                node.Right = BuildNode(oneEntries, oneCount, (prefix << 1) | 1, depth + 1);
            }
        }
        return node;
    }
    internal static void GetLengthBase(int symbol, out int baseLength, out int extraBits) {
        baseLength = LengthBases[symbol - 257];
        extraBits = LengthExtraBits[symbol - 257];
    }
    internal static void EncodeLength(int length, out int symbol, out int extraValue, out int extraBits) {
        int index = Array.BinarySearch(LengthBases, length);
        if (index < 0) {
            // On a miss, one less than the insertion point gives the largest base below the value.
            // Length 12 misses at index 9 (base 13), so index 8 gives symbol 265 with extra value
            // 1 in 1 bit. Valid lengths are 3 to 258.
            index = ~index - 1;
        }
        symbol = index + 257;
        extraBits = LengthExtraBits[index];
        extraValue = length - LengthBases[index];
    }
    internal static void EncodeDistance(int distance, out int symbol, out int extraValue, out int extraBits) {
        int index = Array.BinarySearch(DistanceBases, distance);
        if (index < 0) {
            index = ~index - 1;
        }
        // Distance 6 falls between bases 5 and 7, giving symbol 4 with extra value 1 in 1 bit.
        symbol = index;
        extraValue = distance - DistanceBases[index];
        extraBits = DistanceExtraBits[index];
    }
    internal static int[] ComputeLengthLimited(int[] frequencies, int maxLength) {
        return HuffmanTables.LengthCalculator.BuildLengthsLimited(frequencies, maxLength);
    }
    internal static int[] ComputeCodeLengths(int[] frequencies) {
        return ComputeLengthLimited(frequencies, 15);
    }
    private sealed class LengthCalculator {
        /// <summary>
        /// Frequencies are sorted in ascending order, with their original indices carried along in
        /// order. Zero frequencies are dropped, and each remaining length is written back at its
        /// original index, so zero-frequency symbols keep length 0.
        /// </summary>
        internal static int[] BuildLengthsLimited(int[] frequencies, int maxLength) {
            int[] order = new int[frequencies.Length];
            for (int i = 0; i < order.Length; i++) {
                order[i] = i;
            }
            int[] sorted = new int[frequencies.Length];
            Array.Copy(frequencies, sorted, frequencies.Length);
            Array.Sort(sorted, order);
            int zeroCount = 0;
            while ((zeroCount < sorted.Length) && (sorted[zeroCount] == 0)) {
                ++zeroCount;
            }
            int[] used = new int[sorted.Length - zeroCount];
            Array.Copy(sorted, zeroCount, used, 0, used.Length);
            int[] lengths;
            if (used.Length == 0) {
                lengths = new int[0];
            } else if (used.Length == 1) {
                // A single used symbol still gets a 1-bit length instead of the 0 that marks
                // unused symbols.
                lengths = new int[] { 1 };
            } else {
                lengths = PackageMerge(used, maxLength);
            }
            int[] result = new int[frequencies.Length];
            for (int i = 0; i < lengths.Length; i++) {
                result[order[i + zeroCount]] = lengths[i];
            }
            return result;
        }
        /// <summary>
        /// Each level merges the pairwise sums of the level below with the original weights, and
        /// selection starts with the first 2n - 2 items of the top level. Walking down, each chosen
        /// weight adds a bit to its symbol, and each chosen package pulls two items from the level
        /// below. Weights {1, 1, 2, 4} with maxLength 2 give all lengths 2, where maxLength 3 gives
        /// 3, 3, 2, 1.
        /// </summary>
        private static int[] PackageMerge(int[] weights, int maxLength) {
            int symbolCount = weights.Length;
            int[] packages = new int[weights.Length / 2];
            for (int i = 0; i < packages.Length; i++) {
                packages[i] = weights[i * 2] + weights[i * 2 + 1];
            }
            int[][] levels = new int[maxLength][];
            levels[0] = weights;
            for (int level = 1; level < maxLength; level++) {
                int[] merged = Merge(packages, weights);
                levels[level] = merged;
                packages = new int[merged.Length / 2];
                for (int i = 0; i < packages.Length; i++) {
                    packages[i] = merged[i * 2] + merged[i * 2 + 1];
                }
            }
            int[] lengths = new int[symbolCount];
            int selected = symbolCount - 1;
            for (int level = maxLength - 1; level >= 0; level--) {
                int[] items = levels[level];
                int packageCount = 0;
                for (int symbol = 0, i = 0; i < selected * 2; i++) {
                    // Items are told apart by value. This works because Merge puts a weight before
                    // an equal package, and symbol walks the weights in order.
                    if ((symbol < weights.Length) && (weights[symbol] == items[i])) {
                        lengths[symbol]++;
                        ++symbol;
                    } else {
                        ++packageCount;
                    }
                }
                selected = packageCount;
            }
            return lengths;
        }
        /// <summary>
        /// Merges two ascending arrays; on a tie the right element goes first, which PackageMerge
        /// needs to tell weights from packages.
        /// </summary>
        private static int[] Merge(int[] left, int[] right) {
            int[] result = new int[left.Length + right.Length];
            int count = 0;
            for (int leftIndex = 0, rightIndex = 0; leftIndex < left.Length || rightIndex < right.Length;) {
                if (leftIndex >= left.Length) {
                    result[count++] = right[rightIndex++];
                } else if (rightIndex >= right.Length) {
                    result[count++] = left[leftIndex++];
                } else {
                    if (left[leftIndex] < right[rightIndex]) {
                        result[count++] = left[leftIndex++];
                    } else {
                        result[count++] = right[rightIndex++];
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Output is flat: 16, 17 and 18 are each followed directly by their extra value, whose width
    /// GetCodeLengthExtraBits gives.
    /// </summary>
    internal static int[] RunLengthEncode(int[] lengths, int offset, int count) {
        IntBuffer output = new IntBuffer();
        int position = 0;
        while (position < count) {
            if (lengths[offset + position] == 0) {
                int run = 0;
                do {
                    ++run;
                } while (((position + run) < count) && (run < 138) && (lengths[offset + position + run] == 0));
                // Zero runs of 1 or 2 stay literal; runs of 3 to 10 become 17 with run - 3, and
                // runs of 11 to 138 become 18 with run - 11. For example, 140 zeros give 18, 127,
                // 0, 0.
                if (run < 3) {
                    if (run >= 1) {
                        output.Add(0);
                    }
                    if (run >= 2) {
                        output.Add(0);
                    }
                } else if (run < 11) {
                    output.Add(17);
                    output.Add(run - 3);
                } else {
                    output.Add(18);
                    output.Add(run - 11);
                }
                position += run;
            } else {
                // A non-zero length is written once, then up to 6 following copies become 16 with
                // repeat - 3. Fewer than 3 copies are left to later passes, so five 5s give 5, 16,
                // 1.
                int value = lengths[offset + position++];
                output.Add(value);
                int repeat = 0;
                while (((position + repeat) < count) && (repeat < 6) && (lengths[offset + position + repeat] == value)) {
                    repeat++;
                }
                if (repeat >= 3) {
                    output.Add(16);
                    output.Add(repeat - 3);
                    position += repeat;
                }
            }
        }
        return output.ToArray();
    }
    /// <summary>
    /// The widths 2, 3 and 7 bits fit the ranges 0 to 3, 0 to 7 and 0 to 127 that RunLengthEncode
    /// writes.
    /// </summary>
    internal static int GetCodeLengthExtraBits(int symbol) {
        switch (symbol) {
            case 16: return 2;
            case 17: return 3;
            case 18: return 7;
            default: return 0;
        }
    }
    private struct SymbolEntry {
        internal HuffmanSymbol Symbol;
        internal ushort Index;
    }
}
