/*
 * Runs the in-game heads-up display and turns gamepad input into actions for the current player.
 * Update looks for buttons that were pressed last frame and released this frame, and moves a
 * per-player UIStates machine between Main, Building, SpecialBuild, AttackUpgrade, TowerSelected
 * and TowerMoving, buying, placing, moving or upgrading through game, towerManager and ssm. Draw
 * renders the radial menus, money, health, round text and fading error banners from the same
 * per-player arrays. In a LiveGame, actions are sent as packets, and isWaiting pins the UI to Main
 * until PacketReceived. In multiplayer, tower placement waits for an answer from IMultiplayerMap,
 * polled each frame through IsWaitingForTM and tmSelectedPos. The static fonts and textures must
 * be assigned before construction, because the constructor measures strings with them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Orb_Tower_Defense
{
	/// <summary>
	/// Per-player state is kept in arrays of six, indexed by game.PlayingPlayer or by a player
	/// argument. The scalar fields isWaiting, pastState, hasStarted, goUp and MoveNextRound are
	/// shared by whichever player is current when Update runs.
	/// </summary>
	public class UI
	{
		/// <summary>
		/// Eight draw positions in one row at y 402.5. The first sits at x 12.5 and the others step
		/// by 100 from x 100.
		/// </summary>
		public static readonly Vector2[] ButtonPositions = new Vector2[]
		{
			new Vector2(12.5f, 402.5f),
			new Vector2(100f, 402.5f),
			new Vector2(200f, 402.5f),
			new Vector2(300f, 402.5f),
			new Vector2(400f, 402.5f),
			new Vector2(500f, 402.5f),
			new Vector2(600f, 402.5f),
			new Vector2(700f, 402.5f)
		};

		/// <summary>
		/// Eight rectangles, each built from a corner at x 0, 100 … 700 and y 400 with a 100 by 80
		/// size vector, so together they span x 0 to 800 below y 400.
		/// </summary>
		public static readonly BoundingRectangle[] ButtonRects = new BoundingRectangle[]
		{
			new BoundingRectangle(new Vector2(0f, 400f), new Vector2(100f, 80f)),
			new BoundingRectangle(new Vector2(100f, 400f), new Vector2(100f, 80f)),
			new BoundingRectangle(new Vector2(200f, 400f), new Vector2(100f, 80f)),
			new BoundingRectangle(new Vector2(300f, 400f), new Vector2(100f, 80f)),
			new BoundingRectangle(new Vector2(400f, 400f), new Vector2(100f, 80f)),
			new BoundingRectangle(new Vector2(500f, 400f), new Vector2(100f, 80f)),
			new BoundingRectangle(new Vector2(600f, 400f), new Vector2(100f, 80f)),
			new BoundingRectangle(new Vector2(700f, 400f), new Vector2(100f, 80f))
		};

		/// <summary>
		/// Static textures shared by every UI instance. Draw reads them, so they must be loaded
		/// before the first frame is drawn.
		/// </summary>
		public static Texture2D Cursor;
		public static Texture2D WaterSelect;
		public static Texture2D FireSelect;
		public static Texture2D PlantSelect;
		public static Texture2D ElectricSelect;
		public static Texture2D CancelSelect;
		public static Texture2D UpgradeArrow;
		/// <summary>
		/// Recomputed from the current round's label position when MoveNextRound is set and
		/// whenever a round finishes.
		/// </summary>
		private Vector2 NextRoundTextPos;
		/// <summary>
		/// Each round label is right-aligned 10 pixels in from x 800 at y 40. The constructor sets
		/// these once from the label's measured width.
		/// </summary>
		private Vector2 FireRoundTextPos;
		private Vector2 ElectricRoundTextPos;
		private Vector2 PlantRoundTextPos;
		private Vector2 WaterRoundTextPos;
		/// <summary>
		/// Centred positions at y 200 for the three error banners, each measured from its own text.
		/// </summary>
		private Vector2 IFTextPos;
		private Vector2 CPTTextPos;
		private Vector2 TWPTextPos;
		public Vector2 waterCostText;
		public Vector2 electricCostText;
		public Vector2 plantCostText;
		public Vector2 fireCostText;
		public static Texture2D UITexture;
		private Game game;
		public static Texture2D PriceTagTexture;
		public ElementType towerBuildType;
		public Vector2 waterUpPos;
		public Vector2 fireUpPos;
		public Vector2 electricUpPos;
		public Vector2 plantUpPos;
		public static Texture2D FireUpgradeTexture;
		public static Texture2D ElectricUpgradeTexture;
		public static Texture2D PlantUpgradeTexture;
		public static Texture2D WaterUpgradeTexture;
		/// <summary>
		/// The constructor measures "10" with this font, so it must be set before a UI is created.
		/// </summary>
		public static SpriteFont MoneyHeartFont;
		public static Texture2D MoneyTexture;
		public static Texture2D HeartTexture;
		private Vector2 moneyTexturePos;
		private Vector2 moneyTextPos;
		private Vector2 heartTexturePos;
		private Vector2 heartTextPos;
		/// <summary>
		/// Starts true so that the first Update places NextRoundTextPos once and then clears the
		/// flag.
		/// </summary>
		private bool MoveNextRound;
		/// <summary>
		/// The state an action was sent from while a LiveGame waits for a reply. PacketReceived
		/// restores only AttackUpgrade from it.
		/// </summary>
		private UIStates pastState;
		/// <summary>
		/// Colour of the cash figure.
		/// </summary>
		private static readonly Color yellow = new Color(250, 228, 0);
		/// <summary>
		/// While true, Update forces the current player to Main and clears their BuildingTower
		/// flag, both before and after handling input.
		/// </summary>
		private bool isWaiting;
		/// <summary>
		/// True from a successful round start until currentRound reports Done. It gates the RB
		/// start button and the pre-round text in Draw.
		/// </summary>
		private bool hasStarted;

		/// <summary>
		/// May hold another player's tower. TowerSelected then shows only that tower's range and
		/// ignores A.
		/// </summary>
		public Tower[] selectedTower = new Tower[6];
		public UIStates[] uiState = new UIStates[6];
		private Vector2 amountToAdd = Vector2.Zero;
		/// <summary>
		/// Each banner has a flag and a fade colour. The three setter methods reset the colour to
		/// red and clear the other two flags, so at most one banner is active per player.
		/// </summary>
		public bool[] drawInsufficientFunds = new bool[6];
		public Color[] insufficientColor = new Color[6];
		public bool[] drawCantBuildThere = new bool[6];
		public Color[] cantBuildThereColor = new Color[6];
		public bool[] drawTowerInWay = new bool[6];
		public Color[] TowerInWayColor = new Color[6];
		/// <summary>
		/// Direction of the start-prompt pulse. False fades towards 15, true brightens towards 255.
		/// </summary>
		bool goUp;
		/// <summary>
		/// The tile sent for a multiplayer placement check, kept so the answer can be applied to it
		/// in a later frame.
		/// </summary>
		private Vector2[] tmSelectedPos = new Vector2[6];
		/// <summary>
		/// Choices in the radial menus. Cancel through Water serve both the build menu and the
		/// attack-upgrade menu; Tar and Scraps are the two special structures, SlowDown and
		/// DealDamage.
		/// </summary>
		enum BuildingWhat
		{
			Cancel,
			Electric,
			Water,
			Fire,
			Plant,
			Tar,
			Scraps
		}
		/// <summary>
		/// Enum arrays start at zero, which is Cancel, so an untouched build or attack menu has
		/// Cancel selected.
		/// </summary>
		BuildingWhat[] buildingselected = new BuildingWhat[6];
		BuildingWhat[] attackselected = new BuildingWhat[6];
		public enum UIStates
		{
			Main,
			SpecialBuild,
			AttackUpgrade,
			TowerSelected,
			TowerMoving,
			Building,
			Cancel
		}
		/// <summary>
		/// The TopCorner value that puts the tile chosen by A under the screen centre. Update
		/// glides the camera towards it.
		/// </summary>
		Vector2[] PointToMove = new Vector2[6];
		/// <summary>
		/// Starts white with A at 255 and goUp false, so the prompt first fades down.
		/// </summary>
		Color startRoundColor = Color.White;
		/// <summary>
		/// True while a multiplayer placement request is unanswered. Update then does nothing but
		/// call UiUpdateRound.
		/// </summary>
		private bool[] IsWaitingForTM = new bool[6];

		public bool HasStarted
		{
			get { return hasStarted; }
			set { hasStarted = value; }
		}

		/// <summary>
		/// Lays out the fixed HUD positions. It reads MoneyHeartFont, MoneyTexture, HeartTexture
		/// and the MainMenu fonts, so all of them must already be loaded.
		/// </summary>
		public UI(Game game)
		{
			this.game = game;
			uiState[game.PlayingPlayer] = UIStates.Main;

			moneyTexturePos = new Vector2(0, 10);
			// Puts the right edge of a two-digit-wide number at x 100 and centres the text
			// vertically against the money icon, offset by the icon's y of 10.
			moneyTextPos = new Vector2(100 - MoneyHeartFont.MeasureString("10").X, (UI.MoneyTexture.Height - UI.MoneyHeartFont.MeasureString("10").Y) / 2 + moneyTexturePos.Y);

			// The heart icon sits below the money icon: money starts at y 10, so y 15 + height
			// leaves a 5-pixel gap.
			heartTexturePos = new Vector2(0, 15 + MoneyTexture.Height);
			heartTextPos = new Vector2(100 - MoneyHeartFont.MeasureString("10").X, (UI.HeartTexture.Height - UI.MoneyHeartFont.MeasureString("10").Y) / 2 + heartTexturePos.Y);
			// Example: if "Fire Round" measured 110 pixels, x would be 800 − (110 + 10) = 680,
			// leaving a 10-pixel right margin.
			FireRoundTextPos = new Vector2(800 - (MainMenu.SmallerFont.MeasureString("Fire Round").X + 10), 40);
			ElectricRoundTextPos = new Vector2(800 - (MainMenu.SmallerFont.MeasureString("Electric Round").X + 10), 40);
			PlantRoundTextPos = new Vector2(800 - (MainMenu.SmallerFont.MeasureString("Plant Round").X + 10), 40);
			WaterRoundTextPos = new Vector2(800 - (MainMenu.SmallerFont.MeasureString("Water Round").X + 10), 40);
			// Centred horizontally: if the text measured 300 pixels, x would be (800 − 300) / 2 =
			// 250.
			IFTextPos = new Vector2((800 - MainMenu.Font.MeasureString("Insufficent Funds").X) / 2, 200);
			CPTTextPos = new Vector2((800 - MainMenu.Font.MeasureString("Can't Place There").X) / 2, 200);
			TWPTextPos = new Vector2((800 - MainMenu.Font.MeasureString("Tower in Way of Path").X) / 2, 200);
			MoveNextRound = true;
		}

		/// <summary>
		/// Compares against the current player's cash only. Cash equal to the cost is enough.
		/// </summary>
		private bool CanBuy(int cost)
		{
			return game.players[game.PlayingPlayer].Cash >= cost;
		}

		/// <summary>
		/// Plays the error sound and restarts the red banner at full alpha. Update then lowers A
		/// and R by 3 per frame, so 255 reaches exactly 0 after 85 frames and the banner switches
		/// off.
		/// </summary>
		public void InsufficientFunds(int player)
		{
			game.game1.soundEffectPlayer.PlaySound("error");
			insufficientColor[player] = Color.Red;
			drawInsufficientFunds[player] = true;
			drawCantBuildThere[player] = false;
			drawTowerInWay[player] = false;
		}

		/// <summary>
		/// Same as InsufficientFunds, but for the "Can't Place There" banner.
		/// </summary>
		public void CantBuildThere(int player)
		{
			game.game1.soundEffectPlayer.PlaySound("error");
			cantBuildThereColor[player] = Color.Red;
			drawCantBuildThere[player] = true;
			drawInsufficientFunds[player] = false;
			drawTowerInWay[player] = false;
		}

		/// <summary>
		/// Same as InsufficientFunds, but for the "Tower in Way of Path" banner, which is shown
		/// when a round fails to start.
		/// </summary>
		public void TowerInWay(int player)
		{
			game.game1.soundEffectPlayer.PlaySound("error");
			TowerInWayColor[player] = Color.Red;
			drawTowerInWay[player] = true;
			drawCantBuildThere[player] = false;
			drawInsufficientFunds[player] = false;
		}

		/// <summary>
		/// Credits the sale to the current player and returns them to Main. Other players whose
		/// selection refers to the same tower object are also sent to Main, so nobody keeps a sold
		/// tower selected. The comparison needs the current player's slot, so that slot is cleared
		/// last.
		/// </summary>
		public void TowerSold(int sell)
		{
			uiState[game.PlayingPlayer] = UIStates.Main;
			game.players[game.PlayingPlayer].Cash += sell;
			game.players[game.PlayingPlayer].TowersSold += 1;

			for (int i = 0; i < 6; i++)
			{
				if (selectedTower[i] == selectedTower[game.PlayingPlayer] && i != game.PlayingPlayer)
				{
					selectedTower[i] = null;
					uiState[i] = UIStates.Main;
				}
			}
			selectedTower[game.PlayingPlayer] = null;
		}

		/// <summary>
		/// Looks up by position truncated to int. If no tower is there, the slot becomes whatever
		/// GetTower returns for an empty spot.
		/// </summary>
		public void SelectTower(Vector2 pos, int owner)
		{
			selectedTower[owner] = game.towerManager.GetTower((int)pos.X, (int)pos.Y);
		}

		/// <summary>
		/// Requires a selected tower. In a LiveGame, only the tier of the tower returned by Upgrade
		/// is sent; the returned tower is not kept and towerManager is not called, but the cost is
		/// charged here. Offline, the returned tower replaces the selection and is registered
		/// through UpgradeTower.
		/// </summary>
		public void Upgrade(int cost)
		{
			if (game.GetType() == typeof(LiveGame))
			{
				((LiveGame)game).SendUpgradeTower(selectedTower[game.PlayingPlayer].element, selectedTower[game.PlayingPlayer].Upgrade().tier, selectedTower[game.PlayingPlayer].position, (byte)game.PlayingPlayer); //This sends the packet
				game.players[game.PlayingPlayer].Cash -= cost;
				game.players[game.PlayingPlayer].UpgradesPurchased += 1;

				return;
			}

			selectedTower[game.PlayingPlayer] = selectedTower[game.PlayingPlayer].Upgrade();
			game.players[game.PlayingPlayer].Cash -= cost;
			game.players[game.PlayingPlayer].UpgradesPurchased += 1;
			game.towerManager.UpgradeTower(selectedTower[game.PlayingPlayer]);
		}

		/// <summary>
		/// Same flow as Upgrade, but through UpgradeRange.
		/// </summary>
		public void Upgrade1(int cost)
		{
			if (game.GetType() == typeof(LiveGame))
			{
				((LiveGame)game).SendUpgradeTower(selectedTower[game.PlayingPlayer].element, selectedTower[game.PlayingPlayer].UpgradeRange().tier, selectedTower[game.PlayingPlayer].position, (byte)game.PlayingPlayer);
				game.players[game.PlayingPlayer].Cash -= cost;
				game.players[game.PlayingPlayer].UpgradesPurchased += 1;

				return;
			}

			selectedTower[game.PlayingPlayer] = selectedTower[game.PlayingPlayer].UpgradeRange();
			game.players[game.PlayingPlayer].Cash -= cost;
			game.players[game.PlayingPlayer].UpgradesPurchased += 1;
			game.towerManager.UpgradeTower(selectedTower[game.PlayingPlayer]);
		}

		/// <summary>
		/// Same flow as Upgrade, but through UpgradeMelee.
		/// </summary>
		public void Upgrade2(int cost)
		{
			if (game.GetType() == typeof(LiveGame))
			{
				((LiveGame)game).SendUpgradeTower(selectedTower[game.PlayingPlayer].element, selectedTower[game.PlayingPlayer].UpgradeMelee().tier, selectedTower[game.PlayingPlayer].position, (byte)game.PlayingPlayer);
				game.players[game.PlayingPlayer].Cash -= cost;
				game.players[game.PlayingPlayer].UpgradesPurchased += 1;

				return;
			}

			selectedTower[game.PlayingPlayer] = selectedTower[game.PlayingPlayer].UpgradeMelee();
			game.players[game.PlayingPlayer].Cash -= cost;
			game.players[game.PlayingPlayer].UpgradesPurchased += 1;
			game.towerManager.UpgradeTower(selectedTower[game.PlayingPlayer]);
		}

		/// <summary>
		/// Starts the round without checking StartRound's result, unlike the RB handler in Update,
		/// which reports TowerInWay on failure.
		/// </summary>
		public void StartRound()
		{
			game.currentRound.StartRound();
			hasStarted = true;
		}

		/// <summary>
		/// Ends the LiveGame wait. Only an attack-upgrade wait reopens its menu; waits from
		/// Building or TowerSelected leave the player in Main.
		/// </summary>
		public void PacketReceived()
		{
			if (isWaiting)
			{
				isWaiting = false;
				if (pastState == UIStates.AttackUpgrade)
					uiState[game.PlayingPlayer] = pastState;
			}
		}

		/// <summary>
		/// The reduced per-frame work Update runs while a multiplayer placement answer is pending:
		/// round-end handling, the prompt pulse, the banner fade and the placement poll. No button
		/// input is read here.
		/// </summary>
		public void UiUpdateRound()
		{
			// Runs every frame that currentRound reports Done. It clears hasStarted, calls
			// RoundOver and repositions the Next Round text for the current round's element.
			if (game.currentRound.Done)
			{
				hasStarted = false;
				game.RoundOver();
				switch (game.currentRound.elementType)
				{
					case ElementType.Electric:
						// With R as the round label's x and W as the width of "Next Round", x =
						// 800 − (800 − R − W) / 2 − W − 5. Example: R 680 and W 100 give 800 − 10
						// − 100 − 5 = 685.
						NextRoundTextPos = new Vector2(800 - ((800 - ElectricRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);

						break;
					case ElementType.Fire:
						NextRoundTextPos = new Vector2(800 - ((800 - FireRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);
						break;
					case ElementType.Plant:
						NextRoundTextPos = new Vector2(800 - ((800 - PlantRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);
						break;
					case ElementType.Water:
						NextRoundTextPos = new Vector2(800 - ((800 - WaterRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);
						break;
				}
			}
			// (byte)(−3) wraps to 253, and subtracting 253 from a byte adds 3 modulo 256. A
			// therefore steps by ±3 and takes 80 steps between 255 and 15, both of which it hits
			// exactly.
			startRoundColor.A -= (byte)(!goUp ? 3 : -3);
			// Setting R, G and B to A keeps the colour a grey as bright as its alpha, so white
			// text fades evenly.
			startRoundColor.B = startRoundColor.G = startRoundColor.R = startRoundColor.A;
			if (startRoundColor.A == 15)
				goUp = true;
			else if (startRoundColor.A == 255)
				goUp = false;

			// Only the first active banner fades. At most one is set at a time, because the
			// setters clear the others.
			if (drawInsufficientFunds[game.PlayingPlayer])
			{
				insufficientColor[game.PlayingPlayer].A -= 3;
				insufficientColor[game.PlayingPlayer].R = insufficientColor[game.PlayingPlayer].A;

				if (insufficientColor[game.PlayingPlayer].A <= 0)
				{
					drawInsufficientFunds[game.PlayingPlayer] = false;
				}
			}
			else if (drawCantBuildThere[game.PlayingPlayer])
			{
				cantBuildThereColor[game.PlayingPlayer].A -= 3;
				cantBuildThereColor[game.PlayingPlayer].R = cantBuildThereColor[game.PlayingPlayer].A;

				if (cantBuildThereColor[game.PlayingPlayer].A <= 0)
				{
					drawCantBuildThere[game.PlayingPlayer] = false;
				}
			}
			else if (drawTowerInWay[game.PlayingPlayer])
			{
				TowerInWayColor[game.PlayingPlayer].A -= 3;
				TowerInWayColor[game.PlayingPlayer].R = TowerInWayColor[game.PlayingPlayer].A;

				if (TowerInWayColor[game.PlayingPlayer].A <= 0)
				{
					drawTowerInWay[game.PlayingPlayer] = false;
				}
			}

			bool isplacable;
			// IsTowerTrulyPlaceableUpdate returns true once an answer is available and gives the
			// answer through isplacable. Until then this block is skipped and the request stays
			// pending.
			if (IsWaitingForTM[game.PlayingPlayer] && ((IMultiplayerMap)game.towerManager).IsTowerTrulyPlaceableUpdate((int)tmSelectedPos[game.PlayingPlayer].X, (int)tmSelectedPos[game.PlayingPlayer].Y, out isplacable, game.PlayingPlayer))
			{
				if(!isplacable)
				{
					CantBuildThere(game.PlayingPlayer);
				}
				else
				{
					// Builds the type chosen in the radial menu. A LiveGame sends a packet and
					// waits for it; other games place the tower locally at the stored tile.
					switch (buildingselected[game.PlayingPlayer])
					{
						case BuildingWhat.Electric:
							if (game is LiveGame)
							{
								((LiveGame)game).SendPlaceTower(ElementType.Electric, tmSelectedPos[game.PlayingPlayer], (byte)game.PlayingPlayer);
							}
							else
							{
								game.towerManager.PlaceTower(new ElectricTowerBase(tmSelectedPos[game.PlayingPlayer], game, game.PlayingPlayer), (int)tmSelectedPos[game.PlayingPlayer].X, (int)tmSelectedPos[game.PlayingPlayer].Y, false);
							}

							break;
						case BuildingWhat.Fire:
							if (game is LiveGame)
							{
								((LiveGame)game).SendPlaceTower(ElementType.Fire, tmSelectedPos[game.PlayingPlayer], (byte)game.PlayingPlayer);
							}
							else
							{
								game.towerManager.PlaceTower(new FireTowerBase(tmSelectedPos[game.PlayingPlayer], game, game.PlayingPlayer), (int)tmSelectedPos[game.PlayingPlayer].X, (int)tmSelectedPos[game.PlayingPlayer].Y, false);
							}
							break;
						case BuildingWhat.Plant:
							if (game is LiveGame)
							{
								((LiveGame)game).SendPlaceTower(ElementType.Plant, tmSelectedPos[game.PlayingPlayer], (byte)game.PlayingPlayer);
							}
							else
							{
								game.towerManager.PlaceTower(new PlantTowerBase(tmSelectedPos[game.PlayingPlayer], game, game.PlayingPlayer), (int)tmSelectedPos[game.PlayingPlayer].X, (int)tmSelectedPos[game.PlayingPlayer].Y, false);
							}
							break;
						case BuildingWhat.Water:
							if (game is LiveGame)
							{
								((LiveGame)game).SendPlaceTower(ElementType.Water, tmSelectedPos[game.PlayingPlayer], (byte)game.PlayingPlayer);
							}
							else
							{
								game.towerManager.PlaceTower(new WaterTowerBase(tmSelectedPos[game.PlayingPlayer], game, game.PlayingPlayer), (int)tmSelectedPos[game.PlayingPlayer].X, (int)tmSelectedPos[game.PlayingPlayer].Y, false);
							}
							break;
					}
					// In LiveGame, the UI stays locked in Main until PacketReceived clears
					// isWaiting.
					if (game is LiveGame)
						isWaiting = true;
					pastState = UIStates.Building;
				}
				// Cleared on either answer, so each request is acted on at most once.
				IsWaitingForTM[game.PlayingPlayer] = false;
			}
		}

		Vector2 amountToMove = Vector2.Zero;
		/// <summary>
		/// The per-frame input step. While a placement answer is pending it only delegates to
		/// UiUpdateRound. Otherwise it runs, in order: the pulse, the wait lock, the RB round
		/// start, the camera glide, the A or else B action, the D-pad special build, the banner
		/// fade, the Next Round layout, round end, the thumbstick handling for the current state,
		/// the LB toggle and a final wait lock.
		/// </summary>
		public void Update(GameTime gameTime)
		{
			bool isplacable;
			if (IsWaitingForTM[game.PlayingPlayer])
			{
				// Same poll as UiUpdateRound. If the answer has arrived it is applied and the
				// frame continues normally.
				if (((IMultiplayerMap)game.towerManager).IsTowerTrulyPlaceableUpdate((int)tmSelectedPos[game.PlayingPlayer].X, (int)tmSelectedPos[game.PlayingPlayer].Y, out isplacable, game.PlayingPlayer))
				{
					if (!isplacable)
					{
						CantBuildThere(game.PlayingPlayer);
					}
					else
					{
						switch (buildingselected[game.PlayingPlayer])
						{
							case BuildingWhat.Electric:
								if (game is LiveGame)
								{
									((LiveGame)game).SendPlaceTower(ElementType.Electric, tmSelectedPos[game.PlayingPlayer], (byte)game.PlayingPlayer);
								}
								else
								{
									game.towerManager.PlaceTower(new ElectricTowerBase(tmSelectedPos[game.PlayingPlayer], game, game.PlayingPlayer), (int)tmSelectedPos[game.PlayingPlayer].X, (int)tmSelectedPos[game.PlayingPlayer].Y, false);
								}

								break;
							case BuildingWhat.Fire:
								if (game is LiveGame)
								{
									((LiveGame)game).SendPlaceTower(ElementType.Fire, tmSelectedPos[game.PlayingPlayer], (byte)game.PlayingPlayer);
								}
								else
								{
									game.towerManager.PlaceTower(new FireTowerBase(tmSelectedPos[game.PlayingPlayer], game, game.PlayingPlayer), (int)tmSelectedPos[game.PlayingPlayer].X, (int)tmSelectedPos[game.PlayingPlayer].Y, false);
								}
								break;
							case BuildingWhat.Plant:
								if (game is LiveGame)
								{
									((LiveGame)game).SendPlaceTower(ElementType.Plant, tmSelectedPos[game.PlayingPlayer], (byte)game.PlayingPlayer);
								}
								else
								{
									game.towerManager.PlaceTower(new PlantTowerBase(tmSelectedPos[game.PlayingPlayer], game, game.PlayingPlayer), (int)tmSelectedPos[game.PlayingPlayer].X, (int)tmSelectedPos[game.PlayingPlayer].Y, false);
								}
								break;
							case BuildingWhat.Water:
								if (game is LiveGame)
								{
									((LiveGame)game).SendPlaceTower(ElementType.Water, tmSelectedPos[game.PlayingPlayer], (byte)game.PlayingPlayer);
								}
								else
								{
									game.towerManager.PlaceTower(new WaterTowerBase(tmSelectedPos[game.PlayingPlayer], game, game.PlayingPlayer), (int)tmSelectedPos[game.PlayingPlayer].X, (int)tmSelectedPos[game.PlayingPlayer].Y, false);
								}
								break;
						}
						if (game is LiveGame)
							isWaiting = true;

						pastState = UIStates.Building;
					}
					IsWaitingForTM[game.PlayingPlayer] = false;
				}
				else
				{
					// Still unanswered: UiUpdateRound handles this frame and all button input is
					// skipped.
					UiUpdateRound();
					return;
				}
			}

			// Reached only when UiUpdateRound was not called, so the pulse advances once per frame
			// in either path.
			startRoundColor.A -= (byte)(!goUp ? 3 : -3);
			startRoundColor.B = startRoundColor.G = startRoundColor.R = startRoundColor.A;
			if (startRoundColor.A == 15)
				goUp = true;
			else if (startRoundColor.A == 255)
				goUp = false;

			// Applied before input so that the A handler below sees Main while a LiveGame reply is
			// outstanding.
			if (isWaiting)
			{
				uiState[game.PlayingPlayer] = UIStates.Main;
				game.towerManager.BuildingTower[game.PlayingPlayer] = false;
			}

			//Start Round
			if(!hasStarted && Game1.oldGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].Buttons.RightShoulder == ButtonState.Pressed &&
				Game1.newGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].Buttons.RightShoulder == ButtonState.Released)
			{
				// Multiplayer games vote instead of starting directly. Offline, a false result
				// from StartRound is taken as a blocked path: the banner appears and the course's
				// actors are pulsed.
				if (game.gameMode != GameMode.Multiplayer)
				{
					game.game1.soundEffectPlayer.PlaySound("click");
					if (game.currentRound.StartRound())
					{
						hasStarted = true;
					}
					else
					{
						TowerInWay(game.PlayingPlayer);
						game.currentCourse.PulseActors();
					}
				}
				else
				{
					((IMultiplayerGame)game).VoteToStartRound();
				}
			}

			// Glides TopCorner towards PointToMove at 55 units per second. Example: a 16 ms frame
			// moves 55 × 0.016 = 0.88 units.
			if (uiState[game.PlayingPlayer] == UIStates.Building || uiState[game.PlayingPlayer] == UIStates.TowerSelected)
			{
				if ((int)game.map.TopCorner[game.PlayingPlayer].Y != (int)PointToMove[game.PlayingPlayer].Y || (int)game.map.TopCorner[game.PlayingPlayer].X != (int)PointToMove[game.PlayingPlayer].X)
				{
					float angle = (float)Math.Atan2(PointToMove[game.PlayingPlayer].Y - game.map.TopCorner[game.PlayingPlayer].Y, PointToMove[game.PlayingPlayer].X - game.map.TopCorner[game.PlayingPlayer].X);
					float addamountx = (float)Math.Cos(angle) * (55 * (gameTime.ElapsedGameTime.Milliseconds / 1000f));
					float addamounty = (float)Math.Sin(angle) * (55 * (gameTime.ElapsedGameTime.Milliseconds / 1000f));
					game.map.TopCorner[game.PlayingPlayer].X += addamountx;
					game.map.TopCorner[game.PlayingPlayer].Y += addamounty;
					game.map.FixTopCorner();

					// Once both integer axes are within 2 units, it snaps exactly onto the target,
					// so the glide cannot overshoot back and forth.
					if (Math.Abs((int)game.map.TopCorner[game.PlayingPlayer].Y - (int)PointToMove[game.PlayingPlayer].Y) < 2 && Math.Abs((int)game.map.TopCorner[game.PlayingPlayer].X - (int)PointToMove[game.PlayingPlayer].X) < 2)
					{
						game.map.TopCorner[game.PlayingPlayer] = PointToMove[game.PlayingPlayer];
						game.map.FixTopCorner();
					}
				}
			}

			// Every button check here compares last frame's Pressed with this frame's Released, so
			// actions fire on release. Split-screen games read the pad at PlayingPlayer; other
			// games read ControllingPlayer.
			if (Game1.oldGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].Buttons.A == ButtonState.Pressed &&
				Game1.newGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].Buttons.A == ButtonState.Released)
			{
				// The world point under the screen centre (400, 240). Example: TopCorner (−100,
				// −50) gives (500, 290).
				Vector2 TileSelected = new Vector2(400, 240) - game.map.TopCorner[game.PlayingPlayer];
				PointToMove[game.PlayingPlayer] = TileSelected;
				// Snaps to the 75-pixel grid by integer division, adds 34.5 to reach the tile's
				// centre, then turns that back into a TopCorner. Example: (500, 290) → tile (6, 3)
				// → (450, 225) → (484.5, 259.5) → target (−84.5, −19.5).
				PointToMove[game.PlayingPlayer].X = (int)PointToMove[game.PlayingPlayer].X / 75;
				PointToMove[game.PlayingPlayer].Y = (int)PointToMove[game.PlayingPlayer].Y / 75;
				PointToMove[game.PlayingPlayer] *= 75;
				PointToMove[game.PlayingPlayer].X += 34.5f;
				PointToMove[game.PlayingPlayer].Y += 34.5f;
				PointToMove[game.PlayingPlayer] = -PointToMove[game.PlayingPlayer] + new Vector2(400, 240);

				switch (uiState[game.PlayingPlayer])
				{
					case UIStates.Main:
						// An existing tower takes priority over building. Only a tile that
						// IsTowerPlaceable accepts opens the build menu; anything else is ignored.
						if ((selectedTower[game.PlayingPlayer] = game.towerManager.GetTower((int)TileSelected.X, (int)TileSelected.Y)) != null)
						{
							uiState[game.PlayingPlayer] = UIStates.TowerSelected;
							break;
						}
						if (game.towerManager.IsTowerPlaceable((int)TileSelected.X, (int)TileSelected.Y, true))
						{
							game.towerManager.BuildingTower[game.PlayingPlayer] = true;
							uiState[game.PlayingPlayer] = UIStates.Building;
							break;
						}					
						break;

					// A confirms the highlighted choice. Because the choice starts at Cancel,
					// pressing A again without moving the stick just closes the menu.
					case UIStates.Building:
						//Cancel
						if (buildingselected[game.PlayingPlayer] == BuildingWhat.Cancel)
						{
							game.towerManager.BuildingTower[game.PlayingPlayer] = false;
							uiState[game.PlayingPlayer] = UIStates.Main;
							break;
						}

						// For a placeable tile, the build preview is turned off and the state
						// always returns to Main below, even if the player cannot afford the
						// tower, the placement fails or a server answer is still pending.
						if (game.towerManager.IsTowerPlaceable((int)TileSelected.X, (int)TileSelected.Y, true))
						{
							game.towerManager.BuildingTower[game.PlayingPlayer] = false;
							switch (buildingselected[game.PlayingPlayer])
							{
								case BuildingWhat.Electric:
									if (CanBuy(ElectricTowerBase.Price))
									{
										if (game.gameMode != GameMode.Multiplayer)
										{
											// Offline games run the full placement check before
											// placing; a refusal shows the banner instead.
											if (game.towerManager.IsTowerTrulyPlaceable((int)TileSelected.X, (int)TileSelected.Y))
											{
												game.players[game.PlayingPlayer].TowersBuilt += 1;
												game.towerManager.PlaceTower(new ElectricTowerBase(TileSelected, game, game.PlayingPlayer), (int)TileSelected.X, (int)TileSelected.Y, false);
											}
											else
											{
												CantBuildThere(game.PlayingPlayer);
											}
										}
										else //ask server
										{
											// Records the tile, starts the server check and polls
											// once straight away. An immediate refusal ends the
											// wait here. An immediate approval leaves
											// IsWaitingForTM set, so the next Update poll places
											// the tower.
											IsWaitingForTM[game.PlayingPlayer] = true;
											tmSelectedPos[game.PlayingPlayer] = TileSelected;					
											((IMultiplayerMap)game.towerManager).StartTowerTrulyPlaceable(game.PlayingPlayer);
											bool checkPlace;
											if (((IMultiplayerMap)game.towerManager).IsTowerTrulyPlaceableUpdate((int)TileSelected.X, (int)TileSelected.Y, out checkPlace, game.PlayingPlayer))
												if (!checkPlace)
												{
													CantBuildThere(game.PlayingPlayer);
													IsWaitingForTM[game.PlayingPlayer] = false;
												}
										}
									}

									else InsufficientFunds(game.PlayingPlayer);

									break;
								case BuildingWhat.Fire:
									if (CanBuy(FireTowerBase.Price))
									{
										if (game.gameMode != GameMode.Multiplayer)
										{
											if (game.towerManager.IsTowerTrulyPlaceable((int)TileSelected.X, (int)TileSelected.Y))
											{
												game.players[game.PlayingPlayer].TowersBuilt += 1;
												game.towerManager.PlaceTower(new FireTowerBase(TileSelected, game, game.PlayingPlayer), (int)TileSelected.X, (int)TileSelected.Y, false);
											}
											else
											{
												CantBuildThere(game.PlayingPlayer);
											}
										}
										else //ask server
										{
											IsWaitingForTM[game.PlayingPlayer] = true;
											tmSelectedPos[game.PlayingPlayer] = TileSelected;
											((IMultiplayerMap)game.towerManager).StartTowerTrulyPlaceable(game.PlayingPlayer);
											bool checkPlace;
											if (((IMultiplayerMap)game.towerManager).IsTowerTrulyPlaceableUpdate((int)TileSelected.X, (int)TileSelected.Y, out checkPlace, game.PlayingPlayer))
												if (!checkPlace)
												{
													CantBuildThere(game.PlayingPlayer);
													IsWaitingForTM[game.PlayingPlayer] = false;
												}
										}
									}
									else InsufficientFunds(game.PlayingPlayer);

									break;
								case BuildingWhat.Plant:
									if (CanBuy(PlantTowerBase.Price))
									{
										if (game.gameMode != GameMode.Multiplayer)
										{
											if (game.towerManager.IsTowerTrulyPlaceable((int)TileSelected.X, (int)TileSelected.Y))
											{
												game.players[game.PlayingPlayer].TowersBuilt += 1;
												game.towerManager.PlaceTower(new PlantTowerBase(TileSelected, game, game.PlayingPlayer), (int)TileSelected.X, (int)TileSelected.Y, false);
											}
											else
											{
												CantBuildThere(game.PlayingPlayer);
											}
										}
										else //ask server
										{
											IsWaitingForTM[game.PlayingPlayer] = true;
											tmSelectedPos[game.PlayingPlayer] = TileSelected;
											((IMultiplayerMap)game.towerManager).StartTowerTrulyPlaceable(game.PlayingPlayer);
											bool checkPlace;
											if (((IMultiplayerMap)game.towerManager).IsTowerTrulyPlaceableUpdate((int)TileSelected.X, (int)TileSelected.Y, out checkPlace, game.PlayingPlayer))
												if (!checkPlace)
												{
													CantBuildThere(game.PlayingPlayer);
													IsWaitingForTM[game.PlayingPlayer] = false;
												}
										}
									}
									else InsufficientFunds(game.PlayingPlayer);

									break;
								case BuildingWhat.Water:
									if (CanBuy(WaterTowerBase.Price))
									{
										if (game.gameMode != GameMode.Multiplayer)
										{
											if (game.towerManager.IsTowerTrulyPlaceable((int)TileSelected.X, (int)TileSelected.Y))
											{
												game.players[game.PlayingPlayer].TowersBuilt += 1;
												game.towerManager.PlaceTower(new WaterTowerBase(TileSelected, game, game.PlayingPlayer), (int)TileSelected.X, (int)TileSelected.Y, false);
											}
											else
											{
												CantBuildThere(game.PlayingPlayer);
											}
										}
										else //ask server
										{
											IsWaitingForTM[game.PlayingPlayer] = true;
											tmSelectedPos[game.PlayingPlayer] = TileSelected;
											((IMultiplayerMap)game.towerManager).StartTowerTrulyPlaceable(game.PlayingPlayer);
											bool checkPlace;
											if (((IMultiplayerMap)game.towerManager).IsTowerTrulyPlaceableUpdate((int)TileSelected.X, (int)TileSelected.Y, out checkPlace, game.PlayingPlayer))
												if (!checkPlace)
												{
													CantBuildThere(game.PlayingPlayer);
													IsWaitingForTM[game.PlayingPlayer] = false;
												}
										}
									}
									else InsufficientFunds(game.PlayingPlayer);

									break;
							}
							uiState[game.PlayingPlayer] = UIStates.Main;
							break;
						}
						// The tile is not placeable: the banner shows and the menu stays open.
						CantBuildThere(game.PlayingPlayer);
						break;

					// && binds tighter than ||. Offline games need only ssm.CanPlace; multiplayer
					// games also need IsTowerPlaceable with false. The state stays SpecialBuild
					// afterwards, so A can place again.
					case UIStates.SpecialBuild:
						if (game.gameMode != GameMode.Multiplayer && game.ssm.CanPlace(TileSelected) || (game.gameMode == GameMode.Multiplayer && game.ssm.CanPlace(TileSelected) && game.towerManager.IsTowerPlaceable((int)TileSelected.X, (int)TileSelected.Y, false)))
						{
							switch (buildingselected[game.PlayingPlayer])
							{
								case BuildingWhat.Scraps:
									if (game.GetType() != typeof(LiveGame))
									{
										// A false result from Buy is reported as insufficient
										// funds. The structure goes at the screen-centre world
										// point, which is the same value as TileSelected.
										if (!game.ssm.Buy(SpecialStructureManager.SpecialStructType.DealDamage, new Vector2(400, 240) - game.map.TopCorner[game.PlayingPlayer]))
											InsufficientFunds(game.PlayingPlayer);
									}
									else
									{
										// Affordability is checked locally with ssm.CanBuy before
										// the packet is sent.
										if (game.ssm.CanBuy(SpecialStructureManager.SpecialStructType.DealDamage))
										{
											((LiveGame)game).SendPlaceSpecial(SpecialStructureManager.SpecialStructType.DealDamage, new Vector2(400, 240) - game.map.TopCorner[game.PlayingPlayer]);
											// In LiveGame the price is charged locally at send
											// time.
											game.players[game.PlayingPlayer].Cash -= DealDamageStructure.Price;
										}
										else
											InsufficientFunds(game.PlayingPlayer);
									}
									break;
								case BuildingWhat.Tar:
									if (game.GetType() != typeof(LiveGame))
									{
										if (!game.ssm.Buy(SpecialStructureManager.SpecialStructType.SlowDown, new Vector2(400, 240) - game.map.TopCorner[game.PlayingPlayer]))
											InsufficientFunds(game.PlayingPlayer);
									}
									else
									{
										if (game.ssm.CanBuy(SpecialStructureManager.SpecialStructType.SlowDown))
										{
											((LiveGame)game).SendPlaceSpecial(SpecialStructureManager.SpecialStructType.SlowDown, new Vector2(400, 240) - game.map.TopCorner[game.PlayingPlayer]);
											game.players[game.PlayingPlayer].Cash -= SlowDownStructure.Price;
										}
										else
											InsufficientFunds(game.PlayingPlayer);
									}
									break;
							}
						}
						else
							CantBuildThere(game.PlayingPlayer);
						break;

					// Cancel closes the menu. Each other choice buys one level of that element's
					// attack, and offline the menu stays open for more purchases.
					case UIStates.AttackUpgrade:
						if (attackselected[game.PlayingPlayer] == BuildingWhat.Cancel)
						{
							uiState[game.PlayingPlayer] = UIStates.Main;
							break;
						}

						switch (attackselected[game.PlayingPlayer])
						{
							case BuildingWhat.Electric:
								// The price is (owned upgrades + 1) × Game.UpgradeCostMultiplier +
								// 45. With two upgrades owned, it is 3 × UpgradeCostMultiplier +
								// 45. Draw uses the same formula, so the shown price matches the
								// charge.
								if (CanBuy((game.players[game.PlayingPlayer].ElectricUpgrades + 1) * Game.UpgradeCostMultiplier + 45))
								{
									game.game1.soundEffectPlayer.PlaySound("click");
									// The price checked is charged before the count goes up, here
									// off-line or when the packet comes back in LiveGame.
									game.players[game.PlayingPlayer].Cash -= (game.players[game.PlayingPlayer].ElectricUpgrades + 1) * Game.UpgradeCostMultiplier + 45;
									// In LiveGame the upgrade count is not raised here. The UI
									// waits for PacketReceived and then returns to AttackUpgrade.
									if (game.GetType() == typeof(LiveGame))
									{
										((LiveGame)game).SendUpgradeAttack(ElementType.Electric, (byte)game.PlayingPlayer);
										isWaiting = true;
										pastState = UIStates.AttackUpgrade;
									}
									else
									{
										game.players[game.PlayingPlayer].ElectricUpgrades += 1;
									}
									game.players[game.PlayingPlayer].UpgradesPurchased += 1;
								}
								else
									InsufficientFunds(game.PlayingPlayer);
								break;

							case BuildingWhat.Fire:
								if (CanBuy((game.players[game.PlayingPlayer].FireUpgrades + 1) * Game.UpgradeCostMultiplier + 45))
								{
									game.game1.soundEffectPlayer.PlaySound("click");
									game.players[game.PlayingPlayer].Cash -= (game.players[game.PlayingPlayer].FireUpgrades + 1) * Game.UpgradeCostMultiplier + 45;
									if (game.GetType() == typeof(LiveGame))
									{
										((LiveGame)game).SendUpgradeAttack(ElementType.Fire, (byte)game.PlayingPlayer);
										isWaiting = true;
										pastState = UIStates.AttackUpgrade;
									}
									else
									{
										game.players[game.PlayingPlayer].FireUpgrades += 1;
									}
									game.players[game.PlayingPlayer].UpgradesPurchased += 1;
								}
								else
									InsufficientFunds(game.PlayingPlayer);
								break;
							case BuildingWhat.Plant:
								if (CanBuy((game.players[game.PlayingPlayer].PlantUpgrades + 1) * Game.UpgradeCostMultiplier + 45))
								{
									game.game1.soundEffectPlayer.PlaySound("click");
									game.players[game.PlayingPlayer].Cash -= (game.players[game.PlayingPlayer].PlantUpgrades + 1) * Game.UpgradeCostMultiplier + 45;
									if (game.GetType() == typeof(LiveGame))
									{
										((LiveGame)game).SendUpgradeAttack(ElementType.Plant, (byte)game.PlayingPlayer);
										isWaiting = true;
										pastState = UIStates.AttackUpgrade;
									}
									else
									{
										game.players[game.PlayingPlayer].PlantUpgrades += 1;
									}
									game.players[game.PlayingPlayer].UpgradesPurchased += 1;
								}
								else
									InsufficientFunds(game.PlayingPlayer);
								break;
							case BuildingWhat.Water:
								if (CanBuy((game.players[game.PlayingPlayer].WaterUpgrades + 1) * Game.UpgradeCostMultiplier + 45))
								{
									game.game1.soundEffectPlayer.PlaySound("click");
									game.players[game.PlayingPlayer].Cash -= (game.players[game.PlayingPlayer].WaterUpgrades + 1) * Game.UpgradeCostMultiplier + 45;
									if (game.GetType() == typeof(LiveGame))
									{
										((LiveGame)game).SendUpgradeAttack(ElementType.Water, (byte)game.PlayingPlayer);
										isWaiting = true;
										pastState = UIStates.AttackUpgrade;
									}
									else
									{
										game.players[game.PlayingPlayer].WaterUpgrades += 1;
									}
									game.players[game.PlayingPlayer].UpgradesPurchased += 1;
								}
								else
									InsufficientFunds(game.PlayingPlayer);
								break;
						}

						break;

					case UIStates.TowerSelected:
						// Another player's tower can be looked at but not operated.
						if (selectedTower[game.PlayingPlayer].TowerOwner != game.PlayingPlayer)//isn't this player
							break;
						// APress returns the tower menu's choice. Move and Cancel change state;
						// Sell only starts a LiveGame wait here. Any other result leaves the state
						// unchanged.
						switch (selectedTower[game.PlayingPlayer].APress())
						{
							case Tower.Selection.Move:
								uiState[game.PlayingPlayer] = UIStates.TowerMoving;
								break;
							case Tower.Selection.Cancel:
								uiState[game.PlayingPlayer] = UIStates.Main;
								break;
							case Tower.Selection.Sell:
								if (game.GetType() == typeof(LiveGame))
								{
									isWaiting = true;
									pastState = UIStates.TowerSelected;
								}
								break;
						}
						break;

					case UIStates.TowerMoving:
						// An empty placeable tile takes the tower.
						if (game.towerManager.IsTowerPlaceable((int)TileSelected.X, (int)TileSelected.Y, true))
						{
							game.towerManager.MoveTower(selectedTower[game.PlayingPlayer], (int)TileSelected.X, (int)TileSelected.Y);
							uiState[game.PlayingPlayer] = UIStates.Main;
						}
						else
						{
							// Otherwise only a tile holding one of this player's own towers is
							// accepted, and MoveTower is called with it. An empty unplaceable tile
							// or another player's tower keeps the player in TowerMoving.
							Tower tempTower = game.towerManager.GetTower((int)TileSelected.X, (int)TileSelected.Y);
							if (tempTower == null)
								break;
							if (tempTower.TowerOwner != game.PlayingPlayer)
								break;
							game.towerManager.MoveTower(selectedTower[game.PlayingPlayer], (int)TileSelected.X, (int)TileSelected.Y);
							uiState[game.PlayingPlayer] = UIStates.Main;
						}
						break;
				}
			}
			else if (Game1.oldGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].Buttons.B == ButtonState.Pressed &&
				Game1.newGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].Buttons.B == ButtonState.Released)
			{
				// B backs out of any non-Main state, dropping the selection and the build preview.
				switch (uiState[game.PlayingPlayer])
				{
					case UIStates.SpecialBuild:
					case UIStates.AttackUpgrade:
					case UIStates.TowerSelected:
					case UIStates.TowerMoving:
					case UIStates.Building:
						selectedTower[game.PlayingPlayer] = null;
						game.towerManager.BuildingTower[game.PlayingPlayer] = false;
						uiState[game.PlayingPlayer] = UIStates.Main;
						break;
				}
			}

			// The D-pad opens the special-build menu from any state: left selects Scraps and right
			// selects Tar.
			if (Game1.oldGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].DPad.Left == ButtonState.Pressed &&
				Game1.newGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].DPad.Left == ButtonState.Released)
			{
				buildingselected[game.PlayingPlayer] = BuildingWhat.Scraps;
				uiState[game.PlayingPlayer] = UIStates.SpecialBuild;
			}
			else if (Game1.oldGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].DPad.Right == ButtonState.Pressed &&
				Game1.newGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].DPad.Right == ButtonState.Released)
			{
				buildingselected[game.PlayingPlayer] = BuildingWhat.Tar;
				uiState[game.PlayingPlayer] = UIStates.SpecialBuild;
			}

			// Same fade as in UiUpdateRound.
			if (drawInsufficientFunds[game.PlayingPlayer])
			{
				insufficientColor[game.PlayingPlayer].A -= 3;
				insufficientColor[game.PlayingPlayer].R = insufficientColor[game.PlayingPlayer].A;

				if (insufficientColor[game.PlayingPlayer].A <= 0)
				{
					drawInsufficientFunds[game.PlayingPlayer] = false;
				}
			}
			else if (drawCantBuildThere[game.PlayingPlayer])
			{
				cantBuildThereColor[game.PlayingPlayer].A -= 3;
				cantBuildThereColor[game.PlayingPlayer].R = cantBuildThereColor[game.PlayingPlayer].A;

				if (cantBuildThereColor[game.PlayingPlayer].A <= 0)
				{
					drawCantBuildThere[game.PlayingPlayer] = false;
				}
			}
			else if (drawTowerInWay[game.PlayingPlayer])
			{
				TowerInWayColor[game.PlayingPlayer].A -= 3;
				TowerInWayColor[game.PlayingPlayer].R = TowerInWayColor[game.PlayingPlayer].A;

				if (TowerInWayColor[game.PlayingPlayer].A <= 0)
				{
					drawTowerInWay[game.PlayingPlayer] = false;
				}
			}

			//Move Next Round
			if (MoveNextRound)
			{
				switch (game.currentRound.elementType)
				{
					case ElementType.Electric:
						NextRoundTextPos = new Vector2(800 - ((800 - ElectricRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);

						break;
					case ElementType.Fire:
						NextRoundTextPos = new Vector2(800 - ((800 - FireRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);
						break;
					case ElementType.Plant:
						NextRoundTextPos = new Vector2(800 - ((800 - PlantRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);
						break;
					case ElementType.Water:
						NextRoundTextPos = new Vector2(800 - ((800 - WaterRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);
						break;
				}
				MoveNextRound = false;
			}

			if (game.currentRound.Done)
			{
				hasStarted = false;
				game.RoundOver();
				switch (game.currentRound.elementType)
				{
					case ElementType.Electric:
						NextRoundTextPos = new Vector2(800 - ((800 - ElectricRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);

						break;
					case ElementType.Fire:
						NextRoundTextPos = new Vector2(800 - ((800 - FireRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);
						break;
					case ElementType.Plant:
						NextRoundTextPos = new Vector2(800 - ((800 - PlantRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);
						break;
					case ElementType.Water:
						NextRoundTextPos = new Vector2(800 - ((800 - WaterRoundTextPos.X - MainMenu.SmallerFont.MeasureString("Next Round").X) / 2) - MainMenu.SmallerFont.MeasureString("Next Round").X - 5, 0);
						break;
				}
			}

			// The left stick drives the menu for the current state. States without a menu scroll
			// the map.
			switch (uiState[game.PlayingPlayer])
			{
				case UIStates.Building:
					Vector2 buildThumbStick = Game1.newGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].ThumbSticks.Left;
					if (Math.Abs(buildThumbStick.X) > .1f || Math.Abs(buildThumbStick.Y) > .1f)
					{
						// Gives a clockwise angle with stick-up at 0°: up → 0, right → 90, down →
						// 180, left → 270. Atan2 plus 90° lies in (−90, 270], and the correction
						// below brings it into [0, 360).
						float angle = MathHelper.ToDegrees((float)Math.Atan2((-buildThumbStick.Y - 0), (buildThumbStick.X - 0)) + (float)Math.PI / 2);

						if (angle < 0)
							angle += 360;

						// Five 72° sectors that match the icon layout in Draw: Electric (342, 54]
						// at the top, Fire to the right, Plant lower right, Water lower left and
						// Cancel (270, 342] upper left. If both axes stay within 0.1, the last
						// choice is kept.
						if (angle <= (342) && angle > (270))
							buildingselected[game.PlayingPlayer] = BuildingWhat.Cancel;
						else if (angle <= (54) || angle > (342))
							buildingselected[game.PlayingPlayer] = BuildingWhat.Electric;
						else if (angle <= (126) && angle > (54))
							buildingselected[game.PlayingPlayer] = BuildingWhat.Fire;
						else if (angle <= (198) && angle > (126))
							buildingselected[game.PlayingPlayer] = BuildingWhat.Plant;
						else if (angle <= (270) && angle > (198))
							buildingselected[game.PlayingPlayer] = BuildingWhat.Water;
					}
					break;
				case UIStates.AttackUpgrade:
					Vector2 attackThumbStick = Game1.newGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].ThumbSticks.Left;
					if (Math.Abs(attackThumbStick.X) > .1f || Math.Abs(attackThumbStick.Y) > .1f)
					{
						// Same angle mapping as the build menu, applied to the attack-upgrade
						// choice.
						float angle = MathHelper.ToDegrees((float)Math.Atan2((-attackThumbStick.Y - 0), (attackThumbStick.X - 0)) + (float)Math.PI / 2);

						if (angle < 0)
							angle += 360;

						if (angle <= (342) && angle > (270))
							attackselected[game.PlayingPlayer] = BuildingWhat.Cancel;
						else if (angle <= (54) || angle > (342))
							attackselected[game.PlayingPlayer] = BuildingWhat.Electric;
						else if (angle <= (126) && angle > (54))
							attackselected[game.PlayingPlayer] = BuildingWhat.Fire;
						else if (angle <= (198) && angle > (126))
							attackselected[game.PlayingPlayer] = BuildingWhat.Plant;
						else if (angle <= (270) && angle > (198))
							attackselected[game.PlayingPlayer] = BuildingWhat.Water;
					}
					break;
				case UIStates.TowerSelected:
					// Only the owner's tower receives menu input each frame.
					if (selectedTower[game.PlayingPlayer].TowerOwner == game.PlayingPlayer)
						selectedTower[game.PlayingPlayer].SelectUpdate();
					break;
				
				default:
					//Side Scroll
					{
						// Past a stick length of 0.2, TopCorner moves 5 units per frame against
						// the stick's x and with its y. Example: the stick fully right lowers
						// TopCorner.X by 5, so the view pans right.
						if (Game1.newGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].ThumbSticks.Left.Length() > 0.2f)
						{
							game.map.TopCorner[game.PlayingPlayer] += 5 * new Vector2(-Game1.newGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].ThumbSticks.Left.X, Game1.newGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].ThumbSticks.Left.Y);
							game.map.FixTopCorner();
						}
					}
					break;

			}

			// LB toggles only between Main and AttackUpgrade; other states ignore it.
			if (Game1.oldGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].Buttons.LeftShoulder == ButtonState.Pressed &&
				Game1.newGamePadState[game.GetType() != typeof(SplitScreenGame) ? game.game1.ControllingPlayer : game.PlayingPlayer].Buttons.LeftShoulder == ButtonState.Released)
			{
				if (uiState[game.PlayingPlayer] == UIStates.Main)
					uiState[game.PlayingPlayer] = UIStates.AttackUpgrade;
				else if (uiState[game.PlayingPlayer] == UIStates.AttackUpgrade)
					uiState[game.PlayingPlayer] = UIStates.Main;
			}

			// Repeated at the end so that a state set by A this frame, such as a LiveGame attack
			// purchase, is already Main when Draw runs.
			if (isWaiting)
			{
				uiState[game.PlayingPlayer] = UIStates.Main;
				game.towerManager.BuildingTower[game.PlayingPlayer] = false;
			}
		}

		/// <summary>
		/// Draws the current player's menu for their state, then the fixed HUD. Draw reads only
		/// state that Update has prepared and changes none of it.
		/// </summary>
		public void Draw(SpriteBatch sb)
		{
			switch (uiState[game.PlayingPlayer])
			{
				case UIStates.Building:

					// The centred label at y 400 names the highlighted choice and its price in
					// that element's colour.
					switch (buildingselected[game.PlayingPlayer])
					{
						case BuildingWhat.Cancel:
							sb.DrawString(MainMenu.GameModeFont, "Cancel", new Vector2((800 - MainMenu.GameModeFont.MeasureString("Cancel").X) / 2, 400), Color.White);
							break;
						case BuildingWhat.Electric:
							sb.DrawString(MainMenu.GameModeFont, "Electric Tower - $" + ElectricTowerBase.Price, new Vector2((800 - MainMenu.GameModeFont.MeasureString("Electric Tower - $" + ElectricTowerBase.Price).X) / 2, 400), Color.Yellow);
							break;
						case BuildingWhat.Fire:
							sb.DrawString(MainMenu.GameModeFont, "Fire Tower - $" + FireTowerBase.Price, new Vector2((800 - MainMenu.GameModeFont.MeasureString("Fire Tower - $" + FireTowerBase.Price).X) / 2, 400), new Color(255, 0, 56));
							break;
						case BuildingWhat.Plant:
							sb.DrawString(MainMenu.GameModeFont, "Plant Tower - $" + PlantTowerBase.Price, new Vector2((800 - MainMenu.GameModeFont.MeasureString("Plant Tower - $" + PlantTowerBase.Price).X) / 2, 400), Color.LimeGreen);
							break;
						case BuildingWhat.Water:
							sb.DrawString(MainMenu.GameModeFont, "Water Tower - $" + WaterTowerBase.Price, new Vector2((800 - MainMenu.GameModeFont.MeasureString("Water Tower - $" + WaterTowerBase.Price).X) / 2, 400), new Color(0, 127, 255));
							break;
					}
					// The highlighted icon is drawn white at 1.25 times size and the rest light
					// grey at 1. Every icon rotates and scales about an origin of (34.5, 34.5).
					if (buildingselected[game.PlayingPlayer] == BuildingWhat.Cancel)
						sb.Draw(CancelSelect, new Vector2(300, 221), null, Color.White, 0, new Vector2(34.5f), 1.25f, SpriteEffects.None, 0);
					else
						sb.Draw(CancelSelect, new Vector2(300, 221), null, Color.LightGray, 0, new Vector2(34.5f), 1, SpriteEffects.None, 0);
					if (buildingselected[game.PlayingPlayer] == BuildingWhat.Electric)
						sb.Draw(ElectricSelect, new Vector2(398, 140), null, Color.White, 0, new Vector2(34.5f), 1.25f, SpriteEffects.None, 0);
					else
						sb.Draw(ElectricSelect, new Vector2(398, 140), null, Color.LightGray, 0, new Vector2(34.5f), 1, SpriteEffects.None, 0);
					if (buildingselected[game.PlayingPlayer] == BuildingWhat.Fire)
						sb.Draw(FireSelect, new Vector2(500, 221), null, Color.White, 0, new Vector2(34.5f), 1.25f, SpriteEffects.None, 0);
					else
						sb.Draw(FireSelect, new Vector2(500, 221), null, Color.LightGray, 0, new Vector2(34.5f), 1, SpriteEffects.None, 0);
					if (buildingselected[game.PlayingPlayer] == BuildingWhat.Plant)
						sb.Draw(PlantSelect, new Vector2(460, 320), null, Color.White, 0, new Vector2(34.5f), 1.25f, SpriteEffects.None, 0);
					else
						sb.Draw(PlantSelect, new Vector2(460, 320), null, Color.LightGray, 0, new Vector2(34.5f), 1, SpriteEffects.None, 0);
					if (buildingselected[game.PlayingPlayer] == BuildingWhat.Water)
						sb.Draw(WaterSelect, new Vector2(340, 320), null, Color.White, 0, new Vector2(34.5f), 1.25f, SpriteEffects.None, 0);
					else
						sb.Draw(WaterSelect, new Vector2(340, 320), null, Color.LightGray, 0, new Vector2(34.5f), 1, SpriteEffects.None, 0);
					break;

				// Only a label is shown. Scraps is labelled "Spikes" and priced from
				// DealDamageStructure.
				case UIStates.SpecialBuild:
					switch (buildingselected[game.PlayingPlayer])
					{
						case BuildingWhat.Cancel:
							sb.DrawString(MainMenu.GameModeFont, "Cancel", new Vector2((800 - MainMenu.GameModeFont.MeasureString("Cancel").X) / 2, 400), Color.White);
							break;
						case BuildingWhat.Tar:
							sb.DrawString(MainMenu.GameModeFont, "Tar - $" + SlowDownStructure.Price, new Vector2((800 - MainMenu.GameModeFont.MeasureString("Tar - $" + SlowDownStructure.Price).X) / 2, 400), Color.Yellow);
							break;
						case BuildingWhat.Scraps:
							sb.DrawString(MainMenu.GameModeFont, "Spikes - $" + DealDamageStructure.Price, new Vector2((800 - MainMenu.GameModeFont.MeasureString("Spikes - $" + DealDamageStructure.Price).X) / 2, 400), Color.Yellow);
							break;
					}
					break;
				case UIStates.TowerMoving:
					if (selectedTower[game.PlayingPlayer] != null)
						selectedTower[game.PlayingPlayer].DrawRange(sb);
					break;
				case UIStates.TowerSelected:
					// Expects a selected tower. The owner gets the tower's full menu; others see
					// only its range.
					if (selectedTower[game.PlayingPlayer].TowerOwner == game.PlayingPlayer)
						selectedTower[game.PlayingPlayer].DrawUI(sb);
					else
						selectedTower[game.PlayingPlayer].DrawRange(sb);
					break;
				case UIStates.AttackUpgrade:
					switch (attackselected[game.PlayingPlayer])
					{
						case BuildingWhat.Cancel:
							sb.DrawString(MainMenu.GameModeFont, "Cancel", new Vector2((800 - MainMenu.GameModeFont.MeasureString("Cancel").X) / 2, 400), Color.White);
							break;
						case BuildingWhat.Electric:
							// The price is recomputed with the same formula Update charges.
							sb.DrawString(MainMenu.GameModeFont, "Electric Attack - $" + ((game.players[game.PlayingPlayer].ElectricUpgrades + 1) * Game.UpgradeCostMultiplier + 45), new Vector2((800 - MainMenu.GameModeFont.MeasureString("Electric Attack - $" + ((game.players[game.PlayingPlayer].ElectricUpgrades + 1) * Game.UpgradeCostMultiplier + 45)).X) / 2, 400), Color.Yellow);
							break;
						case BuildingWhat.Fire:
							sb.DrawString(MainMenu.GameModeFont, "Fire Attack - $" + ((game.players[game.PlayingPlayer].FireUpgrades + 1) * Game.UpgradeCostMultiplier + 45), new Vector2((800 - MainMenu.GameModeFont.MeasureString("Fire Attack - $" + ((game.players[game.PlayingPlayer].FireUpgrades + 1) * Game.UpgradeCostMultiplier + 45)).X) / 2, 400), new Color(255, 0, 56));
							break;
						case BuildingWhat.Plant:
							sb.DrawString(MainMenu.GameModeFont, "Plant Attack - $" + ((game.players[game.PlayingPlayer].PlantUpgrades + 1) * Game.UpgradeCostMultiplier + 45), new Vector2((800 - MainMenu.GameModeFont.MeasureString("Plant Attack - $" + ((game.players[game.PlayingPlayer].PlantUpgrades + 1) * Game.UpgradeCostMultiplier + 45)).X) / 2, 400), Color.LimeGreen);
							break;
						case BuildingWhat.Water:
							sb.DrawString(MainMenu.GameModeFont, "Water Attack - $" + ((game.players[game.PlayingPlayer].WaterUpgrades + 1) * Game.UpgradeCostMultiplier + 45), new Vector2((800 - MainMenu.GameModeFont.MeasureString("Water Attack - $" + ((game.players[game.PlayingPlayer].WaterUpgrades + 1) * Game.UpgradeCostMultiplier + 45)).X) / 2, 400), new Color(0, 127, 255));
							break;
					}
					if (attackselected[game.PlayingPlayer] == BuildingWhat.Cancel)
						sb.Draw(CancelSelect, new Vector2(300, 221), null, Color.White, 0, new Vector2(34.5f), 1.25f, SpriteEffects.None, 0);
					else
						sb.Draw(CancelSelect, new Vector2(300, 221), null, Color.LightGray, 0, new Vector2(34.5f), 1, SpriteEffects.None, 0);
					if (attackselected[game.PlayingPlayer] == BuildingWhat.Electric)
						sb.Draw(UpgradeArrow, new Vector2(398, 140), null, Color.Yellow, 0, new Vector2(34.5f), 1.25f, SpriteEffects.None, 0);
					else
						sb.Draw(UpgradeArrow, new Vector2(398, 140), null, new Color(Color.LightGray.ToVector4() * Color.Yellow.ToVector4()), 0, new Vector2(34.5f), 1, SpriteEffects.None, 0);
					if (attackselected[game.PlayingPlayer] == BuildingWhat.Fire)
						sb.Draw(UpgradeArrow, new Vector2(500, 221), null, new Color(255, 0, 56), 0, new Vector2(34.5f), 1.25f, SpriteEffects.None, 0);
					else
						sb.Draw(UpgradeArrow, new Vector2(500, 221), null, new Color(Color.LightGray.ToVector4() * new Color(255, 0, 56).ToVector4()), 0, new Vector2(34.5f), 1, SpriteEffects.None, 0);
					if (attackselected[game.PlayingPlayer] == BuildingWhat.Plant)
						sb.Draw(UpgradeArrow, new Vector2(460, 320), null, Color.LimeGreen, 0, new Vector2(34.5f), 1.25f, SpriteEffects.None, 0);
					else
						sb.Draw(UpgradeArrow, new Vector2(460, 320), null, new Color(Color.LightGray.ToVector4() * Color.LimeGreen.ToVector4()), 0, new Vector2(34.5f), 1, SpriteEffects.None, 0);
					if (attackselected[game.PlayingPlayer] == BuildingWhat.Water)
						sb.Draw(UpgradeArrow, new Vector2(340, 320), null, new Color(0, 127, 255), 0, new Vector2(34.5f), 1.25f, SpriteEffects.None, 0);
					else
						sb.Draw(UpgradeArrow, new Vector2(340, 320), null, new Color(Color.LightGray.ToVector4() * new Color(0, 127, 255).ToVector4()), 0, new Vector2(34.5f), 1, SpriteEffects.None, 0);
					break;
			}

			sb.Draw(MoneyTexture, moneyTexturePos, Color.White);
			sb.Draw(HeartTexture, heartTexturePos, Color.White);

			// Sandbox mode shows "~" in place of both the cash and health numbers.
			if (game is SinglePlayerGame && ((SinglePlayerGame)game).SandBoxMode)
			{
				sb.DrawString(MoneyHeartFont, "~", moneyTextPos, yellow);
				sb.DrawString(MoneyHeartFont, "~", heartTextPos, Color.White);
			}
			else
			{
				sb.DrawString(MoneyHeartFont, game.players[game.PlayingPlayer].Cash + "", moneyTextPos, yellow);
				sb.DrawString(MoneyHeartFont, game.players[game.PlayingPlayer].Health + "", heartTextPos, Color.White);
			}

			// "of N" appears only when there are 30 rounds or fewer, and "Boss Round" on every
			// round divisible by 10. Example: round 20 of 30 reads "Round: 20 of 30 - Boss Round";
			// round 7 of 50 reads "Round: 7".
			sb.DrawString(MainMenu.SmallerFont, "Round: " + game.currentRoundNumber + (game.numberOfRounds <= 30 ? " of " + game.numberOfRounds : "") + (game.currentRoundNumber % 10 == 0 ? " - Boss Round" : ""), new Vector2((800 - MainMenu.SmallerFont.MeasureString("Round: " + game.currentRoundNumber + (game.numberOfRounds <= 30 ? " of " + game.numberOfRounds : "") + (game.currentRoundNumber % 10 == 0 ? " - Boss Round" : "")).X) / 2, 10), Color.White);
			if (!hasStarted && game.gameMode == GameMode.Multiplayer)
			{
				// The multiplayer pre-round countdown is shown as minutes and two-digit seconds,
				// centred at y 50.
				sb.DrawString(MainMenu.SmallerFont, String.Format("{0}:{1:00}", ((IMultiplayerGame)game).SecondsTillGameStarts / 60, ((IMultiplayerGame)game).SecondsTillGameStarts % 60), new Vector2((800 - MainMenu.SmallerFont.MeasureString(String.Format("{0}:{1:00}", ((IMultiplayerGame)game).SecondsTillGameStarts / 60, ((IMultiplayerGame)game).SecondsTillGameStarts % 60)).X) / 2, 50), Color.White);
				// The vote tally appears only after at least one vote.
				if(((IMultiplayerGame)game).VotesToStart > 0)
					sb.DrawString(MainMenu.SmallerFont, "Votes: " + ((IMultiplayerGame)game).VotesToStart + "/" + ((IMultiplayerGame)game).MaxVotes, new Vector2((800 - MainMenu.SmallerFont.MeasureString("Votes: " + ((IMultiplayerGame)game).VotesToStart + "/" + ((IMultiplayerGame)game).MaxVotes).X) / 2, 90), Color.White); 
			}
			// Before a round starts, the upcoming round's element and the Next Round label are
			// drawn in that element's colour.
			if (!hasStarted)
			{
				switch (game.currentRound.elementType)
				{
					case ElementType.Fire:
						sb.DrawString(MainMenu.SmallerFont, "Fire Round", FireRoundTextPos, new Color(255, 0, 56));
						sb.DrawString(MainMenu.SmallerFont, "Next Round", NextRoundTextPos, new Color(255, 0, 56));
						break;
					case ElementType.Electric:
						sb.DrawString(MainMenu.SmallerFont, "Electric Round", ElectricRoundTextPos, Color.Yellow);
						sb.DrawString(MainMenu.SmallerFont, "Next Round", NextRoundTextPos, Color.Yellow);
						break;
					case ElementType.Plant:
						sb.DrawString(MainMenu.SmallerFont, "Plant Round", PlantRoundTextPos, Color.LimeGreen);
						sb.DrawString(MainMenu.SmallerFont, "Next Round", NextRoundTextPos, Color.LimeGreen);
						break;
					case ElementType.Water:
						sb.DrawString(MainMenu.SmallerFont, "Water Round", WaterRoundTextPos, new Color(0, 127, 255));
						sb.DrawString(MainMenu.SmallerFont, "Next Round", NextRoundTextPos, new Color(0, 127, 255));
						break;
				}
			}

			// The cursor is fixed on screen while the map scrolls under it through TopCorner.
			sb.Draw(Cursor, new Vector2(350, 190), Color.White);
			// At most one banner is drawn, in the same priority order used by the fade.
			if (drawInsufficientFunds[game.PlayingPlayer])
				sb.DrawString(MainMenu.Font, "Insufficent Funds", IFTextPos, insufficientColor[game.PlayingPlayer]);
			else if (drawCantBuildThere[game.PlayingPlayer])
				sb.DrawString(MainMenu.Font, "Can't Place There", CPTTextPos, cantBuildThereColor[game.PlayingPlayer]);
			else if (drawTowerInWay[game.PlayingPlayer])
				sb.DrawString(MainMenu.Font, "Tower in Way of Path", TWPTextPos, TowerInWayColor[game.PlayingPlayer]);

			// The pulsing prompt disappears once this player is marked ready. Multiplayer wording
			// asks for a vote instead of a start.
			if (!HasStarted && !game.players[game.PlayingPlayer].IsReadyToStartRound)
			{
				if (game.gameMode == GameMode.Multiplayer)
					sb.DrawString(MainMenu.Font, "Press (RB) to Vote to Start", new Vector2(160, 430), startRoundColor);
				else
					sb.DrawString(MainMenu.Font, "Press (RB) to Start Round", new Vector2(200, 430), startRoundColor);
			}
			
		}
	}
}
