namespace Evdelix.Runtime.Data
{
    /// <summary>
    /// A file of a component.
    /// </summary>
    public class File
    {
        public string Path { get; set; }
    }
}
