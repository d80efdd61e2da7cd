namespace Evdelix.Runtime.Data
{
    /// <summary>
    /// The program a component runs to install or remove itself.
    /// </summary>
    public class Command
    {
        public string Entry { get; set; }
    }
}
