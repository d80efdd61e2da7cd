/*
 * Declares Win32 numeric constant sets for file-mapping access, page and section protection,
 * standard streams and internet connection state, along with a logging level scale.
 * GeographyUtility pairs a geographic ID enum with a P/Invoke to kernel32's GetUserGeoID, so the
 * call's integer result arrives already typed as GEOID. The bit-valued enums carry raw numbers, so
 * members combine with | into the values native calls expect.
 */
using System;
using System.Runtime.InteropServices;

namespace Evdelix.Utilities
{
    /// <summary>
    /// READ, WRITE and COPY sit on separate low bits and may be combined, e.g. FILE_MAP_READ |
    /// FILE_MAP_WRITE gives 0x6.
    /// </summary>
    [Flags]
    public enum FileMapAccessMode
    {
        FILE_MAP_READ = 0x00000004,
        FILE_MAP_WRITE = 0x00000002,
        FILE_MAP_COPY = 0x00000001,
        /// <summary>
        /// 0x000f0000 | 0x1F evaluates to 0xF001F; the low part 0x1F sets bits 0x01 through 0x10,
        /// so it already contains READ, WRITE and COPY plus two bits that have no member here.
        /// </summary>
        FILE_MAP_ALL_ACCESS = 0x000f0000 | 0x1F,
    }

    /// <summary>
    /// Page protection values live in the low byte and section attributes in high bits, so one
    /// value can carry both, e.g. PAGE_READWRITE | SecCommit is 0x8000004.
    /// </summary>
    [Flags]
    public enum ProtectionLevel
    {
        PAGE_NOACCESS = 0x01,
        PAGE_READONLY = 0x02,
        PAGE_READWRITE = 0x04,
        PAGE_WRITECOPY = 0x08,
        PAGE_EXECUTE = 0x10,
        SecImage = 0x1000000,
        SecReserve = 0x4000000,
        SecCommit = 0x8000000,
        SecNoCache = 0x10000000,
    }

    /// <summary>
    /// These negative numbers identify the three standard streams; they are not handles, and the
    /// actual handle comes from a native lookup such as GetStdHandle.
    /// </summary>
    public enum StdHandle
    {
        STD_INPUT_HANDLE = -10,
        STD_OUTPUT_HANDLE = -11,
        STD_ERROR_HANDLE = -12,
    }

    public static class GeographyUtility
    {
        /// <summary>
        /// The class code is passed unchanged to GetUserGeoID, choosing whether a nation or a
        /// region ID is requested.
        /// </summary>
        public enum GEOCLASS
        {
            NATION = 16,
            REGION = 14
        }

        /// <summary>
        /// Values are sparse and not ordered by name, so no arithmetic over them means anything;
        /// they must not be renumbered, because GetUserGeoID's integer result is cast straight to
        /// this type.
        /// </summary>
        public enum GEOID
        {
            AG = 2,
            AF = 3,
            DZ = 4,
            AZ = 5,
            AL = 6,
            AM = 7,
            AD = 8,
            AO = 9,
            AS = 10,
            AR = 11,
            AU = 12,
            AT = 14,
            BH = 17,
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
            SB = 30,  //Solomon Islands
            BR = 32,
            BT = 34,
            BG = 35,
            BN = 37,
            BI = 38,
            CA = 39,
            KH = 40,
            TD = 41,
            LK = 42,  //Sri Lanka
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
            DO = 65,  //Dominican Republic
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
            SJ = 125,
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
            /// <summary>
            /// SJ already holds 125, so this second entry takes the name SJ2 for 220; ToString on
            /// 220 therefore yields "SJ2", not a two-letter code.
            /// </summary>
            SJ2 = 220,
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
            US = 244,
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
            AI = 300,  //Anguilla
            AQ = 301,  //Antarctica
            AW = 302,  //Aruba
            BV = 306,  //Bouvet Island
            KY = 307,  //Cayman Islands
            CX = 309,  //Christmas Island
            CC = 311,  //Cocos (Keeling) Islands
            CK = 312,  //Cook Islands
            FK = 315,  //Falkland Islands (Malvinas)
            GF = 317,  //French Guiana
            PF = 318,  //French Polynesia
            TF = 319,  //French Southern Territories
            GP = 321,  //Guadeloupe
            GU = 322,  //Guam
            GG = 324,  //Guernsey
            HM = 325,  //Heard Island and McDonald Islands
            JE = 328,  //Jersey
            MQ = 330,  //Martinique
            YT = 331,  //Mayotte
            MS = 332,  //Montserrat
            AN = 333,  //Netherlands Antilles
            NC = 334,  //New Caledonia
            NU = 335,  //Niue
            NF = 336,  //Norfolk Island
            MP = 337,  //Northern Mariana Islands
            PN = 339,  //Pitcairn
            GS = 342,  //South Georgia and the South Sandwich Islands
            SH = 343,  //Saint Helena
            TK = 347,  //Tokelau
            TC = 349,  //Turks and Caicos Islands
            VG = 351,  //Virgin Islands, British
            WF = 352,  //Wallis and Futuna
            /// <summary>
            /// From here the values jump well beyond the 300-range block, up to 7299303, which
            /// still fits the int underlying type.
            /// </summary>
            IM = 15126,  //Isle of Man
            MK = 19618,  //The Former Yugoslav Republic of Macedonia
            TL = 7299303  //Democratic Republic of Timor-Leste 
        }

        /// <summary>
        /// ExactSpelling binds exactly the export GetUserGeoID without A/W suffix lookup, and
        /// SetLastError lets a caller read the failure code through Marshal.GetLastWin32Error right
        /// after the call. An ID with no member above still comes back as a bare number, so check
        /// Enum.IsDefined before relying on its name.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern GeographyUtility.GEOID GetUserGeoID(GeographyUtility.GEOCLASS geoClass);
    }

    /// <summary>
    /// Values are implicit and follow declaration order: None 0, Info 1, Error 2, Warning 3, Audit
    /// 4, Debug 5, All 6; inserting a member shifts every later number, which changes any stored or
    /// compared level.
    /// </summary>
    public enum LogLevel
    {
        None,
        Info,
        Error,
        Warning,
        Audit,
        Debug,
        /// <summary>
        /// Log aliases this value, so both names share 6 and ToString on 6 may print either one.
        /// </summary>
        All,
        /// <summary>
        /// Everything is logged (registry Level 2); the same as All.
        /// </summary>
        Log = All
    }

    /// <summary>
    /// Members are single bits and can be OR-ed even without [Flags], e.g. LAN | CONFIGURED gives
    /// 0x42; lacking the attribute, ToString on that combination prints 66 rather than member
    /// names.
    /// </summary>
    public enum InternetConnectionState
    {
        INTERNET_CONNECTION_MODEM    = 0x1,
        INTERNET_CONNECTION_LAN      = 0x2,
        INTERNET_CONNECTION_PROXY    = 0x4,
        INTERNET_CONNECTION_OFFLINE  = 0x20,
        INTERNET_CONNECTION_CONFIGURED   =0x40,
    }
}
