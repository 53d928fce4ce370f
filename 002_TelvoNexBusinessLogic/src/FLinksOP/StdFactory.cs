/*
 * Creates a fresh FLinksTable, the unmodified FLinks behaviour, on each call.
 */
namespace TelvoNex.BusinessLogic.FLinksOP
{
    internal class StdFactory
    {
        public FLinks Create()
        {
            return new FLinksTable();
        }
    }
}
