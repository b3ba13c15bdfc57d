/*
 * Builds a random element schedule for the rounds in shuffled blocks of four. Starting at round 1,
 * each group of four consecutive rounds holds Plant, Water, Fire and Electric once each, in random
 * order. The last group is shorter when the round count is not a multiple of four.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaPathfidingLibrary;


namespace Orb_Tower_Defense
{
    /// <summary>
    /// a list of ElementTypes for each round.
    /// </summary>
    public class ElementRounds
    {
        public ElementType[] elements;

        /// <summary>
        /// Rounds are 1-based, so round 1 reads elements[0]; round 0, or a round past the array
        /// length, throws.
        /// </summary>
        public ElementType this[int round]
        {
            get { return elements[round - 1]; }
        }

        /// <summary>
        /// Leaves elements null, so the indexer cannot be used until the array is assigned.
        /// </summary>
        public ElementRounds() { }

        public ElementRounds(Game game, int numOfRounds)
        {
            elements = new ElementType[numOfRounds];
            bool fireIsDone = false, electricIsDone = false, waterIsDone = false, plantIsDone = false;

            // t only advances on an accepted roll, so a roll for an element already used in the
            // current block is thrown away and redrawn. For example, rolls 3, 3, 1 give Fire, then
            // a skipped roll, then Plant.
            for (int t = 0; t < numOfRounds; )
            {
                // When all four flags are set the block is complete, and the flags are cleared to
                // start the next block.
                if (plantIsDone)
                    if (waterIsDone)
                        if (fireIsDone)
                            if (electricIsDone)
                            {
                                plantIsDone = waterIsDone = fireIsDone = electricIsDone = false;
                            }

                // Next(1, 5) yields 1 to 4, which map to Plant, Water, Fire and Electric.
                switch (game.random.Next(1, 5))
                {
                    case 1:
                        if (!plantIsDone)
                        {
                            elements[t] = ElementType.Plant;
                            t++;
                            plantIsDone = true;
                        }
                        break;
                    case 2:
                        if (!waterIsDone)
                        {
                            elements[t] = ElementType.Water;
                            t++;
                            waterIsDone = true;
                        }
                        break;
                    case 3:
                        if (!fireIsDone)
                        {
                            elements[t] = ElementType.Fire;
                            t++;
                            fireIsDone = true;
                        }
                        break;
                    case 4:
                        if (!electricIsDone)
                        {
                            elements[t] = ElementType.Electric;
                            t++;
                            electricIsDone = true;
                        }
                        break;
                }
            }
        }
    }
}
