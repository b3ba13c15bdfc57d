/*
 * The four element kinds towers pass to their base and to creep.Attack.
 */
namespace Orb_Tower_Defense
{
    public enum ElementType
    {
        Plant, Electric, Fire, Water
    }
}
