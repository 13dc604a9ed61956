// Stand-in for the PlayStation Mobile runtime: Sce.PlayStation.HighLevel.UI. Widgets keep what is
// set on them; a shown dialog is centred on the 960x544 screen. UISystem.Update routes a touch
// released inside an enabled Button or CheckBox, and UISystem.Render puts the texts, buttons and
// check boxes of each shown dialog into the frame line of the recording screen.
using System;
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.HighLevel.UI
{
	public enum LayoutOrientation { Horizontal, Vertical }
	public enum LineBreak { Character }
	public enum HorizontalAlignment { Left, Center, Right }
	public enum VerticalAlignment { Top, Middle, Bottom }
	public enum ButtonStyle { Default, Custom }
	public enum DialogBackgroundStyle { Default, Custom }
	public enum ScrollBarVisibility { ScrollingVisible }
	public enum ImageScaleType { Stretch }
	[Flags]
	public enum Anchors { None = 0, Top = 1, Bottom = 2, Height = 4, Left = 8, Right = 16, Width = 32 }

	public struct UIColor
	{
		public float R, G, B, A;
		public UIColor(float r, float g, float b, float a) { R = r; G = g; B = b; A = a; }
	}

	public class UIFont
	{
		/// <summary>
		/// Alias and style are dropped here; the runtime's font keeps them.
		/// </summary>
		public UIFont(FontAlias alias, int size, FontStyle style) { Size = size; }
		public int Size { get; private set; }
	}

	public struct NinePatchMargin
	{
		public int Left, Top, Right, Bottom;
		public NinePatchMargin(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	}

	public class ImageAsset
	{
		public string Path { get; private set; }
		public ImageAsset(string path)
		{
			// Only the file's existence is checked; no image is loaded, unlike the runtime's
			// asset.
			if (!File.Exists(path)) { throw new FileNotFoundException("File not found.", path); }
			Path = path;
		}
	}

	public class CustomButtonImageSettings
	{
		public ImageAsset BackgroundNormalImage { get; set; }
		public ImageAsset BackgroundPressedImage { get; set; }
		public ImageAsset BackgroundDisabledImage { get; set; }
		public NinePatchMargin BackgroundNinePatchMargin { get; set; }
	}

	public class TouchEventArgs : EventArgs { }

	/// <summary>Effects are never Playing here.</summary>
	public class Effect
	{
		public bool Playing { get { return false; } }
	}
	public class BunjeeJumpEffect : Effect { }
	public class TiltDropEffect : Effect { }

	public class Widget : IDisposable
	{
		private List<Widget> mChildren = new List<Widget>();
		public string Name { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
		public bool Visible { get; set; }
		public bool Enabled { get; set; }
		public Anchors Anchors { get; set; }
		public UIColor BackgroundColor { get; set; }
		public Widget Parent { get; private set; }
		internal IList<Widget> Children { get { return mChildren; } }

		public Widget() { Visible = true; Enabled = true; }
		public void SetPosition(float x, float y) { X = x; Y = y; }
		public void SetSize(float w, float h) { Width = w; Height = h; }
		public void AddChildLast(Widget child) { child.Parent = this; mChildren.Add(child); }
		public virtual void Dispose() { }

		internal float ScreenX { get { return (Parent == null) ? X : Parent.ScreenX + X; } }
		internal float ScreenY { get { return (Parent == null) ? Y : Parent.ScreenY + Y; } }
		internal string Rect { get { return (int)ScreenX + "," + (int)ScreenY + "," + (int)Width + "x" + (int)Height; } }

		internal bool Contains(float x, float y)
		{
			return ScreenX <= x && x < ScreenX + Width && ScreenY <= y && y < ScreenY + Height;
		}

		/// <summary>The entry of the frame line for this widget, or null.</summary>
		internal virtual string Describe() { return null; }

		/// <summary>Called on a touch released inside; true when the widget takes it.</summary>
		internal virtual bool Touched() { return false; }

		internal IEnumerable<Widget> Shown()
		{
			if (!Visible) { yield break; }
			yield return this;
			foreach (Widget child in mChildren) { foreach (Widget w in child.Shown()) { yield return w; } }
		}

		internal static string Quote(string text)
		{
			return "\"" + (text ?? "").Replace("\n", "\\n") + "\"";
		}
	}

	public class Label : Widget
	{
		public string Text { get; set; }
		public UIColor TextColor { get; set; }
		public UIFont Font { get; set; }
		public LineBreak LineBreak { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public VerticalAlignment VerticalAlignment { get; set; }
		internal override string Describe() { return string.IsNullOrEmpty(Text) ? null : Quote(Text); }
	}

	public class Button : Widget
	{
		public string Text { get; set; }
		public UIColor TextColor { get; set; }
		public UIFont TextFont { get; set; }
		public ButtonStyle Style { get; set; }
		public CustomButtonImageSettings CustomImage { get; set; }
		public UIColor BackgroundFilterColor { get; set; }
		public event EventHandler<TouchEventArgs> ButtonAction;

		internal override string Describe() { return "button " + Quote(Text) + " " + Rect + (Enabled ? "" : " disabled"); }

		internal override bool Touched()
		{
			if (ButtonAction != null) { ButtonAction(this, new TouchEventArgs()); }
			return true;
		}
	}

	public class CheckBox : Widget
	{
		public bool Checked { get; set; }
		public event EventHandler<TouchEventArgs> CheckedChanged;

		internal override string Describe() { return "check " + Rect + (Checked ? " on" : " off") + (Enabled ? "" : " disabled"); }

		internal override bool Touched()
		{
			Checked = !Checked;
			if (CheckedChanged != null) { CheckedChanged(this, new TouchEventArgs()); }
			return true;
		}
	}

	public class ImageBox : Widget
	{
		public ImageAsset Image { get; set; }
		public ImageScaleType ImageScaleType { get; set; }
		internal override string Describe() { return (Image == null) ? null : System.IO.Path.GetFileName(Image.Path); }
	}

	public class ListPanelItem : Widget
	{
		public int Index { get; set; }
	}

	public delegate ListPanelItem ListItemCreator();
	public delegate void ListItemUpdater(ListPanelItem item);

	public class ListSection
	{
		public string Title { get; private set; }
		public int ItemCount { get; private set; }
		public ListSection(string title, int itemCount) { Title = title; ItemCount = itemCount; }
	}

	public class ListSectionCollection : List<ListSection> { }

	public class ListPanel : Widget
	{
		private ListItemCreator mCreator;
		private ListItemUpdater mUpdater;
		private ListSectionCollection mSections;
		public ScrollBarVisibility ScrollBarVisibility { get; set; }
		public bool ShowSection { get; set; }
		public bool ShowEmptySection { get; set; }

		public void SetListItemCreator(ListItemCreator creator) { mCreator = creator; }
		public void SetListItemUpdater(ListItemUpdater updater) { mUpdater = updater; }

		/// <summary>Builds one item a row with the creator and stacks the rows by their height.</summary>
		public ListSectionCollection Sections
		{
			get { return mSections; }
			set
			{
				mSections = value;
				// Every row is built at once and stacked from 0; section titles take no row and
				// ShowSection is ignored.
				Children.Clear();
				float y = 0.0f;
				int index = 0;
				foreach (ListSection section in value)
				{
					for (int i = 0; i < section.ItemCount; i++)
					{
						ListPanelItem item = mCreator();
						item.Index = index++;
						if (mUpdater != null) { mUpdater(item); }
						item.SetPosition(0.0f, y);
						y += item.Height;
						AddChildLast(item);
					}
				}
			}
		}
	}

	public class Dialog : Widget
	{
		public DialogBackgroundStyle BackgroundStyle { get; set; }
		public ImageAsset CustomBackgroundImage { get; set; }
		public NinePatchMargin CustomBackgroundNinePatchMargin { get; set; }
		public UIColor CustomBackgroundColor { get; set; }
		public UIColor BackgroundFilterColor { get; set; }
		public Effect ShowEffect { get; set; }
		public Effect HideEffect { get; set; }

		/// <summary>
		/// Both widgets are dropped, unlike the runtime: the dialog's content here is only what
		/// AddChildLast adds.
		/// </summary>
		public Dialog(Widget contentWidget, Widget backgroundWidget) { }

		public void Show()
		{
			// Any position set earlier is overwritten, no ShowEffect plays, and showing a shown
			// dialog again moves it to the top.
			SetPosition((960 - Width) / 2, (544 - Height) / 2);
			UISystem.sShown.Remove(this);
			UISystem.sShown.Add(this);
		}

		public void Hide()
		{
			// Removal is at once; no HideEffect plays.
			UISystem.sShown.Remove(this);
		}

		protected virtual void OnUpdate(float elapsedTime) { }

		internal void Update(float elapsedTime) { OnUpdate(elapsedTime); }
	}

	public static class UISystem
	{
		internal static List<Dialog> sShown = new List<Dialog>();

		public static void Initialize(GraphicsContext graphics)
		{
			sShown.Clear();
		}

		public static void Update(List<TouchData> touches)
		{
			// Each OnUpdate gets a fixed 1/30 second, whatever time has passed.
			foreach (Dialog dialog in sShown.ToArray()) { dialog.Update(1.0f / 30.0f); }
			foreach (TouchData touch in touches)
			{
				// Only a release acts here: down and move touches press, drag and scroll nothing,
				// and the first widget taking a release ends the update, dropping later touches.
				if (touch.Status != TouchStatus.Up) { continue; }
				float x = (touch.X + 0.5f) * 960.0f, y = (touch.Y + 0.5f) * 544.0f;
				// The dialog shown last is on top and takes the touch.
				for (int i = sShown.Count - 1; 0 <= i; i--)
				{
					foreach (Widget widget in sShown[i].Shown())
					{
						if (widget.Enabled && widget.Contains(x, y) && widget.Touched()) { return; }
					}
				}
			}
		}

		public static void Render()
		{
			foreach (Dialog dialog in sShown)
			{
				List<string> items = new List<string>();
				foreach (Widget widget in dialog.Shown())
				{
					string item = widget.Describe();
					if (item != null) { items.Add(item); }
				}
				GraphicsContext.Record("dialog[" + string.Join(" ", items) + "]");
			}
		}
	}
}
