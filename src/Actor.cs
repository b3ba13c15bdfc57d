/*
 * Plays a sprite-sheet animation and draws it with a position, rotation and scale. The constructor
 * selects the first frame, Update moves the source rectangle on one frame at a time as game time
 * builds up, and Draw or NoMoveDraw render that rectangle around the frame's centre. A non-looping
 * animation that passes its last frame is marked done and keeps its position until StartOver
 * resets it. The helper methods turn target positions into a rotation, a beam length or a point
 * around a tower.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Orb_Tower_Defense
{
    public abstract class Actor
    {
        //texture stuff
        protected Texture2D texture;
        protected Vector2 frameSize;
        private Vector2 numberOfFrames;
        /// <summary>
        /// Counts frames from 1 to maxFrames, while frameX and frameY hold the zero-based column
        /// and row of the same frame in the sheet.
        /// </summary>
        private int currentFrame;
        private int maxFrames;

        //animator stuff
        private int FPS;
        private float secondsPerFrame;
        private float time;

        //other stuff
        protected float rotation;
        protected Vector2 origin;
        protected Rectangle drawRect;
        protected Vector2 position;
        public Vector2 scale;
        private bool loop;
        /// <summary>
        /// Exposes the stored radians as degrees; the factor is pi over 180, so setting 90 stores
        /// about 1.5708 and reading it back gives 90.
        /// </summary>
        public float Rotation
        {
            get
            {
                return rotation / .01745329f;
            }
            set
            {
                rotation = value * .01745329f;//Force the rotation to be in degrees in decimal
            }

        }

        private bool done;

        private int frameX;
        private int frameY;

        /// <summary>
        /// Starts at 1/maxFrames rather than zero, as currentFrame begins at 1; with four frames it
        /// reads 0.25, 0.5, 0.75, then 1 on the last frame.
        /// </summary>
        public float PercentageDone
        {
            get
            {
                return (float)currentFrame / (float)maxFrames;
            }
        }

        public bool Done
        {
            get
            {
                return done;
            }
            set
            {
                done = value;
            }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Actor(Texture2D texture, Vector2 frameSize, Vector2 numberOfFrames, int maxFrames, int FPS, Vector2 position, bool loop = false)
        {
            this.maxFrames = maxFrames;
            this.FPS = FPS;
            currentFrame = 1;
            this.position = position;
            this.loop = loop;
            // At 16 FPS each frame lasts 0.0625 seconds.
            secondsPerFrame = 1.0f / FPS;
            time = 0;
            done = false;
            this.texture = texture;
            this.frameSize = frameSize;
            this.numberOfFrames = numberOfFrames;
            // Centring the origin makes rotation and scaling pivot on the middle of the frame, so
            // position marks the sprite's centre.
            origin = new Vector2(frameSize.X / 2, frameSize.Y / 2);
            drawRect = new Rectangle(0, 0, (int)frameSize.X, (int)frameSize.Y);
            rotation = 0;
            scale = new Vector2(1f, 1f);
        }
            public void StartOver()
            {
                currentFrame = 1;
                time = 0;
                frameX = 0; frameY = 0;
                done = false;
            }
            public static Vector2 RotatePositionAroundTower(Vector2 towerPosition, Vector2 enemyPos)
            {
                Vector2 beamToRotate = new Vector2(34.5f, 0);
            // The angle is taken from the tower to the enemy, and a quarter turn is added to match
            // a sprite drawn pointing up.
            double angle = Math.Atan2((enemyPos.Y - towerPosition.Y), (enemyPos.X - towerPosition.X)) + (float)(Math.PI / 2);
                // Because the starting vector's Y is zero, this gives a point 34.5 units from the
                // tower at the angle; an enemy straight to the right gives an angle of pi/2 and a
                // result of (0, 34.5) before the offset below.
                beamToRotate.X = (float)((34.5f) * Math.Cos(angle) - beamToRotate.Y * Math.Sin(angle));
                beamToRotate.Y = (float)((34.5f) * Math.Sin(angle) + beamToRotate.Y * Math.Cos(angle));

                beamToRotate.X += towerPosition.X + 75;
                beamToRotate.Y += towerPosition.Y;

                return beamToRotate;
            }
            public virtual void ScaleBeam(Vector2 target)
            {
                float currentBeamDistance = Vector2.Distance(position, target);
                // Stretching only Y makes the frame's height span the whole distance: a
                // 50-pixel-tall frame 200 pixels from its target gets a scale of 4.
                float newBeamSize = currentBeamDistance / frameSize.Y;
                scale.Y = newBeamSize;
            }
            public void RotateTowards(Vector2 objectPosition)
            {
                // Writes radians straight to the field, bypassing the degree conversion of
                // Rotation.
                rotation = (float)(Math.Atan2((objectPosition.Y - position.Y), (objectPosition.X - position.X)) + (float)(Math.PI / 2));
            }
            protected void SetFrame(int frame)
            {
                // Frame is zero-based and laid out row by row: with four columns, frame 6 is
                // column 2, row 1. currentFrame is not changed.
                frameX = frame % (int)numberOfFrames.X;
                frameY = frame / (int)numberOfFrames.X;
                drawRect.X = frameX * (int)frameSize.X;
                drawRect.Y = frameY * (int)frameSize.Y;
            }
            public virtual void Update(GameTime gameTime, Vector2? position = null)
            {
                if (!done)
                {
                    // With a single frame there is nothing to animate, but the position below is
                    // still applied.
                    if (maxFrames > 1)
                    {
                        // Time builds up in seconds until one frame's length has passed.
                        time += (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                        if (time >= secondsPerFrame)
                        {
                            frameX++;
                            // Passing the last column wraps to the start of the next row.
                            if (frameX >= numberOfFrames.X)
                            {
                                frameX = 0;
                                frameY++;
                            }
                            drawRect.X = frameX * (int)frameSize.X;
                            drawRect.Y = frameY * (int)frameSize.Y;

                            currentFrame++;
                            // After the last frame, a looping animation returns to the first
                            // frame; otherwise it is marked done and shows the first frame, while
                            // frameX and frameY keep their last values until StartOver.
                            if (currentFrame > maxFrames)
                            {
                                if (loop)
                                {
                                    currentFrame = 1;
                                    drawRect.X = 0;
                                    drawRect.Y = 0;
                                    frameX = 0;
                                    frameY = 0;
                                }
                                else
                                {
                                    done = true;
                                    drawRect.X = 0;
                                    drawRect.Y = 0;
                                }
                            }
                            // Resetting to zero drops any time left over past the frame length.
                            time = 0;
                        }
                    }
                    // Skipped while done, so a finished animation keeps its last position.
                    if (position != null)
                    {
                        this.position = (Vector2)position;
                    }
                }
            }
            public void Draw(SpriteBatch sb)
            {
                //this is because it's relative to the screen, not the map, the map doesn't rotate
                sb.Draw(texture, position + Game1.game.map.TopCorner[Game1.game.PlayingPlayer], drawRect, Color.White, rotation, origin, scale, SpriteEffects.None, 0);
            }
            /// <summary>
            /// added this draw for external HUD gui stuff that doesn't need to rotate with the map
            /// </summary>
            /// <param name="sb"></param>
            public void NoMoveDraw(SpriteBatch sb)
            {
                sb.Draw(texture, position, drawRect, Color.White, rotation, origin, scale, SpriteEffects.None, 0);
            }
    }
}
