/*
 * Reads the process's command-line arguments once into a shared instance created on first use, and
 * offers static lookups over them. Arguments can be found by prefix or suffix, by position, by a
 * case-insensitive whole match, or as NAME=value pairs parsed into a dictionary. Every static
 * method goes through Default, so the arguments are captured on first use and not read again.
 */
using System;
using System.Collections.Generic;

namespace Evdelix.Utilities
{
    /// <summary>
    /// 用于处理程序命令行的工具类。
    /// </summary>
    public sealed class CommandLineHelper
    {
        /// <summary>
        /// A one-element separator array for the two-way split in the constructor.
        /// </summary>
        private static readonly char[] EqualChar = { '=' };
        private string[] _commandlines;
        private Dictionary<string, string> _nameValueCollection;

        internal static CommandLineHelper _instance;
        internal CommandLineHelper()
        {
            // 获取当前进程的命令行。
            _commandlines = Environment.GetCommandLineArgs();

            // 初始化命令行到集合中。
            // 由于概率我们的命令行不会超过 6 个，因此我们直接创建容量为 6 的集合。
            _nameValueCollection = new Dictionary<string, string>(6);

            string[] splits;
            // Environment.GetCommandLineArgs puts the executable path first, so that entry is
            // scanned like any other argument.
            foreach (var commandLine in _commandlines)
            {
                // Splits at the first '=' only, so "mode=fast=1" gives key "MODE" and value
                // "fast=1"; arguments without '=' are skipped.
                splits = commandLine.Split(EqualChar, 2);

                if (splits.Length == 2)
                {
                    // Keys are upper-cased so lookups can ignore case. Add throws on a repeated
                    // name, so arguments such as "a=1" and "A=2" together make construction fail.
                    _nameValueCollection.Add(splits[0].ToUpper(), splits[1]);
                }
            }
        }

        internal static CommandLineHelper Default
        {
            get
            {
                // Created on first access and reused afterwards.
                if (_instance == null)
                {
                    _instance = new CommandLineHelper();
                }
                return _instance;
            }
        }


        public string[] CommandLines
        {
            get { return _commandlines; }
        }


        #region Method

        private string Starts(string prefix, bool trim)
        {
            if (!string.IsNullOrEmpty(prefix))
            {
                foreach (var commandLine in _commandlines)
                {
                    // The first argument that starts with the prefix wins, compared ignoring case
                    // under the current culture; with trim, "/LOG:a.txt" and prefix "/log:" give
                    // "a.txt".
                    if (commandLine.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return trim
                               ? commandLine.Substring(prefix.Length) // 去除前缀
                               : commandLine; // 保留前缀。
                    }
                }
            }

            // An empty string, not null, is returned for a null or empty prefix or when nothing
            // matches.
            return string.Empty;
        }

        private string Ends(string post, bool trim)
        {
            if (!string.IsNullOrEmpty(post))
            {
                foreach (var commandLine in _commandlines)
                {
                    if (commandLine.EndsWith(post, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Trim cuts the suffix's length from the end, so "setup.msi" with ".MSI"
                        // gives "setup"; no match returns an empty string.
                        return trim
                               ? commandLine.Substring(0, commandLine.Length - post.Length) // 去除后缀
                               : commandLine; // 保留后缀。
                    }
                }
            }

            return string.Empty;
        }

        private int GetInt32Value(string name)
        {
            if (_nameValueCollection.ContainsKey(name))
            {
                string s = _nameValueCollection[name];
                // Convert.ToInt32 throws for a non-numeric value. A missing name yields 0, the
                // same as an explicit 0.
                return Convert.ToInt32(s);
            }

            return 0;
        }

        private int IndexOf(string name)
        {
            for (int i = 0; i < _commandlines.Length; i++)
            {
                // Compares the whole argument ignoring case; returns -1 when no argument matches.
                if (string.Compare(_commandlines[i], name, true) == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion
        #region 静态方法

        public static string StartsWith(string prefix, bool trim)
        {
            return Default.Starts(prefix, trim);
        }

        public static string EndsWith(string prefix, bool trim)
        {
            return Default.Ends(prefix, trim);
        }

        public static string StartsWith(string prefix)
        {
            return StartsWith(prefix, false);
        }

        public static string EndsWith(string prefix)
        {
            return EndsWith(prefix, false);
        }

        public static int GetInt32(string name)
        {
            // Upper-cases the name to match the stored keys; a null name throws here.
            return Default.GetInt32Value(name.ToUpper());
        }


        public static int Indexof(string name)
        {
            return Default.IndexOf(name);
        }

        public static string GetCommandLine(int index)
        {
            // Index 0 is the executable path; an index outside the array throws.
            return Default.CommandLines[index];
        }

        #endregion
    }
}
