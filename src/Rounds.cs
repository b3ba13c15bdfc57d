/*
 * Lists the round-length settings, with values 0 to 3 in declaration order and Endless last.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Orb_Tower_Defense
{
	public enum Rounds {
	  Ten,
	  Twenty,
	  Thirty,
	  Endless
	}
}
