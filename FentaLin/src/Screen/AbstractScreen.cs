/*
 * Base for screens held in the framework list, which calls Update and Render every frame and
 * Dispose on shutdown.
 */
using System;

namespace FentaLin.Screen
{
	public abstract class AbstractScreen : IDisposable
	{
		private readonly string mName;
		public string Name { get { return this.mName; } }

		public AbstractScreen(string name) { this.mName = name; }

		public abstract void Dispose();
		public abstract void Update();
		public abstract void Render();
	}
}
