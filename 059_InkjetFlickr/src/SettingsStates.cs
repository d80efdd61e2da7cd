namespace Inkjet.Flickr
{
    /// <summary>
    /// Integer codes 0 to 2 choosing which settings panels appear.
    /// </summary>
    public enum SettingsStates : int 
    {
        HideSetupPanel=0,
        HideRemoveAndChangePanel=1,
        ShowSetupAndRemovePanel=2
    };


}
