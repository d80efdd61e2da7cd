/*
 * Lists the Kpt adjustment operations; AutoColorCorrection is another name for Apply.
 */
namespace Inkjet.Editing.Filters.Adjustment
{
    public enum KptOperation
    {
        None,
        Apply,
        Revert,

        AutoColorCorrection = Apply
    };
}
