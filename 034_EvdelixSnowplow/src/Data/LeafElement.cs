namespace Evdelix.Snowplow.Data
{
    /// <summary>
    /// A manifest item without children that runs its one action.
    /// </summary>
    public abstract class LeafElement : Element
    {
        private Action _action;

        public Action Action
        {
            get { return _action; }
            set { _action = value; }
        }

        public override SNErrcode Snowplow()
        {
            return _action == null ? SNErrcode.None : _action.Execute(this);
        }

        public override void Add(Element ele)
        {
        }

        public override bool Remove(Element ele)
        {
            return false;
        }
    }

    /// <summary>
    /// A Windows service.
    /// </summary>
    public class Service : LeafElement
    {
        public string ID { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return "Snowplow_Service " + Name;
        }
    }

    /// <summary>
    /// A registry key or value; Key starts with the root name (HKLM\..., HKCU\...).
    /// </summary>
    public class Registry : LeafElement
    {
        public string ID { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public string RegType { get; set; }
        public bool Redirect { get; set; }

        public override string ToString()
        {
            return "Snowplow_Registry " + Key + " " + Name;
        }
    }

    /// <summary>
    /// A folder; its path may hold [PROPERTY] references.
    /// </summary>
    public class Folder : LeafElement
    {
        public string Path { get; set; }
        public string FldrType { get; set; }

        public override SNErrcode Snowplow()
        {
            Path = Evdelix.Runtime.InstallCore.Resolve(Path);
            return base.Snowplow();
        }

        public override string ToString()
        {
            return "Snowplow_Folder " + Path;
        }
    }

    /// <summary>
    /// A file; its path may hold [PROPERTY] references.
    /// </summary>
    public class File : LeafElement
    {
        public string Path { get; set; }

        public override SNErrcode Snowplow()
        {
            Path = Evdelix.Runtime.InstallCore.Resolve(Path);
            return base.Snowplow();
        }

        public override string ToString()
        {
            return "Snowplow_File " + Path;
        }
    }

    /// <summary>
    /// An assembly in the global assembly cache.
    /// </summary>
    public class GAC : LeafElement
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string Culture { get; set; }
        public string PublicKeyToken { get; set; }

        public override string ToString()
        {
            return "Snowplow_GAC " + Name;
        }
    }

    /// <summary>
    /// A running program.
    /// </summary>
    public class Process : LeafElement
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return "Snowplow_Process " + Name;
        }
    }

    /// <summary>
    /// The printers of the product (drivers, ports and their files).
    /// </summary>
    public class Printer : LeafElement
    {
        public override string ToString()
        {
            return "Snowplow_Printer";
        }
    }
}
