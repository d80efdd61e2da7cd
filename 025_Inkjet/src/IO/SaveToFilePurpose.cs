namespace Inkjet.IO
{
    /// <summary>
    /// What a save location is validated for.
    /// </summary>
    public enum SaveToFilePurpose
    {
        SaveOutputFile,
    }
}
