/*
 * Stages of sending to the gallery: saving files, creating an album, uploading, cleaning up, and
 * cancelling.
 */
namespace Inkjet.FenriRel
{
    public enum SendToFenriRelStep
    {
        SavingFiles,
        CreatingAlbum,
        Uploading,
        CleaningUp,
        Cancelling
    }
}
