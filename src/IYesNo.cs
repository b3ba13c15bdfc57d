/*
 * Declares paired Yes and No callbacks, each given the sender, so one implementer can tell several
 * sources apart.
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
	public interface IYesNo
	{
		void Yes(object sender);

		void No(object sender);
	}
}
