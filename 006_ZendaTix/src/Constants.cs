namespace ZendaTix
{
    using System;

    /// <summary>
    /// Class Constants.
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// The installer folder
        /// </summary>
        public static readonly string InstallerFolder = 
            System.IO.Path.Combine(Environment.GetEnvironmentVariable("WINDIR") ?? "/var/lib", "Installer", "{f329a189-4844-4994-9c06-f43c71c8efda}");

        /// <summary>
        /// Enum EAction
        /// </summary>
        public enum EAction
        {
            /// <summary>
            /// The install
            /// </summary>
            Install,

            /// <summary>
            /// The repair
            /// </summary>
            Repair,

            /// <summary>
            /// The uninstall
            /// </summary>
            Uninstall
        }

        /// <summary>
        /// Enum ELanguage
        /// </summary>
        public enum ELanguage
        {
            /// <summary>
            /// The english
            /// </summary>
            [System.ComponentModel.Description("English")]
            enu,

            /// <summary>
            /// The chinese s
            /// </summary>
            [System.ComponentModel.Description("Chinese - simplified")]
            chs,

            /// <summary>
            /// The chinese t
            /// </summary>
            [System.ComponentModel.Description("Chinese - traditional")]
            cht,

            /// <summary>
            /// The czech
            /// </summary>
            [System.ComponentModel.Description("Czech")]
            csy,

            /// <summary>
            /// The german
            /// </summary>
            [System.ComponentModel.Description("German")]
            deu,

            /// <summary>
            /// The spanish
            /// </summary>
            [System.ComponentModel.Description("Spanish")]
            esp,

            /// <summary>
            /// The french
            /// </summary>
            [System.ComponentModel.Description("French")]
            fra,

            /// <summary>
            /// The hungarian
            /// </summary>
            [System.ComponentModel.Description("Hungarian")]
            hun,

            /// <summary>
            /// The italian
            /// </summary>
            [System.ComponentModel.Description("Italian")]
            ita,

            /// <summary>
            /// The japanese
            /// </summary>
            [System.ComponentModel.Description("Japanese")]
            jpn,

            /// <summary>
            /// The korean
            /// </summary>
            [System.ComponentModel.Description("Korean")]
            kor,

            /// <summary>
            /// The dutch
            /// </summary>
            [System.ComponentModel.Description("Dutch")]
            nld,

            /// <summary>
            /// The polish
            /// </summary>
            [System.ComponentModel.Description("Polish")]
            plk,

            /// <summary>
            /// The portuguese barzilian
            /// </summary>
            [System.ComponentModel.Description("Portuguese - Brazilian")]
            ptb,

            /// <summary>
            /// The portuguese
            /// </summary>
            [System.ComponentModel.Description("Portuguese")]
            ptg,

            /// <summary>
            /// The russian
            /// </summary>
            [System.ComponentModel.Description("Russian")]
            rus
        }

        /// <summary>
        /// Enum EMessageType
        /// </summary>
        public enum EMessageType
        {
            /// <summary>
            /// The information
            /// </summary>
            Info,
         
            /// <summary>
            /// The warning
            /// </summary>
            Warning,
          
            /// <summary>
            /// The error
            /// </summary>
            Error,
            
            /// <summary>
            /// The version data
            /// </summary>
            VersionData,
        }
        
        /// <summary>
        /// Enum EResourceType
        /// </summary>
        public enum EResourceType
        {
            /// <summary>
            /// The i ni
            /// </summary>
            INI,

            /// <summary>
            /// The zip
            /// </summary>
            ZIP,

            /// <summary>
            /// The PDF
            /// </summary>
            PDF,

            /// <summary>
            /// The ail
            /// </summary>
            AIL,

            /// <summary>
            /// The reg
            /// </summary>
            REG,

            /// <summary>
            /// The dll
            /// </summary>
            DLL
        }

        /// <summary>
        /// Enum ETeklaType
        /// </summary>
        public enum ETeklaType
        {
            /// <summary>
            /// The full
            /// </summary>
            Full,
            
            /// <summary>
            /// The daily buil
            /// </summary>
            DailyBuild,
         
            /// <summary>
            /// The campus
            /// </summary>
            Campus,
           
            /// <summary>
            /// The partner
            /// </summary>
            Partner
        }

        /// <summary>
        /// Enum EToolAndMacroSection
        /// </summary>
        public enum EToolAndMacroSection
        {
            /// <summary>
            /// The dot net tools
            /// </summary>
            DotNetTools,
         
            /// <summary>
            /// The dot net plug ins
            /// </summary>
            DotNetPlugins,
           
            /// <summary>
            /// The C++ macro
            /// </summary>
            CppMacros,
        }   
    }
}
