/*
 * Defines the shared base for every placed tower: its attack timer, range geometry, reusable
 * effect slots and the radial upgrade/sell/move menu. Each frame Update adds elapsed seconds to
 * attackTime and, once it reaches attackSpeed while the round is running, asks the subclass's
 * Attack; a true result restarts the timer and pulses the TowerActor. While the tower is selected,
 * SelectUpdate turns the left stick angle into a Selection, DrawUI draws the buttons and a label
 * for it, and APress carries it out or hands it back to the caller. Geometry derived from position
 * is kept in step only through the Position setter and CalculatePositions.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
namespace Orb_Tower_Defense
{
    /// <summary>
    /// Subclasses must supply Attack; the three Upgrade methods return null here, so a subclass
    /// overrides only the ones that lead to a further tier.
    /// </summary>
    public abstract class Tower
    {
        public bool HasBurn { get; set; }
        static readonly Color yellow = new Color(250, 228, 0);
        static readonly BoundingRectangle menuRect = new BoundingRectangle(0, 375, 800, 105);

        public static SpriteFont CostFont;

        /// <summary>
        /// These statics are read when a tower is constructed (the tier badge reference is copied
        /// into tierTexture then), so they must be loaded before the first tower is built.
        /// Reassigning them later does not change the badge of towers that already exist.
        /// </summary>
        public static Texture2D RangeUpgradeTexture;
        public static Texture2D DisabledRangeUpgradeTexture;
        public static Texture2D MeleeUpgradeTexture;
        public static Texture2D DisabledMeleeUpgradeTexture;
        public static Texture2D Upgrade1Texture;
        public static Texture2D DisabledUpgrade1Texture;
        public static Texture2D Upgrade2Texture;
        public static Texture2D DisabledUpgrade2Texture;
        public static Texture2D MoveButtonTexture;
        public static Texture2D MoveMenuButtonTexture;
        public static Texture2D SellButtonTexture;
        public static Texture2D SellMenuButtonTexture;
        public static Texture2D RangeTexture;
        public static Texture2D RTexture;
        public static Texture2D MTexture;
        public static Texture2D R1Texture;
        public static Texture2D R2Texture;
        public static Texture2D M1Texture;
        public static Texture2D M2Texture;
        /// <summary>
        /// Setting Position recomputes rangePosition, the attack circle's center and
        /// boundingCircle, moves the actor and drops all running effects. Writing the public
        /// position field directly skips all of that and leaves the derived geometry at the old
        /// spot.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set
            {
                position = value;
                CalculatePositions();
                towerActor.Position = value;
                effects.Clear();
            }
        }
        public int Cost { get { return cost; } }
        public int SellPrice { get { return sellPrice; } }
        public int TowerOwner { get; protected set; }
        Vector2 rangePosition;

        /// <summary>
        /// These flags pick the menu layout in DrawUI: rangeUpgrade shows separate range and melee
        /// buttons, upUpgrade shows one upgrade button, and neither shows only cancel, sell and
        /// move. The constructor clears all three, so they are turned on outside this class.
        /// </summary>
        public bool rangeUpgrade;
        public bool meleeUpgrade;
        public bool upUpgrade;

        /// <summary>
        /// Each cost is compared with the cash of game.PlayingPlayer (not TowerOwner) by
        /// EnoughMoney1, EnoughMoney2 and EnoughMoney, and is also printed in the menu label.
        /// </summary>
        public int upgrade1Cost;
        public int upgrade2Cost;
        public int upgradeCost;

        public Vector2 position;
        public int cost;
        public int sellPrice;
        /// <summary>
        /// attackSpeed is the pause between attacks in seconds, because Update adds seconds to
        /// attackTime. attackTime starts equal to attackSpeed, so a new tower may attack on its
        /// first Update.
        /// </summary>
        public float attackSpeed;
        public float attackTime;
        /// <summary>
        /// range is in units of 75 pixels: the attack circle's radius is range * 75, and the range
        /// texture is drawn at scale range.
        /// </summary>
        public float range;

        /// <summary>
        /// boundingCircle is the tower's own 34-pixel footprint, centered 34 pixels right of and
        /// below position. circle is the attack area with radius range * 75.
        /// </summary>
        public BoundingCircle boundingCircle;
        protected BoundingCircle circle;

        public ElementType element;

        protected Game game;

        /// <summary>
        /// Slots whose effect is null or Done are reused by AddEffect, so the list only grows to
        /// the largest number of effects alive at once.
        /// </summary>
        public List<Effect> effects;

        TowerActor towerActor;
        public TowerTier tier;
        Texture2D tierTexture;

        /// <summary>
        /// Starts as Cancel, the enum's zero value, until SelectUpdate sees the stick leave the
        /// dead zone.
        /// </summary>
        Selection selected;

        public Tower(Game game, Vector2 position, ElementType element, float attackSpeed, float range, int cost, int totalCost, TowerTier tier, int TowerOwner)
        {
            scale = 1f;
            this.TowerOwner = TowerOwner;
            HasBurn = false;
            this.element = element;
            rangeUpgrade = false;
            meleeUpgrade = false;
            upUpgrade = false;
            // Every tower gets a quarter unit more than it was given; for example 2 becomes 2.25,
            // an attack radius of 168.75 pixels.
            this.range = range + 0.25f;
            this.cost = cost;
            // The refund is 65% of what was spent in total, truncated; for example a totalCost of
            // 150 gives 97.5, which becomes 97.
            this.sellPrice = (int)(totalCost * 0.65f);
            this.game = game;
            this.position = position;
            this.attackSpeed = attackSpeed;
            this.attackTime = attackSpeed;
            effects = new List<Effect>(1);

            boundingCircle = new BoundingCircle(position + new Vector2(34, 34), 34);
            // The circle is first centered on position; CalculatePositions then moves its center
            // to position + 34.5, so that call must come after this assignment.
            circle = new BoundingCircle(position, this.range * 75);

            CalculatePositions();

            // The actor takes the same top-left position as the tower; the Position setter keeps
            // the two in step afterwards.
            towerActor = new TowerActor(element, position);
            this.tier = tier;
            // Tiers One to Three shrink both this tower's scale and the actor's. Tier Four falls
            // to default, which leaves scale at 1 and the actor's scale unchanged.
            switch (tier)
            {
                case TowerTier.One:
                    scale = towerActor.scale.X = towerActor.scale.Y = .8f;
                    break;
                case TowerTier.TwoR:
                case TowerTier.TwoM:
                    scale = towerActor.scale.X = towerActor.scale.Y = .87f;
                    break;
                case TowerTier.ThreeR:
                case TowerTier.ThreeM:
                    scale = towerActor.scale.X = towerActor.scale.Y = .93f;
                    break;
                default:
                    break;
            }
            // Tier One matches none of these tests, so tierTexture stays null and Draw draws no
            // badge for it.
            if (tier == TowerTier.TwoR)
            {
                tierTexture = RTexture;
            }
            else if (tier == TowerTier.TwoM)
            {
                tierTexture = MTexture;
            }
            else if (tier == TowerTier.ThreeR)
            {
                tierTexture = R1Texture;
            }
            else if (tier == TowerTier.ThreeM)
            {
                tierTexture = M1Texture;
            }
            else if (tier == TowerTier.FourR)
            {
                tierTexture = R2Texture;
            }
            else if (tier == TowerTier.FourM)
            {
                tierTexture = M2Texture;
            }
            // tierColor tints the tier badge in Draw; any element other than Water, Fire or
            // Electric gets the green tint.
            switch (element)
            {
                case ElementType.Water:
                    tierColor = new Color(0, 130, 255);
                    break;
                case ElementType.Fire:
                    tierColor = Color.OrangeRed;
                    break;
                case ElementType.Electric:
                    tierColor = Color.Yellow;
                    break;
                default:
                    tierColor = new Color(0, 200, 0);
                    break;
            }
        }
        float scale = 1f;
        /// <summary>
        /// Draw subtracts these offsets from position, so range-path badges sit 5 pixels left of
        /// and above the tower and melee-path badges 5 pixels right of and above it.
        /// </summary>
        static Vector2 rangeBadgeOffset = new Vector2(5, 5);
        static Vector2 meleeBadgeOffset = new Vector2(-5, 5);
        Color tierColor;
        /// <summary>
        /// Return true only when an attack actually happened. A false result leaves attackTime
        /// growing, so the tower strikes on the first frame a valid target appears.
        /// </summary>
        protected abstract bool Attack();
        /// <summary>
        /// Puts the effect into the first empty or finished slot, else appends it; with slots
        /// [done, live] a new effect replaces index 0 and the list stays at two entries.
        /// </summary>
        protected void AddEffect(Effect effect)
        {
            for (int x = 0; x < effects.Count; x++)
            {
                if(effects[x] == null || effects[x].Done)
                {
                    effects[x] = effect;
                    return;
                }
                else
                {
                    continue;
                }
            }
            effects.Add(effect);
        }

        /// <summary>
        /// Only live effects are drawn; finished ones stay in their slot until AddEffect overwrites
        /// them.
        /// </summary>
        public void DrawEffects(SpriteBatch sb)
        {
            for(int x = 0; x < effects.Count; x++)
            {
                if(effects[x] != null && !effects[x].Done)
                {
                    effects[x].Draw(sb);
                }
            }
        }

        /// <summary>
        /// Rebuilds everything derived from position and range, and must be called again after
        /// either changes. rangePosition is the top-left of a square of side range * 150 centered
        /// on position + 34.5; for position (100, 200) and range 2.25 it is (100 - 168.75 + 34.5,
        /// 200 - 168.75 + 34.5) = (-34.25, 65.75).
        /// </summary>
        void CalculatePositions()
        {
            rangePosition = new Vector2(position.X - range * 75 + 34.5f, position.Y - range * 75 + 34.5f);
            circle.position = new Vector2(position.X + 34.5f, position.Y + 34.5f);
            boundingCircle = new BoundingCircle(position + new Vector2(34, 34), 34);
        }

        /// <summary>
        /// A null result means this tower has no such upgrade, so callers must check for it before
        /// replacing the tower.
        /// </summary>
        public virtual Tower UpgradeRange()
        {
            return null;
        }

        public virtual Tower UpgradeMelee()
        {
            return null;
        }

        public virtual Tower Upgrade()
        {
            return null;
        }
        /// <summary>
        /// Subclasses that override this must call it to keep the attack timer, effects and actor
        /// animation running.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            // With attackSpeed 0.5 and 16 ms frames, each frame adds 0.016, so the timer reaches
            // 0.512 after 32 frames.
            attackTime += gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            // Because of short-circuiting, Attack is not called at all while the timer is short or
            // the current round is Done. The timer keeps running between rounds, so the first
            // attack of the next round can come at once.
            if (attackTime >= attackSpeed && !game.currentRound.Done && Attack())
            {
                
                // The timer restarts at 0 rather than subtracting attackSpeed, so the time left
                // over in the firing frame is discarded.
                attackTime = 0;
                towerActor.Pulse = true;
            }
            // Effects keep running even when no attack happens, including after the round is Done.
            for (int i = 0; i < effects.Count; i++)
            {
                if (effects[i] != null && !effects[i].Done)
                {
                    effects[i].Update(gameTime);
                }
            }
            towerActor.Update(gameTime);
        }

        #region UpgradePressed
        /// <summary>
        /// Having exactly enough counts: cash 100 and cost 100 give 0, which passes.
        /// </summary>
        bool EnoughMoney1()
        {
            if ((game.players[game.PlayingPlayer].Cash - upgrade1Cost) >= 0)
            {
                return true;
            }
            return false;
        }

        bool EnoughMoney2()
        {
            if ((game.players[game.PlayingPlayer].Cash - upgrade2Cost) >= 0)
            {
                return true;
            }
            return false;
        }

        bool EnoughMoney()
        {
            if ((game.players[game.PlayingPlayer].Cash - upgradeCost) >= 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Draws the same range image that DrawUI draws, offset by the playing player's map corner
        /// so that it lines up with that player's board.
        /// </summary>
        public void DrawRange(SpriteBatch sb)
        {
            sb.Draw(RangeTexture, rangePosition + game.map.TopCorner[game.PlayingPlayer], null, Color.White, 0, Vector2.Zero, range, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws the range image and then exactly one of six button layouts, chosen by the upgrade
        /// flags and by whether the match has started or is multiplayer. Only the pre-start,
        /// non-multiplayer layouts include Move. The selected button is drawn white at scale 1.25
        /// and the rest light gray at 1.0, and the label for the current selection is drawn last.
        /// </summary>
        public void DrawUI(SpriteBatch sb)
        {
            sb.Draw(RangeTexture, rangePosition + game.map.TopCorner[game.PlayingPlayer], null, Color.White, 0, Vector2.Zero, range, SpriteEffects.None, 0);
            // Before the start and outside multiplayer, the full five-button menu is shown:
            // cancel, range, melee, sell and move.
            if (rangeUpgrade && !game.ui.HasStarted && game.gameMode != GameMode.Multiplayer)
            {
                if (selected == Selection.Cancel)
                {
                    // The cancel image uses a 34.5-pixel origin and the other buttons (27.5, 30),
                    // so each is centered on its Positions.p5 point.
                    sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.White, 0, new Vector2(34.5f, 34.5f), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.LightGray, 0, new Vector2(34.5f, 34.5f), 1.0f, SpriteEffects.None, 0);
                }
                if (selected == Selection.Upgrade1)
                {
                    // EnoughMoney1 is checked every frame, so the button switches to its disabled
                    // image as soon as the player's cash drops below upgrade1Cost.
                    sb.Draw(EnoughMoney1() ? RangeUpgradeTexture : DisabledRangeUpgradeTexture, Positions.p5[1], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(EnoughMoney1() ? RangeUpgradeTexture : DisabledRangeUpgradeTexture, Positions.p5[1], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.00f, SpriteEffects.None, 0);
                }
                if (selected == Selection.Upgrade2)
                {
                    sb.Draw(EnoughMoney2() ? MeleeUpgradeTexture : DisabledMeleeUpgradeTexture, Positions.p5[2], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(EnoughMoney2() ? MeleeUpgradeTexture : DisabledMeleeUpgradeTexture, Positions.p5[2], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.00f, SpriteEffects.None, 0);
                }
                if (selected == Selection.Sell)
                {
                    sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.0f, SpriteEffects.None, 0);
                }
                if (selected == Selection.Move)
                {
                    sb.Draw(MoveButtonTexture, Positions.p5[4], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(MoveButtonTexture, Positions.p5[4], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.0f, SpriteEffects.None, 0);
                }
            }
            else if (rangeUpgrade)
            {
                // This reduces to "started or multiplayer", which is the only case left once the
                // branch above has failed. This layout has no Move button.
                if ((game.ui.HasStarted && game.gameMode != GameMode.Multiplayer) || (game.gameMode == GameMode.Multiplayer))
                {
                    if (selected == Selection.Cancel)
                    {
                        sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.White, 0, new Vector2(34.5f, 34.5f), 1.25f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.LightGray, 0, new Vector2(34.5f, 34.5f), 1.0f, SpriteEffects.None, 0);
                    }
                    if (selected == Selection.Upgrade1)
                    {
                        sb.Draw(EnoughMoney1() ? RangeUpgradeTexture : DisabledRangeUpgradeTexture, Positions.p5[1], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        sb.Draw(EnoughMoney1() ? RangeUpgradeTexture : DisabledRangeUpgradeTexture, Positions.p5[1], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.00f, SpriteEffects.None, 0);
                    }
                    if (selected == Selection.Upgrade2)
                    {
                        sb.Draw(EnoughMoney2() ? MeleeUpgradeTexture : DisabledMeleeUpgradeTexture, Positions.p5[2], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        sb.Draw(EnoughMoney2() ? MeleeUpgradeTexture : DisabledMeleeUpgradeTexture, Positions.p5[2], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.00f, SpriteEffects.None, 0);
                    }
                    if (selected == Selection.Sell)
                    {
                        sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.0f, SpriteEffects.None, 0);
                    }
                }
            }
            else if (upUpgrade && !game.ui.HasStarted && game.gameMode != GameMode.Multiplayer)
            {
                if (selected == Selection.Cancel)
                {
                    sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.White, 0, new Vector2(34.5f, 34.5f), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.LightGray, 0, new Vector2(34.5f, 34.5f), 1.0f, SpriteEffects.None, 0);
                }
                // The single upgrade button uses slot 2, the right-hand position that melee uses
                // in the range layout.
                if (selected == Selection.Upgrade)
                {
                    // Tier Two shows the first-upgrade images and any other tier the second. In
                    // this layout the button is drawn white whether it is selected or not; only
                    // its scale changes.
                    if (EnoughMoney())
                        sb.Draw(tier == TowerTier.TwoR || tier == TowerTier.TwoM ? Upgrade1Texture : Upgrade2Texture, Positions.p5[2], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                    else
                        sb.Draw(tier == TowerTier.TwoR || tier == TowerTier.TwoM ? DisabledUpgrade1Texture : DisabledUpgrade2Texture, Positions.p5[2], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    if (EnoughMoney())
                        sb.Draw(tier == TowerTier.TwoR || tier == TowerTier.TwoM ? Upgrade1Texture : Upgrade2Texture, Positions.p5[2], null, Color.White, 0, new Vector2(27.5f, 30), 1.00f, SpriteEffects.None, 0);
                    else
                        sb.Draw(tier == TowerTier.TwoR || tier == TowerTier.TwoM ? DisabledUpgrade1Texture : DisabledUpgrade2Texture, Positions.p5[2], null, Color.White, 0, new Vector2(27.5f, 30), 1.00f, SpriteEffects.None, 0);
                }
                if (selected == Selection.Sell)
                {
                    sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.0f, SpriteEffects.None, 0);
                }
                if (selected == Selection.Move)
                {
                    sb.Draw(MoveButtonTexture, Positions.p5[4], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(MoveButtonTexture, Positions.p5[4], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.0f, SpriteEffects.None, 0);
                }
            }
            else if (upUpgrade)
            {
                // As in the range layout, once the match has started or in multiplayer the Move
                // button is left out.
                if ((game.ui.HasStarted && game.gameMode != GameMode.Multiplayer) || (game.gameMode == GameMode.Multiplayer))
                {
                    if (selected == Selection.Cancel)
                    {
                        sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.White, 0, new Vector2(34.5f, 34.5f), 1.25f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.LightGray, 0, new Vector2(34.5f, 34.5f), 1.0f, SpriteEffects.None, 0);
                    }
                    if (selected == Selection.Upgrade)
                    {
                        if (EnoughMoney())
                            sb.Draw(tier == TowerTier.TwoR || tier == TowerTier.TwoM ? Upgrade1Texture : Upgrade2Texture, Positions.p5[2], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                        else
                            sb.Draw(tier == TowerTier.TwoR || tier == TowerTier.TwoM ? DisabledUpgrade1Texture : DisabledUpgrade2Texture, Positions.p5[2], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        if (EnoughMoney())
                            sb.Draw(tier == TowerTier.TwoR || tier == TowerTier.TwoM ? Upgrade1Texture : Upgrade2Texture, Positions.p5[2], null, Color.White, 0, new Vector2(27.5f, 30), 1.00f, SpriteEffects.None, 0);
                        else
                            sb.Draw(tier == TowerTier.TwoR || tier == TowerTier.TwoM ? DisabledUpgrade1Texture : DisabledUpgrade2Texture, Positions.p5[2], null, Color.White, 0, new Vector2(27.5f, 30), 1.00f, SpriteEffects.None, 0);
                    }
                    if (selected == Selection.Sell)
                    {
                        sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.0f, SpriteEffects.None, 0);
                    }
                }
            }

            else if (!upUpgrade && !rangeUpgrade && !game.ui.HasStarted && game.gameMode != GameMode.Multiplayer)
            {
                // A tower with neither upgrade flag set offers only cancel, sell and move before
                // the start.
                if (selected == Selection.Cancel)
                {
                    sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.White, 0, new Vector2(34.5f, 34.5f), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.LightGray, 0, new Vector2(34.5f, 34.5f), 1.0f, SpriteEffects.None, 0);
                }
                if (selected == Selection.Sell)
                {
                    sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.0f, SpriteEffects.None, 0);
                }
                if (selected == Selection.Move)
                {
                    sb.Draw(MoveButtonTexture, Positions.p5[4], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(MoveButtonTexture, Positions.p5[4], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.0f, SpriteEffects.None, 0);
                }
            }
            else if (!upUpgrade && !rangeUpgrade)
            {
                // After the start or in multiplayer, a tower with no upgrade flags offers only
                // cancel and sell.
                if ((game.ui.HasStarted && game.gameMode != GameMode.Multiplayer) || (game.gameMode == GameMode.Multiplayer))
                {
                    if (selected == Selection.Cancel)
                    {
                        sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.White, 0, new Vector2(34.5f, 34.5f), 1.25f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        sb.Draw(UI.CancelSelect, Positions.p5[0], null, Color.LightGray, 0, new Vector2(34.5f, 34.5f), 1.0f, SpriteEffects.None, 0);
                    }
                    if (selected == Selection.Sell)
                    {
                        sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.White, 0, new Vector2(27.5f, 30), 1.25f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        sb.Draw(SellButtonTexture, Positions.p5[3], null, Color.LightGray, 0, new Vector2(27.5f, 30), 1.0f, SpriteEffects.None, 0);
                    }
                }
            }

            // Each label is centered across an 800-pixel width at y 400: text that measures 100
            // pixels starts at x 350. None draws no label.
            switch (selected)
            {
                case Selection.Cancel:
                    sb.DrawString(MainMenu.GameModeFont, "Cancel", new Vector2((800 - MainMenu.GameModeFont.MeasureString("Cancel").X) / 2, 400), Color.White);
                    break;
                case Selection.Move:
                    sb.DrawString(MainMenu.GameModeFont, "Move", new Vector2((800 - MainMenu.GameModeFont.MeasureString("Move").X) / 2, 400), Color.LightGreen);
                    break;
                case Selection.Sell:
                    sb.DrawString(MainMenu.GameModeFont, "Sell - $" + sellPrice, new Vector2((800 - MainMenu.GameModeFont.MeasureString("Sell - $" + sellPrice).X) / 2, 400), Color.Yellow);
                    break;
                case Selection.Upgrade:
                    // The number follows the same tier test as the button image: "1" for tier Two,
                    // "2" otherwise.
                    sb.DrawString(MainMenu.GameModeFont, "Upgrade " + (tier == TowerTier.TwoM || tier == TowerTier.TwoR ? "1" : "2") + " - $" + upgradeCost, new Vector2((800 - MainMenu.GameModeFont.MeasureString("Upgrade " + (tier == TowerTier.TwoM || tier == TowerTier.TwoR ? "1" : "2") + " - $" + upgradeCost).X) / 2, 400), Color.White);
                    break;
                case Selection.Upgrade1:
                    sb.DrawString(MainMenu.GameModeFont, "Upgrade Range - $" + (upgrade1Cost), new Vector2((800 - MainMenu.GameModeFont.MeasureString("Upgrade Range - $" + (upgrade1Cost)).X) / 2, 400), Color.White);
                    break;
                case Selection.Upgrade2:
                    sb.DrawString(MainMenu.GameModeFont, "Upgrade Melee - $" + (upgrade2Cost), new Vector2((800 - MainMenu.GameModeFont.MeasureString("Upgrade Melee - $" + (upgrade2Cost)).X) / 2,400), Color.White);
                    break;
            }
        }

        /// <summary>
        /// Menu anchor points by slot: 0 cancel (left), 1 range upgrade (top), 2 melee or single
        /// upgrade (right), 3 sell (lower right), 4 move (lower left). SelectUpdate's angle sectors
        /// follow this clockwise order.
        /// </summary>
        class Positions {
            public static readonly Vector2[] p5 = { new Vector2(300, 221), new Vector2(400, 140), new Vector2(500, 221), new Vector2(460, 320), new Vector2(340, 320) };
        }

        /// <summary>
        /// Cancel comes first, so an unset selection is Cancel.
        /// </summary>
        public enum Selection { Cancel, Upgrade, Upgrade1, Upgrade2, Sell, Move, None };

        /// <summary>
        /// After One the tiers split into a range (R) and a melee (M) path; Four is the last step,
        /// and SelectUpdate gives it no upgrade choice.
        /// </summary>
        public enum TowerTier { One, TwoR, TwoM, ThreeR, ThreeM, FourR, FourM };

        /// <summary>
        /// Reads the left stick of the playing player's pad in SplitScreenGame and of
        /// game1.ControllingPlayer in any other game. When both axes are within 0.1 of rest, the
        /// previous selection is kept, so letting go of the stick leaves the last choice in place.
        /// </summary>
        public void SelectUpdate()
        {
            Vector2 stick = Game1.newGamePadState[game.GetType() == typeof(SplitScreenGame) ? game.PlayingPlayer : game.game1.ControllingPlayer].ThumbSticks.Left;

            if (Math.Abs(stick.X) > 0.1f || Math.Abs(stick.Y) > 0.1f)
            {
                // Turns the stick into a clockwise angle from straight up: up gives 0, right 90,
                // down 180 and left 270. Atan2 plus 90 degrees lies in (-90, 270], and the up-left
                // quarter comes out negative.
                float angle = MathHelper.ToDegrees((float)(Math.Atan2(-stick.Y, stick.X) + MathHelper.PiOver2));
                // Adding 360 maps the up-left quarter into (270, 360), so every angle ends up in
                // [0, 360).
                if(angle < 0)
                {
                    angle += 360;
                }
                switch (tier)
                {
                    case TowerTier.One:
                        if(!game.ui.HasStarted && game.gameMode != GameMode.Multiplayer)
                        {
                            // Sectors: (270, 342] is left/cancel, 342 to 54 wrapping through 0 is
                            // top/range, (54, 126] is right/melee, (126, 198] is lower right/sell
                            // and (198, 270] is lower left/move. A stick at (0.7, 0.7) gives -45 +
                            // 90 = 45, which selects Upgrade1.
                            if (angle <= 360 - 18 && angle > 360 - 90)
                            {
                                selected = Selection.Cancel;
                            }
                            else if (angle <= 90 - 36 || angle > 360 - 18)
                            {
                                selected = Selection.Upgrade1;
                            }
                            else if (angle <= 90 + 36 && angle > 90 - 36)
                            {
                                selected = Selection.Upgrade2;
                            }
                            else if (angle <= 180 + 18 && angle > 90 + 36)
                            {
                                selected = Selection.Sell;
                            }
                            else if (angle <= 270 && angle > 180 + 18)
                            {
                                selected = Selection.Move;
                            }
                        }
                        else
                        {
                            if (angle <= 360 - 18 && angle > 360 - 90)
                            {
                                selected = Selection.Cancel;
                            }
                            else if (angle <= 90 - 36 || angle > 360 - 18)
                            {
                                selected = Selection.Upgrade1;
                            }
                            else if (angle <= 90 + 36 && angle > 90 - 36)
                            {
                                selected = Selection.Upgrade2;
                            }
                            else if (angle <= 180 + 18 && angle > 90 + 36)
                            {
                                selected = Selection.Sell;
                            }
                            else if (angle <= 270 && angle > 180 + 18)
                            {
                                // Once the match has started or in multiplayer, the move sector
                                // falls back to Cancel, since moving is not offered then.
                                selected = Selection.Cancel;
                            }
                        }
                        break;
                    case TowerTier.TwoR:
                    case TowerTier.TwoM:
                    case TowerTier.ThreeR:
                    case TowerTier.ThreeM:
                        if (!game.ui.HasStarted && game.gameMode != GameMode.Multiplayer)
                        {
                            if (angle <= 360 - 18 && angle > 360 - 90)
                            {
                                selected = Selection.Cancel;
                            }
                            else if (angle <= 90 - 36 || angle > 360 - 18)
                            {
                                // Tiers Two and Three have one upgrade, so both the top and the
                                // right sectors select it.
                                selected = Selection.Upgrade;
                            }
                            else if (angle <= 90 + 36 && angle > 90 - 36)
                            {
                                selected = Selection.Upgrade;
                            }
                            else if (angle <= 180 + 18 && angle > 90 + 36)
                            {
                                selected = Selection.Sell;
                            }
                            else if (angle <= 270 && angle > 180 + 18)
                            {
                                selected = Selection.Move;
                            }
                        }
                        else
                        {
                            if (angle <= 360 - 18 && angle > 360 - 90)
                            {
                                selected = Selection.Cancel;
                            }
                            else if (angle <= 90 - 36 || angle > 360 - 18)
                            {
                                selected = Selection.Upgrade;
                            }
                            else if (angle <= 90 + 36 && angle > 90 - 36)
                            {
                                selected = Selection.Upgrade;
                            }
                            else if (angle <= 180 + 18 && angle > 90 + 36)
                            {
                                selected = Selection.Sell;
                            }
                            else if (angle <= 270 && angle > 180 + 18)
                            {
                                selected = Selection.Cancel;
                            }
                        }
                        break;
                    case TowerTier.FourR:
                    case TowerTier.FourM:
                        if (!game.ui.HasStarted && game.gameMode != GameMode.Multiplayer)
                        {
                            if (angle <= 360 - 18 && angle > 360 - 90)
                            {
                                selected = Selection.Cancel;
                            }
                            else if (angle <= 90 - 36 || angle > 360 - 18)
                            {
                                // Tier Four has no upgrade: the top sector selects Cancel and the
                                // right sector selects Sell.
                                selected = Selection.Cancel;
                            }
                            else if (angle <= 90 + 36 && angle > 90 - 36)
                            {
                                selected = Selection.Sell;
                            }
                            else if (angle <= 180 + 18 && angle > 90 + 36)
                            {
                                selected = Selection.Sell;
                            }
                            else if (angle <= 270 && angle > 180 + 18)
                            {
                                selected = Selection.Move;
                            }

                        }
                        else
                        {
                            if (angle <= 360 - 18 && angle > 360 - 90)
                            {
                                selected = Selection.Cancel;
                            }
                            else if (angle <= 90 - 36 || angle > 360 - 18)
                            {
                                selected = Selection.Cancel;
                            }
                            else if (angle <= 90 + 36 && angle > 90 - 36)
                            {
                                selected = Selection.Sell;
                            }
                            else if (angle <= 180 + 18 && angle > 90 + 36)
                            {
                                selected = Selection.Sell;
                            }
                            else if (angle <= 270 && angle > 180 + 18)
                            {
                                selected = Selection.Cancel;
                            }

                        }
                        break;
                }
            }
        }

        
        /// <summary>
        /// Carries out Sell and the three upgrades, then returns the selection so the caller can
        /// act on Cancel and Move, which this method itself does nothing with.
        /// </summary>
        public Selection APress()
        {
            switch (selected)
            {
                case Selection.Sell:
                    // The test compares the exact runtime type, so only a plain LiveGame sends the
                    // sale over the network by position; every other game type sells locally
                    // through towerManager.
                    if (game.GetType() != typeof(LiveGame))
                        game.towerManager.SellTower(this);
                    else
                        (game as LiveGame).SendSellTower(position);
                    break;
                case Selection.Upgrade1:
                    // Cash is checked again when the button is pressed, because the disabled image
                    // in DrawUI does not stop the press. A short player gets the
                    // insufficient-funds notice instead.
                    if (EnoughMoney1())
                        game.ui.Upgrade1(upgrade1Cost);
                    else
                        game.ui.InsufficientFunds(game.PlayingPlayer);
                    break;
                case Selection.Upgrade2:
                    if (EnoughMoney2())
                        game.ui.Upgrade2(upgrade2Cost);
                    else
                        game.ui.InsufficientFunds(game.PlayingPlayer);
                    break;
                case Selection.Upgrade:
                    if (EnoughMoney())
                        game.ui.Upgrade(upgradeCost);
                    else
                        game.ui.InsufficientFunds(game.PlayingPlayer);
                    break;
                default:
                    break;
            }
            return selected;
        }

        /// <summary>
        /// The red DarkenTile is drawn first while building, so the tower and badge are drawn on
        /// top of it. Positions are offset by the playing player's map corner.
        /// </summary>
        public virtual void Draw(SpriteBatch sb, bool building)
        {
            if (building)
            {
                sb.Draw(RandomCourse.DarkenTile, position + game.map.TopCorner[game.PlayingPlayer], Color.Red);
            }
            // A tower whose owner is not currently playing is drawn darkened.
            if (game.players[TowerOwner].IsPlaying)
            {
                towerActor.Draw(sb);
            }
            else
            {
                towerActor.DrawDarkened(sb);
            }
            // The badge is placed relative to the tower's top-left corner: for position (100, 200)
            // a FourR badge is drawn at (95, 195) and a FourM badge at (105, 195), both plus the
            // map corner.
            if (tierTexture != null)
                sb.Draw(tierTexture, position - (tier ==TowerTier.TwoR || tier == TowerTier.ThreeR || tier == TowerTier.FourR ? rangeBadgeOffset : meleeBadgeOffset) + game.map.TopCorner[game.PlayingPlayer], tierColor);
        }
    }
}
