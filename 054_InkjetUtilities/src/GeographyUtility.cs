/*
 * Maps ISO two-letter country codes to the numeric geographic IDs that the kernel32 GetUserGeoID
 * call returns. GEOCLASS supplies the argument that call takes. GetTwoLetterCode turns a returned
 * GEOID back into text by taking the enum member's name.
 */
using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace Inkjet.Utilities
{
    /// <summary>
    /// Helper class to retrieve user's geography information.
    /// </summary>
    public static class GeographyUtility
    {
        /// <summary>
        /// Conversion class for GeoID from Country codes. http://www.iso.org/iso/en/prods-services/iso3166ma/02iso-3166-code-lists/gac/index.html
        /// </summary>
        public enum GEOID
        {
            /// <summary>
            /// AG
            /// </summary>
            AG = 2,

            /// <summary>
            /// AF
            /// </summary>
            AF = 3,

            /// <summary>
            /// DZ
            /// </summary>
            DZ = 4,

            /// <summary>
            /// AZ
            /// </summary>
            AZ = 5,

            /// <summary>
            /// AL
            /// </summary>
            AL = 6,

            /// <summary>
            /// AM
            /// </summary>
            AM = 7,

            /// <summary>
            /// AD
            /// </summary>
            AD = 8,

            /// <summary>
            /// AO
            /// </summary>
            AO = 9,

            /// <summary>
            /// AS
            /// </summary>
            AS = 10,

            /// <summary>
            /// AR
            /// </summary>
            AR = 11,

            /// <summary>
            /// AU
            /// </summary>
            AU = 12,

            /// <summary>
            /// AT
            /// </summary>
            AT = 14,

            /// <summary>
            /// BH
            /// </summary>
            BH = 17,
            /// <summary>
            /// Each member carries an explicit value and the numbering has gaps (13, 15 and 16 are
            /// absent, for example). An ID with no member still casts to GEOID, but
            /// GetTwoLetterCode then returns its digits as text.
            /// </summary>
            BB = 18,
            BW = 19,
            BM = 20,
            BE = 21,
            BS = 22,
            BD = 23,
            BZ = 24,
            BA = 25,
            BO = 26,
            MM = 27,
            BJ = 28,
            BY = 29,
            SB = 30,
            BR = 32,
            BT = 34,
            BG = 35,
            BN = 37,
            BI = 38,
            /// <summary>
            /// The CANADA alias below shares this value, 39, so the enum holds two names for one
            /// number.
            /// </summary>
            CA = 39,

            /// <summary>
            /// CA
            /// </summary>
            CANADA = CA,
            /// <summary>
            /// Values after the alias are still written out explicitly. A member added without an
            /// initializer takes the previous member's value plus one: after CANADA (39) that would
            /// be 40, colliding with KH.
            /// </summary>
            KH = 40,
            TD = 41,
            LK = 42,
            CG = 43,
            CD = 44,
            CN = 45,
            CL = 46,
            CM = 49,
            KM = 50,
            CO = 51,
            CR = 54,
            CF = 55,
            CU = 56,
            CV = 57,
            CY = 59,
            DK = 61,
            DJ = 62,
            DM = 63,
            DO = 65,
            EC = 66,
            EG = 67,
            IE = 68,
            GQ = 69,
            EE = 70,
            ER = 71,
            SV = 72,
            ET = 73,
            CZ = 75,
            FI = 77,
            FJ = 78,
            FM = 80,
            FO = 81,
            FR = 84,
            GM = 86,
            GA = 87,
            GE = 88,
            GH = 89,
            GI = 90,
            GD = 91,
            GL = 93,
            DE = 94,
            GR = 98,
            GT = 99,
            GN = 100,
            GY = 101,
            HT = 103,
            HK = 104,
            HN = 106,
            HR = 108,
            HU = 109,
            IS = 110,
            ID = 111,
            IN = 113,
            IO = 114,
            IR = 116,
            IL = 117,
            IT = 118,
            CI = 119,
            IQ = 121,
            JP = 122,
            JM = 124,
            JO = 126,
            KE = 129,
            KG = 130,
            KP = 131,
            KI = 133,
            KR = 134,
            KW = 136,
            KZ = 137,
            LA = 138,
            LB = 139,
            LV = 140,
            LT = 141,
            LR = 142,
            SK = 143,
            LI = 145,
            LS = 146,
            LU = 147,
            LY = 148,
            MG = 149,
            MO = 151,
            MD = 152,
            MN = 154,
            MW = 156,
            ML = 157,
            MC = 158,
            MA = 159,
            MU = 160,
            MR = 162,
            MT = 163,
            OM = 164,
            MV = 165,
            MX = 166,
            MY = 167,
            MZ = 168,
            NE = 173,
            VU = 174,
            NG = 175,
            NL = 176,
            NO = 177,
            NP = 178,
            NR = 180,
            SR = 181,
            NI = 182,
            NZ = 183,
            PS = 184,
            PY = 185,
            PE = 187,
            PK = 190,
            PL = 191,
            PA = 192,
            PT = 193,
            PG = 194,
            PW = 195,
            GW = 196,
            QA = 197,
            RE = 198,
            MH = 199,
            RO = 200,
            PH = 201,
            PR = 202,
            RU = 203,
            RW = 204,
            SA = 205,
            PM = 206,
            KN = 207,
            SC = 208,
            ZA = 209,
            SN = 210,
            SI = 212,
            SL = 213,
            SM = 214,
            SG = 215,
            SO = 216,
            ES = 217,
            LC = 218,
            SD = 219,
            SE = 221,
            SY = 222,
            CH = 223,
            AE = 224,
            TT = 225,
            TH = 227,
            TJ = 228,
            TO = 231,
            TG = 232,
            ST = 233,
            TN = 234,
            TR = 235,
            TV = 236,
            TW = 237,
            TM = 238,
            TZ = 239,
            UG = 240,
            UA = 241,
            GB = 242,
            /// <summary>
            /// The UNITED_STATES alias below shares this value, 244.
            /// </summary>
            US = 244,

            /// <summary>
            /// US
            /// </summary>
            UNITED_STATES = US,
            /// <summary>
            /// Listing order has no effect on values; BF is simply declared after the alias with
            /// its own number.
            /// </summary>
            BF = 245,
            UY = 246,
            UZ = 247,
            VC = 248,
            VE = 249,
            VN = 251,
            VI = 252,
            VA = 253,
            NA = 254,
            WS = 259,
            SZ = 260,
            YE = 261,
            ZM = 263,
            ZW = 264,
            RS = 269,
            /// <summary>
            /// The values jump here from 269 to 300. Lookups are by exact value, so the jump
            /// changes nothing for conversion.
            /// </summary>
            AI = 300,
            AQ = 301,
            AW = 302,
            BV = 306,
            KY = 307,
            CX = 309,
            CC = 311,
            CK = 312,
            FK = 315,
            GF = 317,
            PF = 318,
            TF = 319,
            GP = 321,
            GU = 322,
            GG = 324,
            HM = 325,
            JE = 328,
            MQ = 330,
            YT = 331,
            MS = 332,
            AN = 333,
            NC = 334,
            NU = 335,
            NF = 336,
            MP = 337,
            PN = 339,
            GS = 342,
            SH = 343,
            TK = 347,
            TC = 349,
            VG = 351,
            WF = 352,
            /// <summary>
            /// The last three values are far above the rest. They still fit easily in the enum's
            /// int base type, which matches the 32-bit value the native call returns.
            /// </summary>
            IM = 15126,
            MK = 19618,
            TL = 7299303,
        }
        /// <summary>
        /// Conversion class between GeoClass and internal value.
        /// </summary>
        public enum GEOCLASS
        {
            /// <summary>
            /// NATION
            /// </summary>
            NATION = 16,

            /// <summary>
            /// REGION=14
            /// </summary>
            REGION = 14,

            /// <summary>
            /// Shares value 16 with NATION, so passing either name to GetUserGeoID sends the same
            /// argument.
            /// </summary>
            GEOCLASS_NATION = NATION,
        }

        /// <summary>
        /// Retrieve country/region information.
        /// </summary>
        /// <param name="geoClass">The GEOCLASS that requests information on the user's geographic location</param>
        /// <returns>The global country/region ID. </returns>
        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern GEOID GetUserGeoID(GEOCLASS geoClass);

        /// <summary>
        /// Converts the GEOID value into corresponding 2 alphabet code defined by ISO.
        /// </summary>
        /// <param name="geoId">The geo id.</param>
        /// <returns>The 2 alphabet code define by ISO</returns>
        public static string GetTwoLetterCode(GEOID geoId)
        {
            // Returns the member name cut at the first underscore. For example, JP (122) gives
            // "JP", and an undefined value such as 999 gives "999". Where two names share a value,
            // Enum.ToString does not specify which name is returned.
            return geoId.ToString().Split('_')[0];
        }
    }
}
