using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using EasyStorage;

namespace Orb_Tower_Defense
{
    public partial class MainMenu
    {
        public partial class Credits
        {
            /// <summary>
            /// Line entries held by this part of the credits class.
            /// </summary>
            List<Line> lines;
        }
    }
}
