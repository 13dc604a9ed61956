using Sce.PlayStation.HighLevel.UI;

using FentaLin;
using FentaLin.Graphics;

using Tubo.Screen;
using Tubo.Game;
using Tubo.Purchase;

namespace Tubo {
	/// <summary>
	/// ゲームのメインをかねたアプリケーションのメインクラス
	/// </summary>
	public class GameMain {
		/// <summary>
		/// ゲームのエントリポイント
		/// </summary>
		/// <param name="args">コンソールの引数</param>
		public static void Main(string[] args) {
			// ライブラリの設定
			DalvitixFrameworkRelease.CreateInstance();
			// Needs the graphics context that DalvitixFrameworkRelease has just created, so it must
			// come after it.
			UISystem.Initialize(DalvitixGraphicsContext.Instance.GraphicsContext);

			// グローバルの初期化
			GameGlobal.CreateInstance();
			// The globals are created before the first screen is added, since screens read them
			// through static Instance fields.
			PurchaseGlobal.CreateInstance();
			StorageGlobal.CreateInstance();

			// ゲームの開始
			DalvitixFramework.Instance.List.Add(new LogoScreen());

			// fps の設定
			DalvitixFramework.Instance.Fps = 30;

			// ゲームのループ
			DalvitixFramework.Instance.Run();
		}
	}
}
