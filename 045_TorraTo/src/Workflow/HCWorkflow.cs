namespace TorraTo.Workflow
{
    /// <summary>
    /// TORTAZA workflow
    /// </summary>
    public class HCWorkflow : AbstractWorkflow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HCWorkflow"/> class.
        /// </summary>
        public HCWorkflow()
        {
        }
    }
}
