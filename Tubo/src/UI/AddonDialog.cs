/*
 * Builds a modal purchase dialog that lists add-on products as checkbox rows, with a header image,
 * a title, and two buttons. The constructor lays out the widgets in landscape form, widens the
 * dialog to 80% of the screen, and copies the purchase product list into an index-keyed map that
 * sizes a single list section. The list panel creates rows through OnCreatorItem and fills them
 * through OnUpdateItem. OnUpdateItem also records each filled row in mItem, so GetCheckProduct can
 * collect the labels of rows whose checkbox is enabled and checked. ButtonOK starts disabled and
 * is enabled whenever that collection is non-empty, and the list is hidden while the show or hide
 * effect plays.
 */
namespace Tubo.UI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Sce.PlayStation.Core;
	using Sce.PlayStation.Core.Imaging;
	using Sce.PlayStation.HighLevel.UI;
	using Sce.PlayStation.Core.Graphics;
	using Sce.PlayStation.Core.Environment;
	using Sce.PlayStation.Core.Services;
	using FentaLin.Graphics;
	using Tubo.Purchase;

	public class AddonDialog : Dialog
	{
		private ImageBox ImageBox;

		private ListPanel List;
		private Button ButtonNG;
		private Button ButtonOK;
		private Label Header;
		private LayoutOrientation _currentLayoutOrientation;

		/// <summary>
		/// Rows keyed by list index, added only when OnUpdateItem first handles that index; an
		/// index keeps the first row object recorded for it, and GetCheckProduct sees only rows
		/// recorded here.
		/// </summary>
		private Dictionary<int, ListItem> mItem;
		/// <summary>
		/// Product for each list index 0..Count-1, in the same order as purchase.ProductList.
		/// </summary>
		private Dictionary<int, InAppPurchaseProduct> mProduct;

		private void InitializeWidget()
		{
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Creates and styles all five widgets before SetWidgetLayout positions them, so the layout
		/// call must come after every widget exists.
		/// </summary>
		private void InitializeWidget (LayoutOrientation orientation)
		{
			// Create "ImageBox" widget
			this.ImageBox = new ImageBox ();
			this.ImageBox.Name = "ImageBox";

			// Create "List" widget
			this.List = new ListPanel();
			this.List.Name = "List";

			// Create "ButtonNG" widget
			this.ButtonNG = new Button ();
			this.ButtonNG.Name = "ButtonNG";

			// Create "ButtonOK" widget
			this.ButtonOK = new Button ();
			this.ButtonOK.Name = "ButtonOK";

			// Create "Header" widget
			this.Header = new Label ();
			this.Header.Name = "Header";

			// Initialize child widgets of this dialog

			// Initialize widget "ImageBox"
			this.ImageBox.Image = new ImageAsset("/Application/assets/obi.png");

			// Initialize widget "List"
			this.List.ScrollBarVisibility = ScrollBarVisibility.ScrollingVisible;
			this.List.ShowSection = false;
			this.List.ShowEmptySection = false;
			// This creator is replaced by OnCreatorItem in the constructor, which also installs
			// the row updater.
			this.List.SetListItemCreator(new ListItemCreator(ListItem.Creator));

			// Initialize widget "ButtonNG"
			this.ButtonNG.TextColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);
			this.ButtonNG.TextFont = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			this.ButtonNG.Style = ButtonStyle.Custom;
			this.ButtonNG.CustomImage = new CustomButtonImageSettings (){ 
				BackgroundNormalImage = new ImageAsset("/Application/assets/dialog_bottom_normal.png"),
					BackgroundPressedImage = new ImageAsset("/Application/assets/dialog_bottom_press.png"),
					BackgroundDisabledImage = new ImageAsset("/Application/assets/dialog_bottom_disabled.png"), 
					BackgroundNinePatchMargin = new NinePatchMargin(34, 14, 34, 14), 
			};

			// Initialize widget "ButtonOK"
			this.ButtonOK.TextColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);
			this.ButtonOK.TextFont = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			this.ButtonOK.Style = ButtonStyle.Custom;
			this.ButtonOK.CustomImage = new CustomButtonImageSettings (){ 
				BackgroundNormalImage = new ImageAsset("/Application/assets/dialog_bottom_normal.png"),
					BackgroundPressedImage = new ImageAsset("/Application/assets/dialog_bottom_press.png"),
					BackgroundDisabledImage = new ImageAsset("/Application/assets/dialog_bottom_disabled.png"), 
					BackgroundNinePatchMargin = new NinePatchMargin(34, 14, 34, 14), 
			};
			this.ButtonOK.BackgroundFilterColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);

			// Initialize widget "Header"
			this.Header.TextColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);
			this.Header.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			this.Header.LineBreak = LineBreak.Character;
			this.Header.HorizontalAlignment = HorizontalAlignment.Center;

			// Initialize this dialog
			this.BackgroundStyle = DialogBackgroundStyle.Custom;
			this.CustomBackgroundImage = new ImageAsset("/Application/assets/white_bg.png");
			this.CustomBackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0);
			this.CustomBackgroundColor = new UIColor (0.0f, 0.0f, 0.0f, 0.0f);
			this.BackgroundFilterColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);

			// Add child widgets to this dialog
			this.AddChildLast(this.ImageBox);
			this.AddChildLast(this.List);
			this.AddChildLast(this.ButtonNG);
			this.AddChildLast(this.ButtonOK);
			this.AddChildLast(this.Header);

			this.ShowEffect = new BunjeeJumpEffect ();
			this.HideEffect = new TiltDropEffect ();

			this.SetWidgetLayout (orientation);
			this.UpdateLanguage ();
		}

		/// <summary>
		/// Vertical gives a fixed 480x480 dialog with no anchors; any other orientation gives the
		/// 480x465 landscape layout. The orientation is stored for onShowing and onShown.
		/// </summary>
		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			switch (orientation) {
			case LayoutOrientation.Vertical: {
				
					// Transform setting of this dialog for portrait
					this.SetPosition (0.0f, 0.0f);
					this.SetSize (480.0f, 480.0f);
					this.Anchors = Anchors.None;

					// Transform setting of child widgets of this dialog for portrait

					// Transform "ImageBox" widget for portrait
					this.ImageBox.SetPosition (63.0f, 20.0f);
					this.ImageBox.SetSize (200.0f, 200.0f);
					this.ImageBox.Anchors = Anchors.None;
					this.ImageBox.Visible = true;

					// Transform "List" widget for portrait
					this.List.SetPosition (-250.0f, 0.0f);
					// The list spans x from -250 to 604, wider than the 480-wide dialog on both
					// sides.
					this.List.SetSize (854.0f, 400.0f);
					this.List.Anchors = Anchors.None;
					this.List.Visible = true;

					// Transform "ButtonNG" widget for portrait
					this.ButtonNG.SetPosition (20.0f, 399.0f);
					this.ButtonNG.SetSize (214.0f, 56.0f);
					this.ButtonNG.Anchors = Anchors.None;
					this.ButtonNG.Visible = true;

					// Transform "ButtonOK" widget for portrait
					this.ButtonOK.SetPosition (246.0f, 399.0f);
					this.ButtonOK.SetSize (214.0f, 56.0f);
					this.ButtonOK.Anchors = Anchors.None;
					this.ButtonOK.Visible = true;

					// Transform "Header" widget for portrait
					this.Header.SetPosition (116.0f, 51.0f);
					this.Header.SetSize (214.0f, 36.0f);
					this.Header.Anchors = Anchors.None;
					this.Header.Visible = true;
					break;
				}

			default: {
					
					// Transform setting of this dialog for landscape
					this.SetPosition (0.0f, 0.0f);
					this.SetSize (480.0f, 465.0f);
					this.Anchors = Anchors.None;

					// Transform setting of child widgets of this dialog for landscape

					// Transform "ImageBox" widget for landscape
					this.ImageBox.SetPosition (0.0f, 0.0f);
					this.ImageBox.SetSize (480.0f, 65.0f);
					this.ImageBox.Anchors = Anchors.Top | Anchors.Height | Anchors.Left | Anchors.Right;
					this.ImageBox.Visible = true;

					// Transform "List" widget for landscape
					this.List.SetPosition (0.0f, 65.0f);
					this.List.SetSize (480.0f, 340.0f);
					this.List.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Right | Anchors.Left;
					this.List.Visible = true;

					// Transform "ButtonNG" widget for landscape
					this.ButtonNG.SetPosition (0.0f, 405.0f);
					// The two 240-wide buttons split the 480 width in half, NG on the left and OK
					// on the right.
					this.ButtonNG.SetSize (240.0f, 60.0f);
					this.ButtonNG.Anchors = Anchors.Left | Anchors.Height | Anchors.Bottom;
					this.ButtonNG.Visible = true;

					// Transform "ButtonOK" widget for landscape
					this.ButtonOK.SetPosition (240.0f, 405.0f);
					this.ButtonOK.SetSize (240.0f, 60.0f);
					this.ButtonOK.Anchors = Anchors.Right | Anchors.Height | Anchors.Bottom;
					this.ButtonOK.Visible = true;

					// Transform "Header" widget for landscape
					this.Header.SetPosition (0.0f, 16.0f);
					this.Header.SetSize (479.0f, 40.0f);
					this.Header.Anchors = Anchors.Left | Anchors.Top | Anchors.Height | Anchors.Right;
					this.Header.Visible = true;
					break;
				}
			}

			this._currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage ()
		{
		}

		private void onShowing (object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation) {
			case LayoutOrientation.Vertical: {
					break;
				}

			default:
				break;
			}
		}

		private void onShown (object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation) {
			case LayoutOrientation.Vertical: {
					break;
				}

			default:
				break;
			}
		}

		/// <summary>
		/// Lays out in landscape first, then overrides the width with 80% of the graphics context
		/// width, truncated (960 gives 768). The height is capped at the context height.
		/// </summary>
		public AddonDialog (InAppPurchaseDialog purchase) : base (null, null)
		{
			InitializeWidget();
			this.Width = (int)(DalvitixGraphicsContext.Width * 0.8);
			this.Height = Math.Min(this.Height, DalvitixGraphicsContext.Height);

			this.mItem = new Dictionary<int, ListItem>();
			this.mProduct = new Dictionary<int, InAppPurchaseProduct>();
			// The map key equals the position in ProductList, so list row i shows product i.
			for(var i = 0; i < purchase.ProductList.Count; i++){
				this.mProduct.Add(i, purchase.ProductList[i]);
			}

			this.List.SetListItemCreator(OnCreatorItem); 
			this.List.SetListItemUpdater(OnUpdateItem);
			// One section holding one row per product; with no products the list is empty and OK
			// stays disabled.
			this.List.Sections = new ListSectionCollection () { 
				new ListSection ("Section", this.mProduct.Count), 
			};

			// Stays disabled until a checkbox change finds at least one selectable checked row.
			this.ButtonOK.Enabled = false;
		}

		/// <summary>
		/// Runs every frame, so the list is hidden for exactly as long as either effect is playing
		/// and reappears afterwards.
		/// </summary>
		protected override void OnUpdate (float elapsedTime)
		{
			base.OnUpdate(elapsedTime);
			if(this.ShowEffect.Playing || this.HideEffect.Playing)
			{
				this.List.Visible = false;
			}
			else
			{
				this.List.Visible = true;
			}
		}

		public bool IsEffectPlaying
		{
			get{ return this.ShowEffect.Playing || this.HideEffect.Playing; }
		}

		public Button NG
		{
			get{ return this.ButtonNG; }
		}

		public Button OK
		{
			get{ return this.ButtonOK; }
		}

		public void SetText(string title, string ng, string ok)
		{
			this.Header.Text = title;
			this.ButtonNG.Text = ng;
			this.ButtonOK.Text = ok;
		}

		/// <summary>
		/// Each new row gets a handler that recounts the checked rows through GetCheckProduct on
		/// every checkbox change; OK is enabled only when that count is above zero.
		/// </summary>
		public ListPanelItem OnCreatorItem()
		{
			var item = new ListItem();
			item.CheckBoxFlag.CheckedChanged += (object sender, TouchEventArgs e) => {
				if(0 < this.GetCheckProduct().Count){
					ButtonOK.Enabled = true;
				}else{
					ButtonOK.Enabled = false;
				}
			};
			return item;
		}

		/// <summary>
		/// Fills a recycled or new row for temp.Index. The PurchaseScreen arrays must hold an entry
		/// for every product index, because the same index is used to read them.
		/// </summary>
		private void OnUpdateItem(ListPanelItem item)
		{
			var temp = item as ListItem;
			temp.SetImageAsset(PurchaseScreen.mImageAd[temp.Index]);
			if(!this.mItem.ContainsKey(temp.Index)){
				this.mItem.Add(temp.Index, temp);
			}

			InAppPurchaseProduct product = this.mProduct[temp.Index];
			// Products whose ticket is valid show a checked but disabled box. GetCheckProduct
			// requires Enabled, so these rows are never returned.
			if(product.IsTicketValid){
				temp.CheckBoxFlag.Enabled = false;
				temp.CheckBoxFlag.Checked = true;
			} else {
				// Any refresh of a row for an unowned product clears its check.
				temp.CheckBoxFlag.Checked = false;
			}

			temp.LabelStage.Text = product.Name;
			if(LanguageManager.IsJapanese()) {
				temp.LabelInfo.Text = PurchaseScreen.mItemInfoJa[temp.Index];
			}
			else {
				temp.LabelInfo.Text = PurchaseScreen.mItemInfoEn[temp.Index];
			}
			temp.LabelPrice.Text = product.Price;

			// Product holds the label that GetCheckProduct returns for this row.
			temp.Product = product.Label;
		}

		/// <summary>
		/// Returns the labels of rows that are both enabled and checked, in mItem's enumeration
		/// order rather than list order. The list is empty when nothing qualifies.
		/// </summary>
		public List<string> GetCheckProduct()
		{
			List<string> list = new List<string>();

			foreach(var l in this.mItem.Values)
			{
				if(l.CheckBoxFlag.Enabled && l.CheckBoxFlag.Checked)
				{
					list.Add(l.Product);
				}
			}

			return list;
		}
	}
}
