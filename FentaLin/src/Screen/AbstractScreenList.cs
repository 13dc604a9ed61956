/*
 * A list of screens with lookup by Name, returning the first match or null, and insertion just
 * before an existing screen.
 */
using System;
using System.Collections.Generic;

namespace FentaLin.Screen
{
	public class AbstractScreenList : List<AbstractScreen>
	{
		// 指定した名前のスクリーンを返す
		public AbstractScreen Get (string name)
		{
			foreach (AbstractScreen s in this) {
				if (s.Name == name) {
					return s;
				}
			}
			return null;
		}

		// 指定した位置にスクリーンを挿入する
		public void AddPrev (AbstractScreen baseScreen, AbstractScreen newScreen)
		{
			int index = this.IndexOf(baseScreen);
			// Does nothing when baseScreen is not in the list.
			if (index != -1) {
				this.Insert(index, newScreen);
			}
		}
	}
}
