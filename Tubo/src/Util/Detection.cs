/*
 * Point-in-rectangle test that includes the left and top edges but excludes the right and bottom
 * ones.
 */
using Sce.PlayStation.Core;

namespace Tubo.Util
{
	public static class Detection
	{
		public static bool RectContains(Rectangle r, Vector2 xy) {
			return r.X <= xy.X && xy.X < (r.X + r.Width) && r.Y <= xy.Y && xy.Y < r.Y + r.Height;
		}
	}
}
