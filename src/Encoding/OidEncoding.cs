using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace Asn1DecoderNet5.Encoding
{
    /// <summary>
    /// Converts between an OID's dotted text and the content octets of its BER/DER encoding
    /// (ITU-T X.690, 8.19), with no tag or length bytes.
    /// </summary>
    public static class OidEncoding
    {
        public static byte[] GetBytes(string oid)
        {
            string[] arcs = oid.Split('.');
            var bytes = new List<byte>();

            // The first two arcs X.Y form one subidentifier 40*X+Y; each later arc is one.
            BigInteger firstSubidentifier = BigInteger.Parse(arcs[0], NumberStyles.None) * 40 + BigInteger.Parse(arcs[1], NumberStyles.None);
            for (int i = 1; i < arcs.Length; i++)
            {
                BigInteger subidentifier = i == 1 ? firstSubidentifier : BigInteger.Parse(arcs[i], NumberStyles.None);

                // Base 128, most significant group first, high bit set on all but the last byte.
                int start = bytes.Count;
                bytes.Add((byte)(subidentifier & 0x7F));
                while ((subidentifier >>= 7) > 0)
                {
                    bytes.Insert(start, (byte)(0x80 | (subidentifier & 0x7F)));
                }
            }

            return bytes.ToArray();
        }

        public static string GetString(byte[] oid)
        {
            var text = new StringBuilder();
            BigInteger subidentifier = 0;

            foreach (byte b in oid)
            {
                subidentifier = (subidentifier << 7) | (b & 0x7F);
                if ((b & 0x80) != 0)
                    continue;

                if (text.Length == 0)
                {
                    BigInteger first = subidentifier < 80 ? subidentifier / 40 : 2;
                    text.Append(first).Append('.').Append(subidentifier - first * 40);
                }
                else
                {
                    text.Append('.').Append(subidentifier);
                }
                subidentifier = 0;
            }

            return text.ToString();
        }
    }
}
