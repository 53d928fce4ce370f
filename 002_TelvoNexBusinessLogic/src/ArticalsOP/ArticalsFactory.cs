namespace TelvoNex.BusinessLogic.ArticalsOP
{
    internal class ArticalsFactory
    {
        public static ArticalsFramwork Create(ArticalsOperationType aType)
        {
            ArticalsFramwork af=null;

            switch (aType)
            {
                case ArticalsOperationType.Table:
                    af = new ArticalsTable();
                    break;
                case ArticalsOperationType.SelectEx:
                    af = new ArticalsEx1();
                    break;
            }
            return af;  
        }
    }

    internal enum ArticalsOperationType
    {
        Table,
        SelectEx,
    }
}
