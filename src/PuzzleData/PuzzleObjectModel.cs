/*
 * Declares two enums: Rotacija with four steps valued 0 to 3, and Strana with three values 0 to 2.
 */
namespace PuzzleData
{
    public enum Rotacija
    {
        r0 = 0,
        r90 = 1,
        r180 = 2,
        r270 = 3,
    }

    public enum Strana
    {
        ispupcenje = 0,
        udubljenje = 1,
        ravno = 2,
    }
}
