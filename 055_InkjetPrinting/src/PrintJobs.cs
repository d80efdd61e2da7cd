namespace Inkjet.Printing
{
    /// <summary>
    /// Job control codes; the numbers 1 to 7 are passed on as codes, so they must not be
    /// renumbered.
    /// </summary>
    public struct PrintJobs
    {
        /// <summary>
        /// pause 
        /// </summary>
        public const int JOB_CONTROL_PAUSE = 1;

        /// <summary>
        /// resume
        /// </summary>
        public const int JOB_CONTROL_RESUME = 2;

        /// <summary>
        /// cancel
        /// </summary>
        public const int JOB_CONTROL_CANCEL = 3;

        /// <summary>
        /// restart
        /// </summary>
        public const int JOB_CONTROL_RESTART = 4;

        /// <summary>
        /// delete
        /// </summary>
        public const int JOB_CONTROL_DELETE = 5;

        /// <summary>
        /// page sent to printer
        /// </summary>
        public const int JOB_CONTROL_SENT_TO_PRINTER = 6;

        /// <summary>
        /// page ejected
        /// </summary>
        public const int JOB_CONTROL_LAST_PAGE_EJECTED = 7;
    }
}
