using System.Collections.Generic;
using Orb_Tower_Defense;

namespace XnaPathfidingLibrary
{
	/// <summary>
	/// Grid of MapNode for path search; GetNeighborhood returns the in-bounds neighbours of a node
	/// in a fixed order.
	/// </summary>
	public class Map
	{
		#region Fields

		private MapNode[,] _nodes;
		private MapNode _startNode;
		private MapNode _endNode;

		#endregion

		#region Initialization

		public Map() { }

		/// <summary>
		/// Indexed [x, y], and every node starts navigable.
		/// </summary>
		public Map(int width, int height)
		{
			_nodes = new MapNode[width, height];

			for (int x = 0; x < _nodes.GetLength(0); x++)
			{
				for (int y = 0; y < _nodes.GetLength(1); y++)
				{
					_nodes[x, y] = new MapNode(true, new Microsoft.Xna.Framework.Point(x, y));
				}
			}
		}

        //Copy constructor: copies each node's navigability, position and cost into new nodes.
		public Map(MapNode[,] nodes)
		{
			_nodes = new MapNode[nodes.GetLength(0), nodes.GetLength(1)];

			for (int x = 0; x < nodes.GetLength(0); x++)
			{
				for (int y = 0; y < nodes.GetLength(1); y++)
				{
                    var otherNode = nodes[x,y];
					_nodes[x, y] = new MapNode(otherNode.Navigable, otherNode.Position);
                    _nodes[x, y].NodeCost = otherNode.NodeCost;
				}
			}
        }

		/// <summary>
		/// The table is indexed [row, column]; the nodes are stored [x, y] as by the width/height
		/// constructor, so Point.X is the column and Point.Y is the row.
		/// </summary>
		public Map(bool[,] nodes)
		{
			_nodes = new MapNode[nodes.GetLength(1), nodes.GetLength(0)];

			for (int y = 0; y < nodes.GetLength(0); y++)
			{
				for (int x = 0; x < nodes.GetLength(1); x++)
				{
					_nodes[x, y] = new MapNode(nodes[y, x], new Microsoft.Xna.Framework.Point(x, y));
				}
			}
        }

		#endregion

		#region Properties

		public MapNode[,] Nodes
		{
			get { return _nodes; }
			set { _nodes = value; }
		}

		public MapNode StartNode
		{
			get { return _startNode; }
			set { _startNode = value; }
		}

		public MapNode EndNode
		{
			get { return _endNode; }
			set { _endNode = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns an empty list when the type or orientation matches none of the branches.
		/// Navigability is not checked here, so the caller must filter out blocked nodes.
		/// </summary>
		public List<MapNode> GetNeighborhood(MapNode node, SearchType type, SearchOrientation orientation)
		{
			List<MapNode> neighbors = new List<MapNode>();

			Microsoft.Xna.Framework.Point position = node.Position;

			if (type == SearchType.FourWay)
			{
				if (orientation == SearchOrientation.Clockwise)
				{
					//Check left, if valid add to neighbors
					if (position.X > 0) { neighbors.Add(_nodes[position.X - 1, position.Y]); }

					//Check up, if valid add to neighbors
                    if (position.Y < _nodes.GetLength(1) - 1) { neighbors.Add(_nodes[position.X, position.Y + 1]); }

					//Check right, if valid add to neighbors
					if (position.X < _nodes.GetLength(0) - 1) { neighbors.Add(_nodes[position.X + 1, position.Y]); }

					//Check down, if valid add to neighbors
					if (position.Y > 0) { neighbors.Add(_nodes[position.X, position.Y - 1]); }
				}
				else if (orientation == SearchOrientation.Counterclockwise)
				{
					//Check left, if valid add to neighbors
					if (position.X > 0) { neighbors.Add(_nodes[position.X - 1, position.Y]); }

					//Check down, if valid add to neighbors
                    if (position.Y > 0) { neighbors.Add(_nodes[position.X, position.Y - 1]); }

					//Check right, if valid add to neighbors
					if (position.X < _nodes.GetLength(0) - 1) { neighbors.Add(_nodes[position.X + 1, position.Y]); }

					//Check up, if valid add to neighbors
                    if (position.Y < _nodes.GetLength(1) - 1) { neighbors.Add(_nodes[position.X, position.Y + 1]); }
				}
			}
			else if (type == SearchType.EightWay)
			{
				// Like the orthogonal search, this branch indexes [X, Y], as both constructors store.
				if (orientation == SearchOrientation.Clockwise)
				{
					//Check up, if valid add to neighbors
                    if (position.Y > 0) { neighbors.Add(_nodes[position.X, position.Y - 1]); }

					//Check up-right, if valid add to neighbors
                    if (position.Y > 0 && position.X < _nodes.GetLength(0) - 1) { neighbors.Add(_nodes[position.X + 1, position.Y - 1]); }

					//Check right, if valid add to neighbors
					if (position.X < _nodes.GetLength(0) - 1) { neighbors.Add(_nodes[position.X + 1, position.Y]); }

					//Check down-right, if valid add to neighbors
					if (position.Y < _nodes.GetLength(1) - 1 && position.X < _nodes.GetLength(0) - 1) { neighbors.Add(_nodes[position.X + 1, position.Y + 1]); }

					//Check down, if valid add to neighbors
                    if (position.Y < _nodes.GetLength(1) - 1) { neighbors.Add(_nodes[position.X, position.Y + 1]); }

					//Check down-left, if valid add to neighbors
                    if (position.Y < _nodes.GetLength(1) - 1 && position.X > 0) { neighbors.Add(_nodes[position.X - 1, position.Y + 1]); }

					//Check left, if valid add to neighbors
					if (position.X > 0) { neighbors.Add(_nodes[position.X - 1, position.Y]); }

					//Check up-left, if valid add to neighbors
                    if (position.Y > 0 && position.X > 0) { neighbors.Add(_nodes[position.X - 1, position.Y - 1]); }
				}
				else if (orientation == SearchOrientation.Counterclockwise)
				{
					//Check up, if valid add to neighbors
                    if (position.Y > 0) { neighbors.Add(_nodes[position.X, position.Y - 1]); }

					//Check up-left, if valid add to neighbors
                    if (position.Y > 0 && position.X > 0) { neighbors.Add(_nodes[position.X - 1, position.Y - 1]); }

					//Check left, if valid add to neighbors
					if (position.X > 0) { neighbors.Add(_nodes[position.X - 1, position.Y]); }

					//Check down-left, if valid add to neighbors
					if (position.Y < _nodes.GetLength(1) - 1 && position.X > 0) { neighbors.Add(_nodes[position.X - 1, position.Y + 1]); }

					//Check down, if valid add to neighbors
					if (position.Y < _nodes.GetLength(1) - 1) { neighbors.Add(_nodes[position.X, position.Y + 1]); }

					//Check down-right, if valid add to neighbors
					if (position.Y < _nodes.GetLength(1) - 1 && position.X < _nodes.GetLength(0) - 1) { neighbors.Add(_nodes[position.X + 1, position.Y + 1]); }

					//Check right, if valid add to neighbors
					if (position.X < _nodes.GetLength(0) - 1) { neighbors.Add(_nodes[position.X + 1, position.Y]); }

					//Check up-right, if valid add to neighbors
                    if (position.Y > 0 && position.X < _nodes.GetLength(0) - 1) { neighbors.Add(_nodes[position.X + 1, position.Y - 1]); }
				}
			}

			return neighbors;
		}

		#endregion
	}
}
