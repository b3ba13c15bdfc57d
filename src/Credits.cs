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
            /// The credit lines in display order, built once in the constructor.
            /// </summary>
            List<Line> lines;
        }
    }
}
