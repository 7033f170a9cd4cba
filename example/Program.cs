/*
 * Prints each argument's OID with its friendly name and hex encoding, then looks those bytes back
 * up to show the round-tripped dotted value.
 */
using System;
using Asn1DecoderNet5;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            foreach (string text in args)
            {
                OID oid = OID.GetOrCreate(text);
                Console.WriteLine($"{oid.Value} '{oid.FriendlyName}' {Convert.ToHexString(oid.ByteValue)} -> {OID.GetOrCreate(oid.ByteValue).Value}");
            }
        }
    }
}
