/*
 * Builds one row of a list panel, holding a checkbox, three text labels (Stage, Price and Info)
 * and an image box, using the horizontal layout by default. Creator serves as a factory that
 * returns each new row typed as ListPanelItem. Callers fill a row through the exposed checkbox and
 * label accessors and through SetImageAsset, and they can tag it with the Product string, which
 * the row itself never reads. The orientation recorded by SetWidgetLayout is read by the two
 * effect methods, whose switch branches are empty.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.UI;

namespace Tubo.UI
{
	public class ListItem : ListPanelItem
	{
		/// <summary>
		/// Written only by SetWidgetLayout and read by InitializeDefaultEffect and
		/// StartDefaultEffect.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		public ListItem ()
		{
			InitializeWidget();
		}
		
		// declare widget
		
		private Sce.PlayStation.HighLevel.UI.CheckBox Check;
		private Sce.PlayStation.HighLevel.UI.Label Stage;
		private Sce.PlayStation.HighLevel.UI.Label Price;
		private Sce.PlayStation.HighLevel.UI.ImageBox ImageBox;
		private Sce.PlayStation.HighLevel.UI.Label Info;

		private void InitializeWidget()
		{
			InitializeWidget (LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget(LayoutOrientation orientation)
		{
			Check = new Sce.PlayStation.HighLevel.UI.CheckBox();
			Check.Name = "Check";		



			Stage = new Sce.PlayStation.HighLevel.UI.Label();
			Stage.Name = "Stage";		



			Price = new Sce.PlayStation.HighLevel.UI.Label();
			Price.Name = "Price";		



			ImageBox = new Sce.PlayStation.HighLevel.UI.ImageBox();
			ImageBox.Name = "ImageBox";		



			Info = new Sce.PlayStation.HighLevel.UI.Label();
			Info.Name = "Info";		



			// Stage, Price and Info share the same text color and the same size-25 system font;
			// only Price is right-aligned.
			Stage.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor (0.6980392f, 0.1725490f, 0.4078431f, 1f); 
			Stage.Font = new Sce.PlayStation.HighLevel.UI.UIFont (Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular); 
			Stage.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character; 

			Price.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor (0.6980392f, 0.1725490f, 0.4078431f, 1f); 
			Price.Font = new Sce.PlayStation.HighLevel.UI.UIFont (Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular); 
			Price.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character; 
			Price.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Right; 

			// The row starts with no image until SetImageAsset is called. Stretch fills the whole
			// box, so in the horizontal layout any image is scaled to 100x68 whatever its aspect
			// ratio.
			ImageBox.Image = null; 
			ImageBox.ImageScaleType = Sce.PlayStation.HighLevel.UI.ImageScaleType.Stretch; 

			Info.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor (0.6980392f, 0.1725490f, 0.4078431f, 1f); 
			Info.Font = new Sce.PlayStation.HighLevel.UI.UIFont (Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular); 
			Info.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character; 
	

			
			BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor (1f, 1f, 1f, 1f); 
		


        	AddChildLast(Check); 





        	AddChildLast(Stage); 





        	AddChildLast(Price); 





        	AddChildLast(ImageBox); 





        	AddChildLast(Info); 


			
			// Layout runs after every widget exists and has been added, because SetWidgetLayout
			// dereferences each of them.
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}
		
		/// <summary>
		/// Any orientation other than Vertical takes the default branch, which sizes the row as a
		/// 480x68 strip. The method only repositions existing widgets.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation) {
			case LayoutOrientation.Vertical:
			
			// Width_544.0000(2)
			
			SetSize(544.0f, 960.0f); 
			Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			
			Check.SetPosition(0f, 0f); 
			Check.SetSize(56f, 56f); 
			Check.Anchors = (Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Width); 
			Check.Visible = true; 

			Stage.SetPosition(58f, 0f); 
			Stage.SetSize(214f, 36f); 
			Stage.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			Stage.Visible = true; 

			Price.SetPosition(266f, 0f); 
			Price.SetSize(214f, 36f); 
			Price.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			Price.Visible = true; 

			// In the vertical variant the image box starts at y -96, which places it 96 units
			// above the item's top edge.
			ImageBox.SetPosition(158f, -96f); 
			ImageBox.SetSize(200f, 200f); 
			ImageBox.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			ImageBox.Visible = true; 

			Info.SetPosition(58f, 0f); 
			Info.SetSize(214f, 36f); 
			Info.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			Info.Visible = true; 
			break;default:
			// Width_480.0000(2)
			
			SetSize(480.0f, 68.0f); 
			// The horizontal row is 480 wide and 68 tall.
			Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			
			// The checkbox is centered vertically: 6 above, plus 56 tall, plus 6 below, equals the
			// 68-unit row height.
			Check.SetPosition(16f, 6f); 
			Check.SetSize(56f, 56f); 
			Check.Anchors = (Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Left | Sce.PlayStation.HighLevel.UI.Anchors.Width); 
			Check.Visible = true; 

			// Stage sits on the top line (y 4 to 34) and Info on the bottom line (y 34 to 64).
			// Across the row, Stage covers x 90 to 280, Price covers 290 to 370 and the image
			// covers 380 to 480.
			Stage.SetPosition(90f, 4f); 
			Stage.SetSize(190f, 30f); 
			Stage.Anchors = (Sce.PlayStation.HighLevel.UI.Anchors.Top | Sce.PlayStation.HighLevel.UI.Anchors.Left | Sce.PlayStation.HighLevel.UI.Anchors.Right); 
			Stage.Visible = true; 

			Price.SetPosition(290f, 4f); 
			Price.SetSize(80f, 30f); 
			Price.Anchors = (Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width); 
			Price.Visible = true; 

			// The image sits flush with the right edge (380 + 100 = 480) and takes the full row
			// height.
			ImageBox.SetPosition(380f, 0f); 
			ImageBox.SetSize(100f, 68f); 
			ImageBox.Anchors = (Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width); 
			ImageBox.Visible = true; 

			Info.SetPosition(90f, 34f); 
			Info.SetSize(390f, 30f); 
			Info.Anchors = (Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Left | Sce.PlayStation.HighLevel.UI.Anchors.Right); 
			Info.Visible = true; 
			break;}
			_currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage()
		{
		}
		
		/// <summary>
		/// Both branches are empty, so this method has the same result for either orientation.
		/// </summary>
		public void InitializeDefaultEffect()
		{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:break;
			default:
			break;}
}

public void StartDefaultEffect()
{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:break;
			default:
			break;}
		}

		
		/// <summary>
		/// Returns a fresh row typed as the base ListPanelItem, so it fits wherever a factory for
		/// list panel items is expected.
		/// </summary>
		public static ListPanelItem Creator() {
			return new ListItem();
		}
		
	    public CheckBox CheckBoxFlag {
			get {
				return Check;
			}
		}
	    public Sce.PlayStation.HighLevel.UI.Label LabelStage {
			get {
				return Stage;
			}
		}
	    public Sce.PlayStation.HighLevel.UI.Label LabelInfo {
			get {
				return Info;
			}
		}
	    public Sce.PlayStation.HighLevel.UI.Label LabelPrice {
			get {
				return Price;
			}
		}
	    /// <summary>
	    /// A plain value stored for callers; nothing in this class reads it.
	    /// </summary>
	    public string Product {
			get;
			set;
		}

		/// <summary>
		/// Each call builds a new ImageAsset from the path and replaces whatever image the box held
		/// before.
		/// </summary>
		public void SetImageAsset(string path)
		{
			ImageBox.Image = new ImageAsset(path);
		}
	}
}
