namespace AiOPrinterTools
{
    /// <summary>
    /// Opens help content: the table of contents, a topic by id, or the user guide.
    /// </summary>
    public interface IHelpFileManager
    {
        /// <summary>
        /// Opens the help table of content.
        /// </summary>
        void OpenHelpTableOfContent();

        /// <summary>
        /// Opens the help with specific topic.
        /// </summary>
        /// <param name="topicId">The topic id.</param>
        void OpenHelp(string topicId);

        /// <summary>
        /// Shows the user guide.
        /// </summary>
        void ShowUserGuide();
    }
}
