/*
 * Contract for heading text, picture name, help id and home flag.
 */
namespace Inkjet.Windows
{
    public interface IHeadingStrip
    {
        string NavigateText { get; set; }

        string NavigatePictureName { get; set; }

        string HelpId { get; set; }

        bool AtHome { get; set; }
    }
}
