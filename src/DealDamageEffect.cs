/*
 * Kills every creep it touches until it has killed 25, checking its area every 100 ms within a
 * 34-unit radius.
 */
namespace Orb_Tower_Defense
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class DealDamageEffect : SpecialEffect
    {
        private int CreepsKilled;
        private const int CreepsToKill = 25;
        public DealDamageEffect(Vector2 position)
            : base(100, position, 34)
        {
            this.Done = false;
        }

        public override void DoEffect(Creep creep)
        {
            this.CreepsKilled++;
            // Damage equal to the creep's full maximum health.
            creep.DealDamage(creep.MaxHealth);
            // Uses == so Done is set exactly on the 25th call; later calls still deal damage.
            if (this.CreepsKilled == CreepsToKill)
                this.Done = true;
        }
    }
}
