/*
 * Declares a tower-placement check split into a start call and a per-position update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Orb_Tower_Defense
{
	public interface IMultiplayerMap
	{
		void StartTowerTrulyPlaceable(int player = 0);

		/// <summary>
		/// The bool result and the out flag are separate outputs, and callers that omit the player
		/// get player 0.
		/// </summary>
		bool IsTowerTrulyPlaceableUpdate(int xPos, int yPos, out bool passed, int player = 0);
	}
}
