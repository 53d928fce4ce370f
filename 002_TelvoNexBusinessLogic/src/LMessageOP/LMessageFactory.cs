/*
 * Interchangeable factories that return either the full-list message variant or the ten-entry
 * variant, with a new object on each call.
 */
namespace TelvoNex.BusinessLogic.LMessageOP
{
    public interface IFactory
    {
        LMessage Create();
    }

    public class StdFactory : IFactory
    {
        public virtual LMessage Create()
        {
            return new LMessageTable();
        }
    }

    public class Top10Factory : IFactory
    {
        public virtual LMessage Create()
        {
            return new LMessageTop10();
        }
    }
}
