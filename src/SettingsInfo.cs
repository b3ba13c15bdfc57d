using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using EasyStorage;
using System.Xml.Serialization;

namespace Orb_Tower_Defense
{
    /// <summary>
    /// Saved settings. The field defaults are the values a fresh settings object starts with.
    /// </summary>
    public class SettingsInfo
    {
        public double MusicVolume = 1;
        public double SoundVolume = 1;
        public double Width = .15;
        public double Height = .15;
    }
}
