/*
 * Builds a two-button confirmation dialog with a header label, a message label and two buttons,
 * all styled with custom images, plus show and hide effects. The constructor builds the widgets in
 * the horizontal layout and then clamps the dialog size to the graphics context's width and
 * height. SetWidgetLayout positions the four existing widgets for an orientation and records it,
 * and onShowing and onShown switch on that recorded value. Callers fill all four texts through
 * SetText, reach the buttons through NG and OK, and can poll IsEffectPlaying to see whether either
 * effect is still running.
 */
using System;
using System.Linq;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.UI;

namespace Tubo.UI
{
	public class Common2Dialog : Dialog
	{
		/// <summary>
		/// The orientation last applied by SetWidgetLayout; it is written only there and read by
		/// the two event handlers.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		public Common2Dialog ()
			: base(null, null)
		{
			InitializeWidget();
			// This clamp must follow InitializeWidget, because the layout has just set the dialog
			// to 480x480. For example, a 400-unit-wide context gives a 400x480 dialog, while any
			// context of at least 480 leaves the size unchanged.
			Width = System.Math.Min(Width, FentaLin.Graphics.DalvitixGraphicsContext.Width);
			Height = System.Math.Min (Height, FentaLin.Graphics.DalvitixGraphicsContext.Height);
		}

		private Sce.PlayStation.HighLevel.UI.Label Header;
		private Sce.PlayStation.HighLevel.UI.Label Message;
		private Sce.PlayStation.HighLevel.UI.Button ButtonNG;
		private Sce.PlayStation.HighLevel.UI.Button ButtonOK;
		
		private void InitializeWidget()
		{
			// Horizontal is not the Vertical case, so it takes the default branch of
			// SetWidgetLayout.
			InitializeWidget (LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget(LayoutOrientation orientation)
		{
			Header = new Sce.PlayStation.HighLevel.UI.Label();
			Header.Name = "Header";		



			Message = new Sce.PlayStation.HighLevel.UI.Label();
			Message.Name = "Message";		



			ButtonNG = new Sce.PlayStation.HighLevel.UI.Button();
			ButtonNG.Name = "ButtonNG";		



			ButtonOK = new Sce.PlayStation.HighLevel.UI.Button();
			ButtonOK.Name = "ButtonOK";		



			Header.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor (1f, 1f, 1f, 1f); 
			Header.Font = new Sce.PlayStation.HighLevel.UI.UIFont (Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular); 
			Header.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character; 
			Header.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center; 

			Message.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor (1f, 1f, 1f, 1f); 
			Message.Font = new Sce.PlayStation.HighLevel.UI.UIFont (Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular); 
			Message.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character; 
			Message.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center; 
			Message.VerticalAlignment = Sce.PlayStation.HighLevel.UI.VerticalAlignment.Top; 

			ButtonNG.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor (1f, 1f, 1f, 1f); 
			ButtonNG.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont (Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular); 
			// Both buttons share the same three background images, one each for normal, pressed
			// and disabled. The nine-patch margin of 34 left and right and 14 top and bottom keeps
			// those edges unstretched when a button is resized.
			ButtonNG.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom; { Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings settings = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings (); settings.BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset ("/Application/assets/dialog_bottom_normal.png"); settings.BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset ("/Application/assets/dialog_bottom_press.png"); settings.BackgroundDisabledImage = new Sce.PlayStation.HighLevel.UI.ImageAsset ("/Application/assets/dialog_bottom_disabled.png"); settings.BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin ( 34,  14,  34,  14); ButtonNG.CustomImage = settings; } 

			ButtonOK.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor (1f, 1f, 1f, 1f); 
			ButtonOK.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont (Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular); 
			ButtonOK.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom; { Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings settings = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings (); settings.BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset ("/Application/assets/dialog_bottom_normal.png"); settings.BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset ("/Application/assets/dialog_bottom_press.png"); settings.BackgroundDisabledImage = new Sce.PlayStation.HighLevel.UI.ImageAsset ("/Application/assets/dialog_bottom_disabled.png"); settings.BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin ( 34,  14,  34,  14); ButtonOK.CustomImage = settings; } 
	

			
			BackgroundStyle = Sce.PlayStation.HighLevel.UI.DialogBackgroundStyle.Custom; 
			CustomBackgroundImage = new Sce.PlayStation.HighLevel.UI.ImageAsset ("/Application/assets/dialog_bg.png"); 
			// A zero margin means the whole background image is stretched as one piece to fit the
			// dialog.
			CustomBackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin ( 0,  0,  0,  0); 
			CustomBackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor (0f, 0f, 0f, 0f); 
			BackgroundFilterColor = new Sce.PlayStation.HighLevel.UI.UIColor (1f, 1f, 1f, 1f); 
		


        	AddChildLast(Header); 





        	AddChildLast(Message); 





        	AddChildLast(ButtonNG); 





        	AddChildLast(ButtonOK); 


			
            // IsEffectPlaying reads both effects without a null check, so neither may be set to
            // null while it can be called.
            ShowEffect = new BunjeeJumpEffect();
            HideEffect = new TiltDropEffect();
            


			
			// Layout comes last because SetWidgetLayout dereferences all four widgets, so they
			// must already exist; UpdateLanguage has an empty body.
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}
		
		/// <summary>
		/// Any orientation other than Vertical takes the default horizontal layout, and the dialog
		/// is 480x480 either way. The method only moves and resizes widgets and never creates them,
		/// so it may run again later, but only after InitializeWidget.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation) {
			case LayoutOrientation.Vertical:
			
			// Common (2)
			
			SetPosition(0.0f, 0.0f); 
			SetSize(480f, 480f); 
			Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			
			Header.SetPosition(116f, 51f); 
			Header.SetSize(214f, 36f); 
			Header.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			Header.Visible = true; 

			Message.SetPosition(57f, 140f); 
			Message.SetSize(214f, 36f); 
			Message.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			Message.Visible = true; 

			ButtonNG.SetPosition(20f, 399f); 
			ButtonNG.SetSize(214f, 56f); 
			ButtonNG.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			ButtonNG.Visible = true; 

			ButtonOK.SetPosition(246f, 399f); 
			ButtonOK.SetSize(214f, 56f); 
			ButtonOK.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			ButtonOK.Visible = true; 
			break;default:
			// Common (2)
			
			SetPosition(0.0f, 0.0f); 
			SetSize(480f, 480f); 
			Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			
			// The header spans x 20 to 460, leaving a 20-unit margin on each side of the 480
			// width; its Left and Right anchors let it stretch with the dialog's width.
			Header.SetPosition(20f, 130f); 
			Header.SetSize(440f, 40f); 
			Header.Anchors = (Sce.PlayStation.HighLevel.UI.Anchors.Top | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Left | Sce.PlayStation.HighLevel.UI.Anchors.Right); 
			Header.Visible = true; 

			// The message occupies y 180 to 360, which leaves a 40-unit gap above the buttons at y
			// 400.
			Message.SetPosition(20f, 180f); 
			Message.SetSize(440f, 180f); 
			Message.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None; 
			Message.Visible = true; 

			// NG covers x 30 to 230 and OK covers x 250 to 450, a 20-unit gap between them; both
			// end at y 460, 20 units above the dialog's bottom edge.
			ButtonNG.SetPosition(30f, 400f); 
			ButtonNG.SetSize(200f, 60f); 
			ButtonNG.Anchors = (Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height); 
			ButtonNG.Visible = true; 

			ButtonOK.SetPosition(250f, 400f); 
			ButtonOK.SetSize(200f, 60f); 
			ButtonOK.Anchors = (Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height); 
			ButtonOK.Visible = true; 
			break;}
			// The orientation is recorded only after the switch has run, whichever branch it took.
			_currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage()
		{
		}
		

		/// <summary>
		/// Both branches of this switch are empty, so the handler does the same nothing for either
		/// orientation.
		/// </summary>
		private void onShowing(object sender, System.EventArgs e)
		{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:break;
			default:
			break;}
}

private void onShown(object sender, System.EventArgs e)
{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:break;
			default:
			break;}
}

		/// <summary>
		/// True while either the show or the hide effect is still running.
		/// </summary>
		public bool IsEffectPlaying {
			get {
				return ShowEffect.Playing || HideEffect.Playing;
			}
		}
		
		/// <summary>
		/// NG is the left-hand button and OK is the right-hand one in both layouts.
		/// </summary>
		public Button NG {
			get {
				return ButtonNG;
			}
		}
		
		public Button OK {
			get {
				return ButtonOK;
			}
		}
		
		/// <summary>
		/// The parameters map in order to the header, the message, the left (NG) button and the
		/// right (OK) button.
		/// </summary>
		public void SetText(string title, string message, string ng, string ok)
		{
			Header.Text = title;
			Message.Text = message;
			ButtonNG.Text = ng;
			ButtonOK.Text = ok;
		}
	}
}
