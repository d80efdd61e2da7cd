using System;
using System.Drawing;
using System.IO;

namespace Inkjet.DeviceSettings
{
    public class Application
    {
        public string Path     = null;
        public string Filename = null;
        public string Nickname = null;
        public Icon   Icon     = null;
        public object Tag      = null;
        public string FileTypes = null;
        /// <summary>
        /// A shared instance with every field null. Equals and GetHashCode on it follow the
        /// null-path rules below.
        /// </summary>
        public static Application Empty = new Application();
        /// <summary>
        /// Empty or null paths never compare equal, even to each other. Otherwise full paths are
        /// compared with case ignored, so relative and absolute forms of the same file match.
        /// </summary>
        public static bool IsSameFilePath(string filePath1, string filePath2)
        {
            if (String.IsNullOrEmpty(filePath1) || String.IsNullOrEmpty(filePath2))
            {
                return false;  // handle empty string
            }

            FileInfo one = new FileInfo(filePath1);
            FileInfo two = new FileInfo(filePath2);
            return one.FullName.Equals(two.FullName, StringComparison.CurrentCultureIgnoreCase);
        }
        /// <summary>
        /// Convenience method for retrieving the name of this Application
        /// </summary>
        /// <returns>If the nickname is set, it return the nickname; Otherwise, returns the shortest name of this Application - it may return the short file name</returns>
        public override string ToString()
        {
            if (!String.IsNullOrEmpty(this.Nickname))
            {
                return Nickname;
            }
            else if (!String.IsNullOrEmpty(Filename))
            {
                return Filename;
            }
            else if (!String.IsNullOrEmpty(Path))
            {
                return System.IO.Path.GetFileName(Path);
            }
            return "";
        }

        /// <summary>
        /// Equality is by file path, so two instances with different nicknames but the same path
        /// are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            Application app = obj as Application;
            if (app == null)
            {
                return false;
            }

            return Application.IsSameFilePath(this.Path, app.Path);
        }

        public override int GetHashCode()
        {
            // Hashes the full path with case ignored, matching Equals; empty or null paths hash to a constant.
            if (String.IsNullOrEmpty(this.Path))
            {
                return 0;
            }
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(new FileInfo(this.Path).FullName) + 1;
        }

        public static bool operator ==(Application lhs, Application rhs)
        {
            // The reference check first makes null == null true without calling Equals.
            if (Object.ReferenceEquals(lhs, rhs))
            {
                return true;
            }

            if (Object.ReferenceEquals(lhs, null) ||
                Object.ReferenceEquals(null, rhs))
            {
                return false;
            }

            return lhs.Equals(rhs);
        }

        public static bool operator !=(Application lhs, Application rhs)
        {
            return !(lhs == rhs);
        }

        public bool IsValidApp()
        {
            return File.Exists(Path);
        }
    }
}
