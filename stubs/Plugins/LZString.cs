// Stands in for the LZString plug-in (LZStringCSharp): LZ-string compression to and from its Base64 form.
using System;
using System.Collections.Generic;
using System.Text;

namespace LZStringCSharp
{
    public class LZString
    {
        const string KeyStr = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/=";

        public static string CompressToBase64(string input)
        {
            if (input == null) return string.Empty;
            string res = Compress(input, 6, a => KeyStr[a]);
            switch (res.Length % 4)
            {
                case 1: return res + "===";
                case 2: return res + "==";
                case 3: return res + "=";
                default: return res;
            }
        }

        public static string DecompressFromBase64(string input)
        {
            if (input == null) return string.Empty;
            if (input == string.Empty) return null;
            return Decompress(input.Length, 32, i => i < input.Length ? Math.Max(KeyStr.IndexOf(input[i]), 0) : 0);
        }

        class BitWriter
        {
            public StringBuilder Out = new StringBuilder();
            int val, pos, bitsPerChar;
            Func<int, char> toChar;

            public BitWriter(int bitsPerChar, Func<int, char> toChar) { this.bitsPerChar = bitsPerChar; this.toChar = toChar; }

            public void Write(int value, int bits)
            {
                for (int i = 0; i < bits; i++)
                {
                    val = (val << 1) | (value & 1);
                    if (pos == bitsPerChar - 1) { pos = 0; Out.Append(toChar(val)); val = 0; }
                    else pos++;
                    value >>= 1;
                }
            }

            public void Flush()
            {
                while (true)
                {
                    val <<= 1;
                    if (pos == bitsPerChar - 1) { Out.Append(toChar(val)); break; }
                    pos++;
                }
            }
        }

        static string Compress(string input, int bitsPerChar, Func<int, char> toChar)
        {
            Dictionary<string, int> dict = new Dictionary<string, int>();
            HashSet<string> toCreate = new HashSet<string>();
            BitWriter bw = new BitWriter(bitsPerChar, toChar);
            string w = string.Empty;
            int enlargeIn = 2, dictSize = 3, numBits = 2;
            Action emit = () =>
            {
                if (toCreate.Contains(w))
                {
                    int code = w[0];
                    if (code < 256) { bw.Write(0, numBits); bw.Write(code, 8); }
                    else { bw.Write(1, numBits); bw.Write(code, 16); }
                    if (--enlargeIn == 0) { enlargeIn = 1 << numBits; numBits++; }
                    toCreate.Remove(w);
                }
                else bw.Write(dict[w], numBits);
                if (--enlargeIn == 0) { enlargeIn = 1 << numBits; numBits++; }
            };
            foreach (char ch in input)
            {
                string c = ch.ToString();
                if (!dict.ContainsKey(c)) { dict[c] = dictSize++; toCreate.Add(c); }
                string wc = w + c;
                if (dict.ContainsKey(wc)) { w = wc; continue; }
                emit();
                dict[wc] = dictSize++;
                w = c;
            }
            if (w != string.Empty) emit();
            bw.Write(2, numBits);
            bw.Flush();
            return bw.Out.ToString();
        }

        static string Decompress(int length, int resetValue, Func<int, int> next)
        {
            List<string> dict = new List<string> { "0", "1", "2" };
            int enlargeIn = 4, numBits = 3, val = next(0), position = resetValue, index = 1;
            Func<int, int> read = n =>
            {
                int bits = 0;
                for (int power = 1, i = 0; i < n; i++, power <<= 1)
                {
                    int b = val & position;
                    position >>= 1;
                    if (position == 0) { position = resetValue; val = next(index++); }
                    if (b > 0) bits |= power;
                }
                return bits;
            };
            string c;
            switch (read(2))
            {
                case 0: c = ((char)read(8)).ToString(); break;
                case 1: c = ((char)read(16)).ToString(); break;
                default: return string.Empty;
            }
            dict.Add(c);
            string w = c;
            StringBuilder result = new StringBuilder(c);
            while (true)
            {
                if (index > length) return string.Empty;
                int cc = read(numBits);
                if (cc == 0 || cc == 1)
                {
                    dict.Add(((char)read(cc == 0 ? 8 : 16)).ToString());
                    cc = dict.Count - 1;
                    enlargeIn--;
                }
                else if (cc == 2) return result.ToString();
                if (enlargeIn == 0) { enlargeIn = 1 << numBits; numBits++; }
                string entry;
                if (cc < dict.Count) entry = dict[cc];
                else if (cc == dict.Count) entry = w + w[0];
                else return null;
                result.Append(entry);
                dict.Add(w + entry[0]);
                enlargeIn--;
                w = entry;
                if (enlargeIn == 0) { enlargeIn = 1 << numBits; numBits++; }
            }
        }
    }
}
