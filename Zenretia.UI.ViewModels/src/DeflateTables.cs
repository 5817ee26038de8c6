/*
 * Supplies the DEFLATE tables and Huffman code machinery used for both encoding and decoding. The
 * static constructor does three things: it fills the length and distance base and extra-bit
 * tables, sets up the fixed literal/length and distance codes, and builds their decoding trees. A
 * dynamic code moves through frequencies, then ComputeCodeLengths (length-limited package-merge),
 * then CreateSymbols (canonical codes), then CreateTrees. RunLengthEncode packs a length list into
 * the code-length alphabet. The Lookup methods map length and distance values to and from their
 * symbols plus extra bits.
 */
using System;

internal sealed class DeflateTables
{
    /// <summary>
    /// Holds the fixed literal/length code after static construction. These fields are mutable, and
    /// CalculateEncodedBits prices frequencies against whatever they hold at the time of the call.
    /// </summary>
    internal static DeflateSymbol[] LiteralLengthSymbols;
    internal static DeflateSymbol[] DistanceSymbols;
    /// <summary>
    /// Decoding trees built from the two fixed tables during static construction.
    /// </summary>
    internal static HuffmanTrees Trees;
    internal static readonly int[] CodeLengthOrder;
    /// <summary>
    /// Indexed by length symbol minus 257, so its 29 entries cover symbols 257 to 285.
    /// </summary>
    internal static readonly int[] LengthBase;
    internal static readonly int[] LengthExtraBits;
    internal static readonly int[] DistanceBase;
    internal static readonly int[] DistanceExtraBits;

    static DeflateTables()
    {
        LiteralLengthSymbols = new DeflateSymbol[288];
        DistanceSymbols = new DeflateSymbol[32];

        // Order in which DEFLATE stores the code-length-alphabet lengths in a dynamic block
        // header.
        CodeLengthOrder = new int[] { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

        LengthBase = new int[]
        {
            3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31,
            35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258,
        };

        // Indices 0-7 and 28 (length 258) stay 0. The loop gives indices 8-11 one bit, 12-15 two
        // bits, and so on up to 24-27 with five bits, so each group of four spans 4×2^bits
        // lengths.
        LengthExtraBits = new int[29];
        var lengthBits = 0;
        for (var i = 8; i < 28; i++)
        {
            if (i % 4 == 0) lengthBits++;
            LengthExtraBits[i] = lengthBits;
        }

        DistanceBase = new int[]
        {
            1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193,
            257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577,
        };

        // Indices 0-3 stay 0. From index 4, each pair shares a bit count that rises by one per
        // pair, so 4-5 get 1 bit and 28-29 get 13, matching the gaps between DistanceBase entries.
        DistanceExtraBits = new int[30];
        var distanceBits = 0;
        for (var i = 4; i < 30; i++)
        {
            if (i % 2 == 0) distanceBits++;
            DistanceExtraBits[i] = distanceBits;
        }

        // Fixed code assignments: 0-143 take 8-bit codes from 48 up, 144-255 take 9-bit codes from
        // 400, 256-279 take 7-bit codes from 0, and 280-287 take 8-bit codes from 192.
        for (var i = 0; i <= 143; i++)
        {
            LiteralLengthSymbols[i].Code = 48 + i;
            LiteralLengthSymbols[i].Length = 8;
        }
        for (var i = 144; i <= 255; i++)
        {
            LiteralLengthSymbols[i].Code = 400 + i - 144;
            LiteralLengthSymbols[i].Length = 9;
        }
        for (var i = 256; i <= 279; i++)
        {
            LiteralLengthSymbols[i].Code = i - 256;
            LiteralLengthSymbols[i].Length = 7;
        }
        for (var i = 280; i <= 287; i++)
        {
            LiteralLengthSymbols[i].Code = 192 + i - 280;
            LiteralLengthSymbols[i].Length = 8;
        }
        // All 32 distance symbols, including 30 and 31, get their own index as a 5-bit code.
        for (var i = 0; i <= 31; i++)
        {
            DistanceSymbols[i].Code = i;
            DistanceSymbols[i].Length = 5;
        }

        // Must come after the table fills above, because BuildTree reads the Code and Length
        // values they set.
        Trees = CreateTrees(LiteralLengthSymbols, DistanceSymbols);
    }

    /// <summary>
    /// Dot product of the two arrays; weights must be at least as long as values, because the loop
    /// only bounds on values.Length.
    /// </summary>
    internal static int WeightedSum(int[] values, int[] weights)
    {
        var sum = 0;
        for (var i = 0; i < values.Length; i++)
        {
            sum += values[i] * weights[i];
        }
        return sum;
    }

    /// <summary>
    /// Counts code bits only, without extra bits, using the current symbol lengths. Frequency
    /// arrays longer than 288 or 32 entries run past the tables.
    /// </summary>
    internal static int CalculateEncodedBits(int[] literalFrequencies, int[] distanceFrequencies)
    {
        var bits = 0;
        for (var i = 0; i < literalFrequencies.Length; i++)
        {
            bits += literalFrequencies[i] * LiteralLengthSymbols[i].Length;
        }
        for (var i = 0; i < distanceFrequencies.Length; i++)
        {
            bits += distanceFrequencies[i] * DistanceSymbols[i].Length;
        }
        return bits;
    }

    /// <summary>
    /// Gives each symbol its length, then assigns canonical codes so that equal-length codes rise
    /// with symbol index.
    /// </summary>
    internal static DeflateSymbol[] CreateSymbols(int[] lengths)
    {
        var symbols = new DeflateSymbol[lengths.Length];
        for (var i = 0; i < lengths.Length; i++)
        {
            symbols[i].Length = lengths[i];
        }
        AssignCanonicalCodes(symbols);
        return symbols;
    }

    /// <summary>
    /// Reads symbols[0] before anything else, so the array must be non-empty. Example with lengths
    /// {2,1,3,3}: the counts give nextCodes[1]=0, [2]=2 and [3]=6, so the symbols get codes 10, 0,
    /// 110 and 111.
    /// </summary>
    internal static void AssignCanonicalCodes(DeflateSymbol[] symbols)
    {
        var maxLength = symbols[0].Length;
        for (var i = 1; i < symbols.Length; i++)
        {
            if (maxLength < symbols[i].Length) maxLength = symbols[i].Length;
        }

        var lengthCounts = new int[maxLength + 1];
        for (var i = 0; i < symbols.Length; i++)
        {
            lengthCounts[symbols[i].Length]++;
        }

        var nextCodes = new int[maxLength + 1];
        var code = 0;
        // Unused (zero-length) symbols must not shift the first code, so their count is cleared
        // before the code starts are computed.
        lengthCounts[0] = 0;
        for (var bits = 1; bits <= maxLength; bits++)
        {
            // Each length's first code is the previous length's start plus the number of codes
            // used at that length, shifted one bit longer.
            code = (code + lengthCounts[bits - 1]) << 1;
            nextCodes[bits] = code;
        }

        for (var i = 0; i < symbols.Length; i++)
        {
            var length = symbols[i].Length;
            // Zero-length symbols get no code and keep their existing Code value.
            if (length != 0)
            {
                symbols[i].Code = nextCodes[length];
                nextCodes[length]++;
            }
        }
    }

    internal static HuffmanTrees CreateTrees(DeflateSymbol[] literalLengthSymbols, DeflateSymbol[] distanceSymbols)
    {
        return new HuffmanTrees
        {
            LiteralLengthTree = BuildTree(literalLengthSymbols),
            DistanceTree = BuildTree(distanceSymbols),
        };
    }

    /// <summary>
    /// Only symbols with a positive length enter the tree. SymbolRef keeps each one's original
    /// index, because the filtered array is packed from zero.
    /// </summary>
    internal static TreeNode BuildTree(DeflateSymbol[] symbols)
    {
        var refs = new SymbolRef[symbols.Length];
        var count = 0;
        for (var i = 0; i < symbols.Length; i++)
        {
            if (symbols[i].Length <= 0) continue;
            var symbolRef = default(SymbolRef);
            symbolRef.Symbol = symbols[i];
            symbolRef.Index = (ushort)i;
            refs[count++] = symbolRef;
        }
        return BuildNode(refs, count, 0, 0);
    }

    /// <summary>
    /// Recursively splits symbols by the bit at position depth, counted from each code's most
    /// significant bit, with prefix holding the path walked so far. A symbol whose length equals
    /// depth and whose code equals prefix ends the path and makes this node a leaf. Example: code
    /// 110 of length 3 goes right, right, left, then becomes a leaf at depth 3.
    /// </summary>
    private static TreeNode BuildNode(SymbolRef[] refs, int count, int prefix, int depth)
    {
        var zeros = new SymbolRef[count];
        var ones = new SymbolRef[count];
        var node = new TreeNode();
        node.IsLeaf = false;
        int onesCount = 0, zerosCount = 0;

        for (var i = 0; i < count; i++)
        {
            var symbolRef = refs[i];
            if (symbolRef.Symbol.Length == depth && symbolRef.Symbol.Code == prefix)
            {
                node.IsLeaf = true;
                node.SymbolIndex = symbolRef.Index;
                continue;
            }

            // Picks the bit for the next level; for Length 3 at depth 0 this shifts by 2 to reach
            // the top bit.
            if (((symbolRef.Symbol.Code >> (symbolRef.Symbol.Length - depth - 1)) & 1) != 0)
            {
                ones[onesCount++] = symbolRef;
            }
            else
            {
                zeros[zerosCount++] = symbolRef;
            }
        }

        // In a prefix-free code, a leaf's group holds only that symbol, so children are built only
        // for inner nodes. A side with no symbols stays null.
        if (!node.IsLeaf)
        {
            if (zerosCount > 0)
            {
                node.Left = BuildNode(zeros, zerosCount, prefix << 1, depth + 1);
            }
            if (onesCount > 0)
            {
                node.Right = BuildNode(ones, onesCount, (prefix << 1) | 1, depth + 1);
            }
        }
        return node;
    }

    /// <summary>
    /// Symbol must be 257 to 285. Example: 265 maps to index 8, giving base length 11 with 1 extra
    /// bit.
    /// </summary>
    internal static void LookupLengthCode(int symbol, out int baseLength, out int extraBits)
    {
        baseLength = LengthBase[symbol - 257];
        extraBits = LengthExtraBits[symbol - 257];
    }

    /// <summary>
    /// Length must be 3 to 258. On a miss, ~index is the first larger base, so subtracting one
    /// picks the largest base not above length. Example: 12 misses with insertion point 9 (base
    /// 13), so index 8 gives symbol 265 and extra value 1 in 1 bit.
    /// </summary>
    internal static void LookupLengthSymbol(int length, out int symbol, out int extraValue, out int extraBits)
    {
        var index = Array.BinarySearch(LengthBase, length);
        // A length of 258 is found exactly at index 28, giving symbol 285 with 0 extra bits rather
        // than 284 plus 31.
        if (index < 0)
        {
            index = ~index - 1;
        }
        symbol = index + 257;
        extraValue = length - LengthBase[index];
        extraBits = LengthExtraBits[index];
    }

    /// <summary>
    /// Uses the same search over DistanceBase, and the symbol equals the table index. Example: 100
    /// falls between 97 and 129, giving symbol 13 and extra value 3 in 5 bits.
    /// </summary>
    internal static void LookupDistanceSymbol(int distance, out int symbol, out int extraValue, out int extraBits)
    {
        var index = Array.BinarySearch(DistanceBase, distance);
        if (index < 0)
        {
            index = ~index - 1;
        }
        symbol = index;
        extraValue = distance - DistanceBase[index];
        extraBits = DistanceExtraBits[index];
    }

    internal static int[] ComputeLimitedLengths(int[] frequencies, int maxLength)
    {
        return LengthLimiter.ComputeOptimalLengths(frequencies, maxLength);
    }

    /// <summary>
    /// 15 is the longest code length DEFLATE allows for literal/length and distance codes.
    /// </summary>
    internal static int[] ComputeCodeLengths(int[] frequencies)
    {
        return LengthLimiter.ComputeOptimalLengths(frequencies, 15);
    }

    /// <summary>
    /// Extra bits after each repeat code: 16 repeats the previous length 3-6 times (2 bits), 17
    /// writes 3-10 zeros (3 bits), and 18 writes 11-138 zeros (7 bits).
    /// </summary>
    internal static int GetRepeatExtraBits(int code)
    {
        switch (code)
        {
            case 16:
                return 2;
            case 17:
                return 3;
            case 18:
                return 7;
            default:
                return 0;
        }
    }

    /// <summary>
    /// The output places each 16, 17 or 18 code directly before its extra value, so readers must
    /// pair them using GetRepeatExtraBits. All other entries are plain lengths.
    /// </summary>
    internal static int[] RunLengthEncode(int[] lengths, int offset, int count)
    {
        var result = new IntList();
        var i = 0;
        while (i < count)
        {
            if (lengths[offset + i] == 0)
            {
                // The do-while counts the current zero first and caps a run at 138, the most that
                // code 18 can express.
                var run = 0;
                do
                {
                    run++;
                }
                while (i + run < count && run < 138 && lengths[offset + i + run] == 0);

                // Runs of 1 or 2 zeros are written as literal zeros, since repeat codes only cover
                // runs of 3 or more.
                if (run < 3)
                {
                    if (run >= 1) result.Add(0);
                    if (run >= 2) result.Add(0);
                }
                else if (run < 11)
                {
                    result.Add(17);
                    result.Add(run - 3);
                }
                else
                {
                    result.Add(18);
                    result.Add(run - 11);
                }
                i += run;
            }
            else
            {
                // A nonzero length is written literally once, because code 16 only copies a value
                // that has already been emitted.
                var value = lengths[offset + i++];
                result.Add(value);

                var repeat = 0;
                // Counts up to 6 following copies, the most one code 16 covers. Example: 5,5,5,5,5
                // gives the value 5, then 16 with extra 1 for 4 repeats.
                while (i + repeat < count && repeat < 6 && lengths[offset + i + repeat] == value)
                {
                    repeat++;
                }

                // With fewer than 3 copies, i is not advanced past them, so each copy is emitted
                // on later passes; 5,5,5 stays as three literal 5s.
                if (repeat < 3) continue;

                result.Add(16);
                result.Add(repeat - 3);
                i += repeat;
            }
        }
        return result.ToArray();
    }

    private sealed class LengthLimiter
    {
        /// <summary>
        /// Sorts symbols by frequency while carrying their indices along, and drops zero-frequency
        /// symbols, which keep length 0. It then maps the computed lengths back to the original
        /// positions.
        /// </summary>
        internal static int[] ComputeOptimalLengths(int[] frequencies, int maxLength)
        {
            var order = new int[frequencies.Length];
            var sorted = new int[frequencies.Length];
            for (var i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }

            Array.Copy(frequencies, sorted, frequencies.Length);
            // Array.Sort with a second array reorders order alongside the keys, so order[j] is the
            // original index of sorted[j].
            Array.Sort(sorted, order);

            var first = 0;
            while (first < sorted.Length && sorted[first] == 0)
            {
                first++;
            }

            var weights = new int[sorted.Length - first];
            Array.Copy(sorted, first, weights, 0, weights.Length);

            int[] lengths;
            if (weights.Length == 0)
            {
                lengths = new int[0];
            }
            else if (weights.Length == 1)
            {
                // A single used symbol still needs a one-bit code.
                lengths = new int[] { 1 };
            }
            else
            {
                lengths = PackageMerge(weights, maxLength);
            }

            var result = new int[frequencies.Length];
            for (var i = 0; i < lengths.Length; i++)
            {
                // lengths[i] belongs to weights[i], which is sorted[i + first].
                result[order[i + first]] = lengths[i];
            }
            return result;
        }

        /// <summary>
        /// Level 0 holds the sorted weights, and each later level merges pairs of the previous
        /// level with the weights again. The backward pass takes 2(n−1) items at the top level.
        /// Each item matching the next weight adds one to that symbol's length, and each package
        /// found makes the level below take two more items. Example: weights {1,1,2,4} with
        /// maxLength 3 give lengths 3, 3, 2, 1.
        /// </summary>
        private static int[] PackageMerge(int[] weights, int maxLength)
        {
            var symbolCount = weights.Length;
            var levels = new int[maxLength][];
            levels[0] = weights;

            // With an odd count the last item stays unpaired, because integer division drops it.
            var packages = new int[weights.Length / 2];
            for (var i = 0; i < packages.Length; i++)
            {
                packages[i] = weights[i * 2] + weights[i * 2 + 1];
            }

            for (var level = 1; level < maxLength; level++)
            {
                var merged = Merge(packages, weights);
                levels[level] = merged;
                packages = new int[merged.Length / 2];
                for (var i = 0; i < packages.Length; i++)
                {
                    packages[i] = merged[i * 2] + merged[i * 2 + 1];
                }
            }

            var lengths = new int[symbolCount];
            var take = symbolCount - 1;
            for (var level = maxLength - 1; level >= 0; level--)
            {
                var items = levels[level];
                var packageCount = 0;
                var symbolIndex = 0;
                for (var k = 0; k < take * 2; k++)
                {
                    // An item equal to the next unused weight counts as that symbol; any other
                    // item is a package.
                    if (symbolIndex < weights.Length && weights[symbolIndex] == items[k])
                    {
                        lengths[symbolIndex]++;
                        symbolIndex++;
                    }
                    else
                    {
                        packageCount++;
                    }
                }
                take = packageCount;
            }
            return lengths;
        }

        /// <summary>
        /// Two-pointer merge of two ascending arrays. On a tie the weight goes first, which the
        /// value match in PackageMerge relies on.
        /// </summary>
        private static int[] Merge(int[] packages, int[] weights)
        {
            var result = new int[packages.Length + weights.Length];
            int packageIndex = 0, weightIndex = 0, resultIndex = 0;

            while (packageIndex < packages.Length && weightIndex < weights.Length)
            {
                if (packages[packageIndex] < weights[weightIndex])
                {
                    result[resultIndex++] = packages[packageIndex++];
                }
                else
                {
                    result[resultIndex++] = weights[weightIndex++];
                }
            }
            while (packageIndex < packages.Length)
            {
                result[resultIndex++] = packages[packageIndex++];
            }
            while (weightIndex < weights.Length)
            {
                result[resultIndex++] = weights[weightIndex++];
            }
            return result;
        }
    }

    /// <summary>
    /// Pairs a copied symbol with its index in the unfiltered array; that index becomes the leaf's
    /// SymbolIndex.
    /// </summary>
    private struct SymbolRef
    {
        internal DeflateSymbol Symbol;
        internal ushort Index;
    }
}
