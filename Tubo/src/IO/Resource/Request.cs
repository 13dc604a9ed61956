namespace Tubo.IO.Resource
{
	/// <summary>
	/// Request class.
	/// </summary>
	public class Request
	{
		private string mPath;
		private int mOption;
		/// <summary>
		/// mPathのゲッタです.
		/// </summary>
		/// <value>The path.</value>
		public string Path
		{
			get
			{
				return mPath;
			}
		}
		/// <summary>
		/// mOptionのゲッタです.
		/// </summary>
		/// <value>The option.</value>
		public int Option
		{
			get
			{
				return mOption;
			}
		}
		/// <summary>
		/// mOptionのゲッタです(bool値を返します).
		/// </summary>
		/// <value><c>true</c> if option bool; otherwise, <c>false</c>.</value>
		public bool OptionBool
		{
			get
			{
				// Any non-zero option counts as true.
				return mOption != 0;
			}
		}
		/// <summary>
		/// コンストラクタです.
		/// </summary>
		/// <param name="path">rodata以下のリソースへのパス.</param>
		/// <param name="option">リクエストのオプション.</param>
		public Request(string path, int option)
		{
			mPath = path;
			mOption = option;
		}
	}
}
