using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Orb_Tower_Defense
{
	/// <summary>
	/// Pulsing marker drawn over a path tile; it stays idle until Pulse is set.
	/// </summary>
	public class TowerThereActor : Actor
	{
		public bool pulse;
		public Vector2 Position 
		{
			set
			{
				// Adds half a tile: the actor is drawn about its centre, so this lands it on the
				// tile given as its top-left corner.
				base.Position = value + adder;
			}
		}
		public static Texture2D TowerThereTexture;

		private static readonly Vector2 adder = new Vector2(34.5f, 34.5f);

		public TowerThereActor() : base(TowerThereTexture, new Vector2(75, 75), new Vector2(4, 1), 8, 8, Vector2.Zero, false) 
		{
			// Starts finished so nothing plays before the first pulse.
			this.Done = true;
		}

		public bool Pulse
		{
			get
			{
				return pulse;
			}
			set
			{
				pulse = value;
				// Setting Pulse to true restarts the animation, and pulse clears itself once the
				// animation has ended.
				if (value)
				{
					this.Done = false;
					this.StartOver();
				}
			}
		}

		public override void Update(GameTime gameTime, Vector2? position)
		{
			base.Update(gameTime, position + adder);
			if (pulse && Done)
			{
				pulse = false;
			}
		}
	}
}
