/*
 * Declares what a multiplayer game exposes: the chosen map, start-vote counts, a countdown before
 * the game starts, and a method for casting a start vote.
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
	public interface IMultiplayerGame
	{
		int Map {
			set;
			get;
		}
		
		int VotesToStart {
			set;
			get;
		}
		
		int MaxVotes {
			set;
			get;
		}
		
		/// <summary>
		/// Being an sbyte, the countdown can hold only -128 to 127 seconds.
		/// </summary>
		sbyte SecondsTillGameStarts {
			set;
			get;
		}
		
		void VoteToStartRound();
	}
}
