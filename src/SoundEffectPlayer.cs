using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace Orb_Tower_Defense
{
	public class SoundEffectPlayer
	{
		Dictionary<string, SoundEffect> sounds;
		AudioListener audioListener;

		float time = 0;
		int playCount = 0;

		// How many times we can play the same sound effect at a time
		// This should help with loud sounds
		const int MAX_SOUND_PLAY_COUNT = 30;


		public SoundEffectPlayer()
		{
			this.sounds = new Dictionary<string, SoundEffect>();
			this.audioListener = new AudioListener();
		}

		public void AddSound(string name, SoundEffect sound)
		{
			sounds.Add(name, sound);
		}

		/// <summary>
		/// Plays the sound of the volume of the player
		/// </summary>
		public void PlaySound(string sound)
		{
			// The count goes up even when the sound is skipped, so at most 29 plays happen between
			// resets.
			if (++playCount < MAX_SOUND_PLAY_COUNT)
			{
				sounds[sound].Play();
			}
		}

		public bool CanPlaySound
		{
			get{ return (playCount < MAX_SOUND_PLAY_COUNT); }
		}

		public void PlaySound(string sound, float volume)
		{
			// Volumes of 0.05 or below are skipped and do not use up the count.
			if (volume > 0.05f)
			{
				if (++playCount < MAX_SOUND_PLAY_COUNT)
				{
					sounds[sound].Play(volume, 0, 0);
				}
			}
		}

		/// <summary>
		/// Resets the audio count per game tic
		/// </summary>
		public void Update(Microsoft.Xna.Framework.GameTime gameTime)
		{
			// Any frame with at least 1 ms of elapsed time resets the count, so the limit applies
			// per frame.
			time += gameTime.ElapsedGameTime.Milliseconds;
			if (time > 0)
			{
				time = 0;
				playCount = 0;
			}
		}
	}
}
