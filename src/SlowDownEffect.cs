/*
 * Calls SlowDown on creeps within a 34-unit radius every 100 ms, and never marks itself Done.
 */
namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class SlowDownEffect : SpecialEffect
    {
        public SlowDownEffect(Vector2 position)
            : base(100, position, 34)
        {
        }

        public override void DoEffect(Creep creep)
        {
            creep.SlowDown();
        }
    }
}
