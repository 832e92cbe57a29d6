/*
 * Models a square grid cell that keeps its row and column indices and its center, recomputes its
 * two corners whenever Center is set, and snaps a query position to one of its corners.
 */
using UnityEngine;

namespace Navigation
{
	public class NavCell
	{
		private readonly float _halfSize;

		/// <summary>
		/// Both indices stay at -1 until SetFieldIdx is called.
		/// </summary>
		private int _row = -1;
		private int _col = -1;
		private Vector3 _center = Vector3.zero;
		private Vector3 _tl = Vector3.zero;
		private Vector3 _br = Vector3.zero;

		public NavCell(float size)
		{
			// Only half the size is stored, since all corner math uses it.
			_halfSize = size * 0.5f;
		}

		public int RowIdx { get { return _row; } }
		public int ColIdx { get { return _col; } }

		public float Size { get { return _halfSize * 2f; } }

		public void SetFieldIdx(int row, int col)
		{
			_row = row;
			_col = col;
		}

		public Vector3 Center { 
			get { return _center; }
			set { 
				// Setting Center is the only way _tl and _br get updated, so both stay at zero
				// until it is set.
				UpdatePosition (value);
			}
		}

		private void UpdatePosition(Vector3 newPos) {
			_center.x = newPos.x;
			_center.y = newPos.y; 
			_center.z = newPos.z; 

			// Top-left has the lower x and the higher z, matching the lt/rb convention of
			// checkRectCrossWithCircle2D.
			_tl.x = _center.x - _halfSize;
			_tl.y = _center.y; 
			_tl.z = _center.z + _halfSize;

			_br.x = _center.x + _halfSize;
			_br.y = _center.y; 
			_br.z = _center.z - _halfSize;
		}

		public Vector3 TopLeft			{ get { return _tl; } }
		public Vector3 BottomRight	{ get { return _br; } }

		// 取出距离component point最近的一点
		public Vector3 NearestPoint(Vector3 pos)
		{
			Vector3 ret = Vector3.zero;
			// A position on the center line goes to the lower side; e.g. center (0,0,0), size 2,
			// pos (0.5,0,-3) gives (1,0,-1), and y always equals the center's.
			if (pos.x <= _center.x)
			{
				ret.x = -_halfSize;
				ret.z = pos.z <= _center.z ? -_halfSize : _halfSize;
			}
			else
			{
				ret.x = _halfSize;
				ret.z = pos.z <= _center.z ? -_halfSize : _halfSize;
			}
			return _center + ret;
		}
	}
}
