/*
 * Plays a playlist's songs through MediaPlayer in a fixed or shuffled order, moving on when
 * playback stops, and fades the volume over repeated calls. SetPlaylist must come before PlayAll
 * or PlayAllRandom, which build songsToPlay. volume holds the level from SetVolume, and fadeAmount
 * is an offset from it that FadeOut and FadeIn move between -1 and 0.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace Orb_Tower_Defense
{
	public class Playlist
	{
		public Song[] Songs { get; private set; }
		public Playlist(params Song[] songs)
		{
			Songs = songs;
		}
	}

	public class SongPlayer
	{
		private Playlist currentPlaylist;
		/// <summary>
		/// Playback order as indices into currentPlaylist.Songs; currentSong indexes this array.
		/// </summary>
		int[] songsToPlay;
		int currentSong;
		float volume;

		public float fadeAmount;

		public SongPlayer()
		{
			MediaPlayer.MediaStateChanged += new EventHandler<EventArgs>(MediaPlayer_MediaStateChanged);
		}

		/// <summary>
		/// Treats a pause (the console's end of a song) or a stop (MonoGame's) as the end of a song
		/// and moves to the next song, wrapping back to the first. Stop drops the playlist first, so
		/// the stop it asks for starts nothing.
		/// </summary>
		void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
		{
			// songsToPlay must already be built, so PlayAll or PlayAllRandom has to run before the
			// first state change while a playlist is set.
			if (MediaPlayer.GameHasControl && currentPlaylist != null && MediaPlayer.State != MediaState.Playing)
			{
				this.currentSong++;
				if (currentSong >= songsToPlay.Length)
				{
					currentSong = 0;
				}
				MediaPlayer.Play(currentPlaylist.Songs[songsToPlay[currentSong]]);
			}
		}

		public bool FadeOut(float amount)
		{
			// With volume 0.5 and steps of 0.1, the level goes 0.4, 0.3, 0.2, 0.1, then mutes once
			// it is at or below 0.06; true comes back when the offset reaches -1.
			fadeAmount -= amount;
			if (MediaPlayer.GameHasControl)
			{
				if (volume + fadeAmount <= 0.06)
				{
					MediaPlayer.IsMuted = true;
				}
				else
				{
					MediaPlayer.Volume = (volume + fadeAmount);
				}
			}
			if (fadeAmount <= -1.0f)
			{
				// The offset resets to 0 without restoring Volume; only the mute flag is set again
				// from the stored volume.
				this.fadeAmount = 0;
				if (MediaPlayer.GameHasControl)
				{
					if (volume <= 0.06)
					{
						MediaPlayer.IsMuted = true;
					}
					else
					{
						MediaPlayer.IsMuted = false;
					}
				}
				return true;
			}
			return false;
		}

		public bool FadeIn(float amount)
		{
			fadeAmount += amount;
			if (fadeAmount >= 0.0f)
			{
				if (MediaPlayer.GameHasControl)
				{
					MediaPlayer.Volume = (volume);
				}
				this.fadeAmount = 0;

				return true;
			}
			else
			{
				if (MediaPlayer.GameHasControl)
				{
					// Clamps the level at 0 while the offset is still below -volume.
					MediaPlayer.Volume = (volume + fadeAmount <= 0) ? 0 : volume + fadeAmount;
					if (MediaPlayer.Volume >= (volume))
					{
						fadeAmount = 0f;
						return true;
					}
					return false;
				}
				return false;
			}
		}

		public void SetPlaylist(Playlist playlist)
		{
			this.currentPlaylist = playlist;
		}

		public void PlayAll()
		{
			// Plays all the songs in the order that they appear in the playlist
			this.songsToPlay = new int[this.currentPlaylist.Songs.Length];
			for (int i = 0; i < songsToPlay.Length; i++)
			{
				songsToPlay[i] = i;
			}

			this.currentSong = 0;
			if (MediaPlayer.GameHasControl)
			{
				MediaPlayer.Play(currentPlaylist.Songs[songsToPlay[currentSong]]);
				MediaPlayer.IsRepeating = false;
			}
		}

		public void PlayAllRandom()
		{
			// Plays all the songs of the playlist in a random order
			this.songsToPlay = new int[this.currentPlaylist.Songs.Length];

			List<int> numbers = new List<int>();

			Random random = new Random();

			for (int i = 0; i < songsToPlay.Length; i++)
			{
				// Redraws until it finds an index not yet used, so the result is a permutation;
				// with three songs it might give 2, 0, 1.
				int randomIndex = random.Next(0, songsToPlay.Length);
				bool add = true;

				foreach (int num in numbers)
				{
					if (randomIndex == num)
					{
						add = false;
					}
				}

				if (add)
				{
					numbers.Add(randomIndex);
					songsToPlay[i] = randomIndex;
				}
				else
				{
					i--;
				}

			}

			this.currentSong = 0;
			if (MediaPlayer.GameHasControl)
			{
				MediaPlayer.Play(currentPlaylist.Songs[songsToPlay[currentSong]]);
				MediaPlayer.IsRepeating = false;
			}
		}

		public void SetVolume(float volume)
		{
			if (MediaPlayer.GameHasControl)
			{
				// The level is only recorded while the game has control, and 0.06 or below counts
				// as muted.
				this.volume = volume;
				MediaPlayer.Volume = (volume);
				if (volume <= 0.06f)
				{
					MediaPlayer.IsMuted = true;
				}
				else
				{
					MediaPlayer.IsMuted = false;
				}
			}
		}

		public void Stop()
		{
			currentPlaylist = null;
			if (MediaPlayer.GameHasControl)
			{
				MediaPlayer.Stop();
			}
		}
	}
}
