using System.ComponentModel;

namespace Inkjet.Core.Navigation
{
    /// <summary>
    /// The header bar's state: the title shown and whether the home page is showing.
    /// </summary>
    public interface IHeaderService : INotifyPropertyChanged
    {
        string NavigationText { get; set; }

        bool IsAtHome { get; set; }
    }
}
