namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// The names used on the XML task interface: command names and the values of
	/// their arguments. Each value is the lower-case name as it travels in the task.
	/// </summary>
	public static class Constants
	{
        #region Commands
        /// <summary>
        /// Public const strings are copied into each calling assembly at compile time, so a changed
        /// value reaches callers only after they are rebuilt. Each value must match the name in the
        /// task exactly, including its lower case.
        /// </summary>
        public static class command
        {
            /// <summary>
            /// Kept in alphabetical order, with each field named exactly as its value. Keep both
            /// rules when adding a command.
            /// </summary>
            public const string autocolorlearn               = "autocolorlearn";
            /// <summary>
            /// Calibrate comes as a begin and end pair. Diagnostic and download below also add a
            /// run step between their begin and end.
            /// </summary>
            public const string calibratebegin               = "calibratebegin";
            public const string calibrateend                 = "calibrateend";
            public const string clearflash                   = "clearflash";
            public const string clearlog                     = "clearlog";
            public const string diagnosticbegin              = "diagnosticbegin";
            public const string diagnosticend                = "diagnosticend";
            public const string diagnosticrun                = "diagnosticrun";
            public const string dialogcleared                = "dialogcleared";
            public const string downloadbegin                = "downloadbegin";
            public const string downloadend                  = "downloadend";
            public const string downloadrun                  = "downloadrun";
            public const string ecdocustombegin              = "ecdocustombegin";
            public const string ecdocustomdelete             = "ecdocustomdelete";
            public const string ecdocustomend                = "ecdocustomend";
            public const string ecdocustomexport             = "ecdocustomexport";
            public const string ecdocustomimport             = "ecdocustomimport";
            public const string ecdocustomlearnvariability   = "ecdocustomlearnvariability";
            public const string ecdocustomnew                = "ecdocustomnew";
            public const string ecdocustomrename             = "ecdocustomrename";
            public const string ecdocustomreset              = "ecdocustomreset";
            public const string ecdocustomsave               = "ecdocustomsave";
            public const string ecdocustomsettingsmultiple   = "ecdocustomsettingsmultiple";
            public const string ecdocustomsettingssingle     = "ecdocustomsettingssingle";
            /// <summary>
            /// The plain get is its own command, distinct from the longer getxxx names that follow
            /// it.
            /// </summary>
            public const string get                          = "get";
            public const string getallcamerawindowvalues     = "getallcamerawindowvalues";
            public const string getallversions               = "getallversions";
            public const string getdeviceselection           = "getdeviceselection";
            public const string getecdo                      = "getecdo";
            public const string getecdocustom                = "getecdocustom";
            public const string getlabels                    = "getlabels";
            public const string getlog                       = "getlog";
            public const string getlogdirectory              = "getlogdirectory";
            public const string getprofiles                  = "getprofiles";
            public const string getregistered                = "getregistered";
            public const string getvalues                    = "getvalues";
            public const string messagecleared               = "messagecleared";
            public const string profiledelete                = "profiledelete";
            public const string profilerename                = "profilerename";
            public const string profilesave                  = "profilesave";
            public const string querysimulation              = "querysimulation";
            public const string querysupport                 = "querysupport";
            public const string register                     = "register";
            public const string requestcancel                = "requestcancel";
            public const string requestok                    = "requestok";
            public const string requestpreview               = "requestpreview";
            public const string requestpreviewback           = "requestpreviewback";
            public const string requestpreviewcancel         = "requestpreviewcancel";
            public const string requestpreviewnext           = "requestpreviewnext";
            public const string requestscan                  = "requestscan";
            public const string requestscancancel            = "requestscancancel";
            public const string resetscanner                 = "resetscanner";
            public const string setdebug                     = "setdebug";
            public const string setsimulation                = "setsimulation";
            public const string setvalue                     = "setvalue";
            public const string uiready                      = "uiready";
            public const string uivisible                    = "uivisible";
            public const string updateresume                 = "updateresume";
            public const string updatesuspend                = "updatesuspend";
            public const string windowadd                    = "windowadd";
            public const string windowdelete                 = "windowdelete";
        }
        #endregion Commands

        #region Arguments
        /// <summary>
        /// Class names are lower case like the values, so a use reads as
        /// Constants.dialogshow.buttons.ok.
        /// </summary>
        public static class dialogshow
        {
            /// <summary>
            /// Mixes button sets (okcancel, yesno, yesnocancel) with single buttons (cancel, no,
            /// yes). The value ok serves as both.
            /// </summary>
            public static class buttons
            {
                public const string ok          = "ok";
                public const string okcancel    = "okcancel";
                public const string yesno       = "yesno";
                public const string yesnocancel = "yesnocancel";
                public const string cancel      = "cancel";
                public const string no          = "no";
                public const string yes         = "yes";
            }

            public static class messagetype
            {
                public const string error       = "error";
                public const string info        = "info";
                public const string exclamation = "exclamation";
            }
        }

        public static class messageshow
        {
            /// <summary>
            /// A separate constant from dialogshow.buttons.ok with the same text, so changing one
            /// leaves the other as it is.
            /// </summary>
            public static class buttons
            {
                public const string ok = "ok";
            }
        }

        public static class access
        {
            public const string undefined = "undefined";
        }
        #endregion Arguments
	}
}
