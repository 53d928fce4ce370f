/*
 * Contract for producing an FLinks operations object through Create.
 */
namespace TelvoNex.BusinessLogic.FLinksOP
{
    internal interface IFactory
    {
        FLinks Create();
    }
}
