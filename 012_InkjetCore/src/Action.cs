namespace Inkjet.Core
{
    /// <summary>
    /// A method without arguments or result, run by a custom workflow command.
    /// </summary>
    public delegate void Action();
}
