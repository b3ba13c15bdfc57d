/*
 * Holds user settings in public fields: music and sound volume default to 1, width and height to
 * 0.15.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using EasyStorage;
using System.Xml.Serialization;

namespace Orb_Tower_Defense
{
    public class SettingsInfo
    {
        public float MusicVolume = 1;
        public float SoundVolume = 1;
        public float Width = .15f;
        public float Height = .15f;
    }
}
