/*
 * Maps an AnnounceType to a new Announce variant: StdTable gives the base behaviour, SelectEx the
 * extended reads and HideFilter the State-filtered list.
 */
namespace TelvoNex.BusinessLogic.AnnounceOP
{
    public class Factory
    {
        public static Announce Create(AnnounceType aType)
        {
            Announce an = null;

            switch (aType)
            {
                case AnnounceType.StdTable:
                    an = new AnnounceTable();
                    break;
                case AnnounceType.SelectEx:
                    an = new AnnounceEx1();
                    break;
                case AnnounceType.HideFilter:
                    an = new AnnounceHideFilter();
                    break;
            }
            // Any value outside the three listed cases leaves an as null, and null is returned.
            return an;
        }
    }

    public enum AnnounceType
    {
        StdTable,
        SelectEx,
	    HideFilter,
    }

}
