/*
 * Tests pin down how OID values are looked up, registered, encoded and decoded. Well-known text
 * returns the table entry, and unknown text is registered once with empty names, even under
 * concurrent calls. Text and bytes convert both ways, including arcs beyond 64 bits, and malformed
 * or empty input throws.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Asn1DecoderNet5.Tests
{
    public class OIDTests
    {
        [Fact]
        public void GetOrCreate_WellKnownText_ReturnsTableEntry()
        {
            OID oid = OID.GetOrCreate("1.2.840.113549.1.1.1");

            Assert.Equal("rsaEncryption", oid.FriendlyName);
            Assert.Equal("OBJECT IDENTIFIER ::= { iso(1) member-body(2) us(840) rsadsi(113549) pkcs(1) pkcs-1(1) 1 }", oid.Comment);
        }

        [Fact]
        public async Task GetOrCreate_UnknownText_RegistersOnce()
        {
            OID oid = OID.GetOrCreate(OID.ICA_IK_MPSV);

            Assert.Equal("", oid.FriendlyName);
            Assert.Equal("", oid.Comment);
            // The second lookup must return the cached instance, not an equal copy.
            Assert.Same(oid, OID.GetOrCreate(OID.ICA_IK_MPSV));

            // Two threads registering the same unknown identifiers at once.
            var start = new Barrier(2);
            Action register = () =>
            {
                // Both tasks start inserting together so that their registrations of the same keys
                // overlap.
                start.SignalAndWait();
                for (int i = 0; i < 50000; i++)
                    OID.GetOrCreate("1.3.6.1.4.1.99999." + i);
            };
            await Task.WhenAll(Task.Run(register), Task.Run(register));
            Assert.Equal(50000, Enumerable.Range(0, 50000).Count(i => OID.OidDictionary.ContainsKey("1.3.6.1.4.1.99999." + i)));
        }

        [Fact]
        public void ByteValue_FromText_EncodesX690()
        {
            Assert.Equal(new byte[] { 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01 }, new OID("1.2.840.113549.1.1.1", "", "").ByteValue);
            // The first two arcs combine to 2*40+999=1079, which in base 128 is 8,55 and so
            // encodes as 0x88 0x37.
            Assert.Equal(new byte[] { 0x88, 0x37, 0x03 }, new OID("2.999.3", "", "").ByteValue);
            // The last arc needs more than 64 bits; the first byte 0x69 is 2*40+25.
            Assert.Equal(Convert.FromHexString("6983F09DA7EBCFDEE0C7A1A7B2C0948CC8F9D776"), new OID("2.25.329800735698586629295641978511506172918", "", "").ByteValue);
        }

        [Fact]
        public void Constructor_FromBytes_DecodesValueAndKeepsBytes()
        {
            byte[] bytes = { 0x88, 0x37, 0x03 };
            var oid = new OID(bytes, "", "");

            Assert.Equal("2.999.3", oid.Value);
            // Same reference: the constructor keeps the caller's array, so later changes to it
            // show through ByteValue.
            Assert.Same(bytes, oid.ByteValue);
            // 0x27 is 39, below 40, so it decodes as 0.39, while 0x28 is 40 and decodes as 1.0.
            Assert.Equal("0.39", new OID(new byte[] { 0x27 }, "", "").Value);
            Assert.Equal("1.0", new OID(new byte[] { 0x28 }, "", "").Value);
            Assert.Equal("2.25.329800735698586629295641978511506172918", new OID(Convert.FromHexString("6983F09DA7EBCFDEE0C7A1A7B2C0948CC8F9D776"), "", "").Value);
            Assert.Throws<ArgumentNullException>(() => new OID((byte[])null, "", ""));
            Assert.Throws<ArgumentNullException>(() => new OID(new byte[0], "", ""));
        }

        [Fact]
        public void GetOrCreate_Bytes_ReturnsSameEntryAsText()
        {
            // 0x55 is 85, which is 2*40+5, so these bytes decode as 2.5.29.17.
            Assert.Same(OID.GetOrCreate(OID.SUBJECT_ALT_NAME), OID.GetOrCreate(new byte[] { 0x55, 0x1D, 0x11 }));
        }

        [Fact]
        public void ByteValue_MalformedText_Throws()
        {
            Assert.ThrowsAny<FormatException>(() => new OID("1.x", "", "").ByteValue);
            Assert.ThrowsAny<FormatException>(() => new OID("1.2.-3", "", "").ByteValue);
            Assert.Throws<IndexOutOfRangeException>(() => new OID("1", "", "").ByteValue);
        }
    }
}
