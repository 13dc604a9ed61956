// Stand-in for the PlayStation Mobile runtime: Sce.PlayStation.Core.Services, the in-app store.
// It serves the product list of /Application/app.xml and answers unpaid: no payment can be made
// here, so Purchase ends with Result Error and no ticket becomes valid. Only a test's own call to
// MarkTicketValid or SetNextResult changes that.
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using Sce.PlayStation.Core.Environment;

namespace Sce.PlayStation.Core.Services
{
	public class InAppPurchaseProduct
	{
		public string Label { get; internal set; }
		public string Name { get; internal set; }
		public string Price { get; internal set; }
		public bool IsTicketValid { get; internal set; }
	}

	public class InAppPurchaseProductList : IEnumerable<InAppPurchaseProduct>
	{
		internal List<InAppPurchaseProduct> mList = new List<InAppPurchaseProduct>();
		public int Count { get { return mList.Count; } }
		public InAppPurchaseProduct this[int index] { get { return mList[index]; } }
		public IEnumerator<InAppPurchaseProduct> GetEnumerator() { return mList.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return mList.GetEnumerator(); }
	}

	public class InAppPurchaseDialog
	{
		private HashSet<string> mValid = new HashSet<string>();
		private CommonDialogResult? mNextResult;

		public InAppPurchaseProductList ProductList { get; private set; }
		public bool IsProductInfoComplete { get; private set; }
		public bool IsTicketInfoComplete { get; private set; }
		public CommonDialogState State { get; private set; }
		public CommonDialogResult Result { get; private set; }

		public InAppPurchaseDialog()
		{
			ProductList = new InAppPurchaseProductList();
		}

		/// <summary>A test's own call: the store holds a valid ticket for this label.</summary>
		public void MarkTicketValid(string label)
		{
			mValid.Add(label);
		}

		/// <summary>A test's own call: the next request ends with this result.</summary>
		public void SetNextResult(CommonDialogResult result)
		{
			mNextResult = result;
		}

		private bool Finish(CommonDialogResult result)
		{
			Result = mNextResult ?? result;
			mNextResult = null;
			State = CommonDialogState.Finished;
			return Result == CommonDialogResult.OK;
		}

		public void GetProductInfo(string[] labels)
		{
			if (!Finish(CommonDialogResult.OK)) { return; }
			ProductList.mList.Clear();
			foreach (XElement e in XDocument.Load("/Application/app.xml").Root.Element("products").Elements("product"))
			{
				InAppPurchaseProduct product = new InAppPurchaseProduct();
				product.Label = (string)e.Attribute("label");
				product.Name = (string)e.Attribute("name");
				product.Price = (string)e.Attribute("price");
				ProductList.mList.Add(product);
			}
			IsProductInfoComplete = true;
		}

		public void GetTicketInfo()
		{
			if (!Finish(CommonDialogResult.OK)) { return; }
			foreach (InAppPurchaseProduct product in ProductList) { product.IsTicketValid = mValid.Contains(product.Label); }
			IsTicketInfoComplete = true;
		}

		public void Purchase(string label)
		{
			if (!Finish(CommonDialogResult.Error)) { return; }
			mValid.Add(label);
			foreach (InAppPurchaseProduct product in ProductList) { product.IsTicketValid = mValid.Contains(product.Label); }
		}
	}
}
