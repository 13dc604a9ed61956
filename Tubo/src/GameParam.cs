/*
 * Holds constant strings shared across the program: two web addresses and a version label.
 */
namespace Tubo {
	public class GameParam {
		public const string WEBTO_URL = "http://www.maker.example/legmassage/";

		public const string MOVIE_URL = "http://www.youtube.com/watch?v=rExdKpNyA9M";

		public const string DEBUG_VER = "ver 1.21";
	}
}
