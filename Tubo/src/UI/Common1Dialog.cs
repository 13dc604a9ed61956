/*
 * Builds a one-button message dialog with a title label, a top-aligned message label, and an OK
 * button. The constructor lays out the widgets in landscape form and shrinks the dialog if it is
 * larger than the graphics context. Callers fill the three texts with SetText and reach the button
 * through OK. IsEffectPlaying reports whether the show or hide effect is running.
 */
namespace Tubo.UI
{
	using System;
	using System.Linq;
	using Sce.PlayStation.Core;
	using Sce.PlayStation.Core.Imaging;
	using Sce.PlayStation.HighLevel.UI;
	using Sce.PlayStation.Core.Graphics;
	using Sce.PlayStation.Core.Environment;
	using FentaLin.Graphics;

	public class Common1Dialog : Dialog
	{
		private Label Header;
		private Label Message;
		private Button ButtonOK;
		private LayoutOrientation _currentLayoutOrientation;

		private void InitializeWidget()
		{
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Creates and styles the three widgets, then uses the dialog_bg background and the
		/// bounce-in and tilt-drop effects. Positions are applied last by SetWidgetLayout, which
		/// needs every widget to exist.
		/// </summary>
		private void InitializeWidget (LayoutOrientation orientation)
		{
			// Create "Header" widget
			this.Header = new Label ();
			this.Header.Name = "Header";

			// Create "Message" widget
			this.Message = new Label ();
			this.Message.Name = "Message";

			// Create "ButtonOK" widget
			this.ButtonOK = new Button ();
			this.ButtonOK.Name = "ButtonOK";

			// Initialize child widgets of this dialog

			// Initialize widget "Header"
			this.Header.TextColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);
			this.Header.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			this.Header.LineBreak = LineBreak.Character;
			this.Header.HorizontalAlignment = HorizontalAlignment.Center;

			// Initialize widget "Message"
			this.Message.TextColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);
			this.Message.Font = new UIFont (FontAlias.System, 25, FontStyle.Regular);
			this.Message.LineBreak = LineBreak.Character;
			this.Message.HorizontalAlignment = HorizontalAlignment.Center;
			// Top alignment keeps the first line of a long, character-wrapped message at the top
			// of its box.
			this.Message.VerticalAlignment = VerticalAlignment.Top;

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

			// Initialize this dialog
			this.BackgroundStyle = DialogBackgroundStyle.Custom;
			this.CustomBackgroundImage = new ImageAsset("/Application/assets/dialog_bg.png");
			this.CustomBackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0);
			this.CustomBackgroundColor = new UIColor (0.0f, 0.0f, 0.0f, 0.0f);
			this.BackgroundFilterColor = new UIColor (1.0f, 1.0f, 1.0f, 1.0f);

			// Add child widgets to this dialog
			this.AddChildLast(this.Header);
			this.AddChildLast(this.Message);
			this.AddChildLast(this.ButtonOK);

			this.ShowEffect = new BunjeeJumpEffect ();
			this.HideEffect = new TiltDropEffect ();

			this.SetWidgetLayout (orientation);
			this.UpdateLanguage ();
		}

		/// <summary>
		/// Vertical gives fixed positions with no dialog anchors; any other orientation uses the
		/// landscape layout. Both layouts are 480x480, and the orientation is stored for onShowing
		/// and onShown.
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

					// Transform "Header" widget for portrait
					this.Header.SetPosition (116.0f, 51.0f);
					this.Header.SetSize (214.0f, 36.0f);
					this.Header.Anchors = Anchors.None;
					this.Header.Visible = true;

					// Transform "Message" widget for portrait
					this.Message.SetPosition (57.0f, 140.0f);
					this.Message.SetSize (214.0f, 36.0f);
					this.Message.Anchors = Anchors.None;
					this.Message.Visible = true;

					// Transform "ButtonOK" widget for portrait
					this.ButtonOK.SetPosition (20.0f, 399.0f);
					this.ButtonOK.SetSize (214.0f, 56.0f);
					this.ButtonOK.Anchors = Anchors.None;
					this.ButtonOK.Visible = true;
					break;
				}

			default: {
					
					// Transform setting of this dialog for landscape
					this.SetPosition (0.0f, 0.0f);
					this.SetSize (480.0f, 480.0f);
					this.Anchors = Anchors.None;

					// Transform setting of child widgets of this dialog for landscape

					// Transform "Header" widget for landscape
					this.Header.SetPosition (20.0f, 130.0f);
					// Header and message both use a 20-pixel margin on each side: 20 + 440 + 20 =
					// 480.
					this.Header.SetSize (440.0f, 40.0f);
					this.Header.Anchors = Anchors.Left | Anchors.Top | Anchors.Height | Anchors.Right;
					this.Header.Visible = true;

					// Transform "Message" widget for landscape
					this.Message.SetPosition (20.0f, 180.0f);
					// The message box runs from y 180 to 360, below the header band of 130 to 170.
					this.Message.SetSize (440.0f, 180.0f);
					this.Message.Anchors = Anchors.None;
					this.Message.Visible = true;

					// Transform "ButtonOK" widget for landscape
					this.ButtonOK.SetPosition (140.0f, 400.0f);
					this.ButtonOK.SetSize (200.0f, 60.0f);
					this.ButtonOK.Anchors = Anchors.Height | Anchors.Bottom;
					this.ButtonOK.Visible = true;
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
		/// Caps the 480x480 size at the graphics context size, so a smaller screen shrinks the
		/// dialog and a larger one leaves it at 480x480.
		/// </summary>
		public Common1Dialog () : base (null, null)
		{
			InitializeWidget();
			this.Width = Math.Min(this.Width, DalvitixGraphicsContext.Width);
			this.Height = Math.Min(this.Height, DalvitixGraphicsContext.Height);
		}

		/// <summary>
		/// True while either the show effect or the hide effect is still playing.
		/// </summary>
		public bool IsEffectPlaying
		{
			get{ return this.ShowEffect.Playing || this.HideEffect.Playing; }
		}

		public Button OK
		{
			get{ return this.ButtonOK; }
		}

		/// <summary>
		/// Sets the title, message and button captions together; each call overwrites all three.
		/// </summary>
		public void SetText(string title, string message, string ok)
		{
			this.Header.Text = title;
			this.Message.Text = message;
			this.ButtonOK.Text = ok;
		}
	}
}
