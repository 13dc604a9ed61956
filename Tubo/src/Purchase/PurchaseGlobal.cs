/*
 * Holds one in-app purchase dialog in a static instance; CreateInstance must run before Purchase
 * is read.
 */
using Tubo.Screen;

using Sce.PlayStation.Core.Services;

namespace Tubo.Purchase
{
	public class PurchaseGlobal
	{
		protected static PurchaseGlobal mInstance;

		private InAppPurchaseDialog mPurchase;
		public static InAppPurchaseDialog Purchase
		{
			get
			{
				return mInstance.mPurchase;
			}
		}
		
		public static void CreateInstance()
		{
			mInstance = new PurchaseGlobal();
			mInstance.mPurchase = new InAppPurchaseDialog();
		}
	}
}
