/*
 * Shows an end-of-game statistics screen and returns to the main menu when the A button is
 * released. GameOverScreen stores the counts and time, works out every text position once in its
 * constructor from font measurements, and draws them. WinScreen and LoseScreen only supply the
 * heading, its colour and a last summary line. MainMenu.Font and GameOverScreen.Font must be
 * loaded before any screen is constructed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Orb_Tower_Defense
{
	public abstract class GameOverScreen
	{
		bool drawContinue;
		public int towersBuilt, towersSold;
		public int upgradesPurchased;
		public int creepsKilled;
		public int hours, minutes, seconds;
		public static SpriteFont Font;

		private Vector2 gameOverTextPos;
		private Vector2 extraTextPos;
		private Vector2 towersBuiltTextPos;
		private Vector2 towersSoldTextPos;
		private Vector2 upgradesPurchasedTextPos;
		private Vector2 creepsKilledTextPos;
		private Vector2 timePlayedTextPos;
		private Vector2 additionalTextPos;
		/// <summary>
		/// Placed so the Continue text's bottom-right corner sits at (740, 420).
		/// </summary>
		private BoundingRectangle continueRect;
		/// <summary>
		/// extraText holds the Victory or Defeat heading, and AdditionalText holds the
		/// subclass's summary line.
		/// </summary>
		public string extraText, AdditionalText;
		public Color color;

		public GameOverScreen(int towersBuilt, int towersSold, int upgradesPurchased, int creepsKilled, TimeSpan timePlayed, string extraText, bool drawContinue)
		{	
			this.drawContinue = drawContinue;
			this.towersBuilt = towersBuilt;
			this.towersSold = towersSold;
			this.upgradesPurchased = upgradesPurchased;
			this.creepsKilled = creepsKilled;
			// Only the hour, minute and second components are kept, so whole days of a TimeSpan
			// are not shown.
			this.hours = timePlayed.Hours;
			this.minutes = timePlayed.Minutes;
			this.seconds = timePlayed.Seconds;
			this.extraText = extraText;

			gameOverTextPos = new Vector2(60, 60);
			// The heading sits on the same row at 60, just after "Game Over - ", pulled 10 pixels
			// left.
			extraTextPos = new Vector2(gameOverTextPos.X + MainMenu.Font.MeasureString("Game Over - ").X - 10, 60);
			towersBuiltTextPos = new Vector2(100, gameOverTextPos.Y + MainMenu.Font.MeasureString("Game Over").Y);
			// Each statistic line sits one Font line below the previous one, using the height of
			// "Towers Sold" as the line step.
			towersSoldTextPos = new Vector2(100, towersBuiltTextPos.Y + Font.MeasureString("Towers Sold").Y);
			upgradesPurchasedTextPos = new Vector2(100, towersSoldTextPos.Y + Font.MeasureString("Towers Sold").Y);
			creepsKilledTextPos = new Vector2(100, upgradesPurchasedTextPos.Y + Font.MeasureString("Towers Sold").Y);
			timePlayedTextPos = new Vector2(100, creepsKilledTextPos.Y + Font.MeasureString("Towers Sold").Y);
			additionalTextPos = new Vector2(100, timePlayedTextPos.Y + Font.MeasureString("Towers Sold").Y);
			continueRect = new BoundingRectangle(new Vector2(740 - MainMenu.Font.MeasureString("Continue").X, 420 - MainMenu.Font.MeasureString("Continue").Y), MainMenu.Font.MeasureString("Continue"));
		}

		public void Draw(SpriteBatch sb)
		{
			// Draw black background
			sb.Draw(MainMenu.DarkScreen, -Game1.game.game1.offset, Color.White);
			// The dark overlay above is drawn at the negated game offset, while the board is drawn
			// at the origin.
			sb.Draw(MainMenu.MenuBoardTexture, Vector2.Zero, Color.White);
			
			sb.DrawString(MainMenu.Font, "Game Over - ", this.gameOverTextPos, Color.White);
			sb.DrawString(MainMenu.Font, extraText, extraTextPos, color);
			sb.DrawString(Font, "Towers Built: " + this.towersBuilt.ToString(), this.towersBuiltTextPos, Color.White);
			sb.DrawString(Font, "Towers Sold: " + this.towersSold.ToString(), this.towersSoldTextPos, Color.White);
			sb.DrawString(Font, "Upgrades Purchased: " + this.upgradesPurchased.ToString(), this.upgradesPurchasedTextPos, Color.White);
			sb.DrawString(Font, "Creeps killed: " + this.creepsKilled.ToString(), this.creepsKilledTextPos, Color.White);
			// Each part is padded to two digits, so 1 hour 5 minutes 9 seconds shows as 01:05:09.
			sb.DrawString(Font, "Time Played: " + ((hours < 10 ? "0" + hours.ToString() : hours.ToString()) + ":" + (minutes < 10 ? "0" + minutes.ToString() : minutes.ToString()) + ":" + (seconds < 10 ? "0" + seconds.ToString() : seconds.ToString())), this.timePlayedTextPos, Color.White);
			// AdditionalText comes from the subclass constructor, as WinScreen and LoseScreen set
			// it.
			sb.DrawString(Font, AdditionalText, this.additionalTextPos, Color.White);
			if (drawContinue)
			{
				sb.DrawString(MainMenu.Font, "Continue", continueRect.Position, MainMenu.green);
			}
		}

		public void Update()
		{
			// Fires once when A goes from pressed in the previous state to released in the current
			// one, whether or not Continue is drawn.
			if (Game1.oldGamePadState[Game1.game.game1.ControllingPlayer].Buttons.A == ButtonState.Pressed)
			{
				if (Game1.newGamePadState[Game1.game.game1.ControllingPlayer].Buttons.A == ButtonState.Released)
				{
					Game1.game.game1.GoToMainMenu();
				}
			}
		}
	}

	public class WinScreen : GameOverScreen
	{
		int health, healthMax;
		public WinScreen(int health, int healthMax, int towersBuilt, int towersSold, int upgradesPurchased, int creepsKilled, TimeSpan timePlayed, bool drawContinue = true)
			: base(towersBuilt, towersSold, upgradesPurchased, creepsKilled, timePlayed,"Victory", drawContinue)
		{
			this.health = health;
			this.healthMax = healthMax;
			// The heading is a mid green, and the summary line reads like "Health: 15/20".
			this.color = new Color(0, 167, 000);
			this.AdditionalText = "Health: " + health.ToString() + "/" + healthMax.ToString();

		}
	}

	public class LoseScreen : GameOverScreen
	{
		int round, roundMax;
		public LoseScreen(int round, int roundMax, int towersBuilt, int towersSold, int upgradesPurchased, int creepsKilled, TimeSpan timePlayed, bool drawContinue = true)
			: base(towersBuilt, towersSold, upgradesPurchased, creepsKilled, timePlayed, "Defeat", drawContinue)
		{
			this.round = round;
			// A defeat shows the heading in red and the round reached, like "Round: 7/30".
			this.color = Color.Red;
			this.roundMax = roundMax;
			this.AdditionalText = "Round: " + round.ToString() + "/" + roundMax.ToString();

		}
	}
}
