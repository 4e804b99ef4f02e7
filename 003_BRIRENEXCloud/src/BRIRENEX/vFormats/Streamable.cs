/*
 * Collection of vTextMemo items; its Add override only defers to the base Add.
 */
namespace BRIRENEX.vFormats
{
    class Streamable : vTypeCollection<vTextMemo>
    {
        public override vTextMemo Add()
        {
            return base.Add();
        }
    }
}
