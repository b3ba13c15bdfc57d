/*
 * Records one character vote per gamer and looks votes up by gamertag, returning 'n' when the
 * gamer has none.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace Orb_Tower_Defense
{
    public class Votes
    {
        public class Vote
        {
            public Gamer Gamer { get; set; }
            public char vote { get; set; }

            public Vote(Gamer gamer, char vote)
            {
                this.Gamer = gamer;
                this.vote = vote;
            }
        }

        public char this[Gamer gamer]
        {
            get
            {
                for (int i = 0; i < votes.Count; i++)
                {
                    // Comparison is by Gamertag string, so separate Gamer objects with the same
                    // tag match.
                    if (votes[i].Gamer.Gamertag == gamer.Gamertag)
                        return votes[i].vote;
                }
                return 'n';
            }
        }

        public void ClearVotes()
        {
            votes.Clear();
        }

        /// <summary>
        /// Appends without replacing, so if a gamer votes twice the indexer keeps returning the
        /// first vote until ClearVotes.
        /// </summary>
        public void AddVotes(Gamer gamer, char vote)
        {
            votes.Add(new Vote(gamer, vote));
        }

        List<Vote> votes = new List<Vote>();
    }
}
