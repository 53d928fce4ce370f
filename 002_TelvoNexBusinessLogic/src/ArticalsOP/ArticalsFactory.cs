/*
 * Picks an article read strategy by operation type and returns a new instance on every call.
 */
namespace TelvoNex.BusinessLogic.ArticalsOP
{
    internal class ArticalsFactory
    {
        public static ArticalsFramework Create(ArticalsOperationType aType)
        {
            ArticalsFramework af=null;

            switch (aType)
            {
                case ArticalsOperationType.Table:
                    af = new ArticalsTable();
                    break;
                case ArticalsOperationType.SelectEx:
                    af = new ArticalsEx1();
                    break;
            }
            // Null is returned for any value outside Table and SelectEx, such as an out-of-range
            // integer cast to the enum.
            return af;  
        }
    }

    internal enum ArticalsOperationType
    {
        Table,
        SelectEx,
    }
}
