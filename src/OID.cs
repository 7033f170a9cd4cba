/*
 * Represents an object identifier in both dotted-string and encoded-byte form, with a friendly
 * name and a comment, and keeps a process-wide registry of identifiers. The constants give dotted
 * strings for name attributes, certificate extensions and extended key usages, and the static
 * dictionary maps dotted strings to preset entries. GetOrCreate resolves a dotted string, or its
 * encoded bytes, to the shared entry and adds a nameless one the first time it sees an identifier,
 * so later lookups return that same instance. Conversion between bytes and dotted strings goes
 * through Encoding.OidEncoding in both directions.
 */
using System;
using System.Collections.Generic;

namespace Asn1DecoderNet5
{
    public partial class OID
    {
        #region Constants

        // distinguished name components
        public const string COMMON_NAME = "2.5.4.3";
        public const string SURNAME = "2.5.4.4";
        public const string GIVEN_NAME = "2.5.4.42";
        public const string SERIAL_NUMBER = "2.5.4.5";
        public const string COUNTRY_NAME = "2.5.4.6";
        public const string LOCALITY = "2.5.4.7";
        public const string STATE_OR_PROVINCE_NAME = "2.5.4.8";
        public const string ORGANIZATION_NAME = "2.5.4.10";
        public const string ORGANIZATION_UNIT = "2.5.4.11";
        public const string TITLE = "2.5.4.12";

        // certificate extensions
        public const string ICA_USER_ID = "1.3.6.1.4.1.23624.4.6";
        public const string ICA_IK_MPSV = "1.3.6.1.4.1.11801.2.1";
        public const string ICA_CERT_INTERCONNECTION = "1.3.6.1.4.1.23624.4.7";
        public const string EXTENSION_REQUEST = "1.2.840.113549.1.9.14";
        public const string EXT_KEY_USAGE = "2.5.29.37";
        public const string KEY_USAGE = "2.5.29.15";
        public const string SUBJECT_ALT_NAME = "2.5.29.17";

        // key usage options
        public const string EKU_SERVER_AUTH = "1.3.6.1.5.5.7.3.1";       // id_kp_serverAuth
        public const string EKU_CLIENT_AUTH = "1.3.6.1.5.5.7.3.2";       // id_kp_clientAuth
        public const string EKU_CODE_SIGNING = "1.3.6.1.5.5.7.3.3";      // id_kp_codeSigning
        public const string EKU_EMAIL_PROTECTION = "1.3.6.1.5.5.7.3.4";  // id_kp_emailProtection
        public const string EKU_TIME_STAMPING = "1.3.6.1.5.5.7.3.8";     // id_kp_timeStamping
        public const string EKU_OCSP_SIGNING = "1.3.6.1.5.5.7.3.9";      // id_kp_OCSPSigning

        #endregion

        #region Properties

        /// <summary>
        /// Dotted form used as the registry key; only the constructors set it, so it does not
        /// change after construction.
        /// </summary>
        public string Value { get; private set; }
        public string FriendlyName { get; private set; }
        public string Comment { get; private set; }

        private byte[] _byteValue;
        /// <summary>
        /// Encodes Value on first read and keeps the result in _byteValue. The byte constructor
        /// fills _byteValue up front, so an OID built from bytes returns those bytes without
        /// re-encoding.
        /// </summary>
        public byte[] ByteValue => _byteValue ?? (_byteValue = Encoding.OidEncoding.GetBytes(Value));

        #endregion

        #region Static OID dictionary

        /// <summary>
        /// Each key equals the Value of its entry. Some constants above, such as TITLE,
        /// EXTENSION_REQUEST and the ICA ones, have no entry here, so GetOrCreate registers them
        /// with an empty friendly name and comment.
        /// </summary>
        public static readonly Dictionary<string, OID> OidDictionary = new Dictionary<string, OID>()
        {
            { "1.2.840.113549.1.1.1", new OID("1.2.840.113549.1.1.1", "rsaEncryption", "OBJECT IDENTIFIER ::= { iso(1) member-body(2) us(840) rsadsi(113549) pkcs(1) pkcs-1(1) 1 }") },
            { "1.2.840.113549.1.1.2", new OID("1.2.840.113549.1.1.2", "md2WithRSAEncryption", "OBJECT IDENTIFIER ::= { iso(1) member-body(2) us(840) rsadsi(113549) pkcs(1) pkcs-1(1) 2 }") },
            { "1.2.840.113549.1.1.3", new OID("1.2.840.113549.1.1.3", "md4WithRSAEncryption", "OBJECT IDENTIFIER ::= { iso(1) member-body(2) us(840) rsadsi(113549) pkcs(1) pkcs-1(1) 3 }") },
            { "1.2.840.113549.1.1.4", new OID("1.2.840.113549.1.1.4", "md5WithRSAEncryption", "OBJECT IDENTIFIER ::= { iso(1) member-body(2) us(840) rsadsi(113549) pkcs(1) pkcs-1(1) 4 }") },
            { "1.2.840.113549.1.1.5", new OID("1.2.840.113549.1.1.5", "sha1WithRSAEncryption", "OBJECT IDENTIFIER ::= { iso(1) member-body(2)") },
            { "2.5.4.3", new OID("2.5.4.3", "commonName", "") },
            { "2.5.4.4", new OID("2.5.4.4", "surname", "") },
            { "2.5.4.42", new OID("2.5.4.42", "givenName", "") },
            { "2.5.4.5", new OID("2.5.4.5", "serialNumber", "") },
            { "2.5.4.6", new OID("2.5.4.6", "countryName", "") },
            { "2.5.4.7", new OID("2.5.4.7", "localityName", "") },
            { "2.5.4.8", new OID("2.5.4.8", "stateOrProvinceName", "") },
            { "2.5.4.10", new OID("2.5.4.10", "organizationName", "") },
            { "2.5.4.11", new OID("2.5.4.11", "organizationUnitName", "") },
            { "1.3.6.1.5.5.7.3.1", new OID("1.3.6.1.5.5.7.3.1", "serverAuth", "") },
            { "1.3.6.1.5.5.7.3.2", new OID("1.3.6.1.5.5.7.3.2", "clientAuth", "") },
            { "1.3.6.1.5.5.7.3.3", new OID("1.3.6.1.5.5.7.3.3", "codeSigning", "") },
            { "1.3.6.1.5.5.7.3.4", new OID("1.3.6.1.5.5.7.3.4", "emailProtection", "") },
            { "1.3.6.1.5.5.7.3.5", new OID("1.3.6.1.5.5.7.3.5", "ipsecEndSystem", "") },
            { "1.3.6.1.5.5.7.3.6", new OID("1.3.6.1.5.5.7.3.6", "ipsecTunnel", "") },
            { "1.3.6.1.5.5.7.3.7", new OID("1.3.6.1.5.5.7.3.7", "ipsecUser", "") },
            { "1.3.6.1.5.5.7.3.8", new OID("1.3.6.1.5.5.7.3.8", "timeStamping", "") },
            { "1.3.6.1.5.5.7.3.9", new OID("1.3.6.1.5.5.7.3.9", "OCSPSigning", "") },
            { "2.5.29.37", new OID("2.5.29.37", "X509v3ExtendedKeyUsage", "") },
            { "2.5.29.15", new OID("2.5.29.15", "X509v3KeyUsage", "") },
            { "2.5.29.17", new OID("2.5.29.17", "X509v3SubjectAltName", "") }
        };

        /// <summary>
        /// Stores the inputs without checking them; the byte form is computed later, on the first
        /// read of ByteValue.
        /// </summary>
        public OID(string oidValue, string friendlyName, string comment)
        {
            Value = oidValue;
            FriendlyName = friendlyName;
            Comment = comment;
        }

        public OID(byte[] value, string friendlyName, string comment)
        {
            // An empty array is rejected with the same exception as null, so every OID built from
            // bytes has at least one byte to decode.
            if (value == null || value.Length == 0)
            {
                throw new ArgumentNullException(nameof(value));
            }

            _byteValue = value;
            Value = Encoding.OidEncoding.GetString(value);
            FriendlyName = friendlyName;
            Comment = comment;
        }

        public static OID GetOrCreate(string oid)
        {
            // The lookup and the add share one lock on the static dictionary, so callers on
            // several threads never write to it at once or add the same identifier twice.
            lock (OidDictionary)
            {
                // Dictionary.TryGetValue throws ArgumentNullException for a null key, so a null
                // oid fails here before anything is added.
                if (OidDictionary.TryGetValue(oid, out OID oidObj))
                    return oidObj;

                var newOid = new OID(oid, "", "");
                // Writes to the shared static dictionary, so every caller sees the entry.
                OidDictionary.Add(oid, newOid);

                return newOid;
            }
        }

        /// <summary>
        /// Decodes the bytes to dotted form first, so the byte and string overloads share one
        /// registry entry per identifier. On a new entry, ByteValue is later re-encoded from the
        /// string rather than taken from the array passed in.
        /// </summary>
        public static OID GetOrCreate(byte[] oid) => GetOrCreate(Encoding.OidEncoding.GetString(oid));
        #endregion
    }
}
