using System.Drawing;

namespace basicRegion
{
	/// <summary>
	/// A screen rectangle held as its four edges. Right and bottom are exclusive, as in a Windows RECT.
	/// </summary>
	public class BasicRegion
	{
		public int left;
		public int top;
		public int right;
		public int bottom;

		public BasicRegion()
		{
		}

		public BasicRegion(int top, int left, int bottom, int right)
		{
			this.top = top;
			this.left = left;
			this.bottom = bottom;
			this.right = right;
		}

		public BasicRegion(BasicRegion source)
		{
			Copy(source);
		}

		public void Copy(BasicRegion source)
		{
			left = source.left;
			top = source.top;
			right = source.right;
			bottom = source.bottom;
		}

		public int Width()
		{
			return (right - left);
		}

		public int Height()
		{
			return (bottom - top);
		}

		/// <summary>
		/// Sets intersection to the part this region shares with region; false when they share nothing.
		/// </summary>
		public bool Overlap(BasicRegion region, ref BasicRegion intersection)
		{
			intersection.left = System.Math.Max(left, region.left);
			intersection.top = System.Math.Max(top, region.top);
			intersection.right = System.Math.Min(right, region.right);
			intersection.bottom = System.Math.Min(bottom, region.bottom);
			return ((intersection.left < intersection.right) && (intersection.top < intersection.bottom));
		}

		public Rectangle ToRectangle()
		{
			return (new Rectangle(left, top, right - left, bottom - top));
		}
	}
}
