/*
 * Base game loop. A subclass creates the single instance by assigning mInstance. Run then calls
 * Initialize, repeats update, render and sleep until Abort clears mLoop, and finally calls
 * Terminate. Each frame polls system events and touch input, then runs the
 * UpdateBegin/Update/UpdateEnd and RenderBegin/Render/RenderEnd hooks. Each hook sits in its own
 * try, so a failure is logged and passed to Error without stopping the frame; buffers are swapped
 * afterwards. The default Update and Render walk the screen list in order.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;
using System.Threading;
using FentaLin.Graphics;
using FentaLin.Screen;
using System.Collections.Generic;
using FentaLin.Util;

namespace FentaLin
{
	public abstract class DalvitixFramework : IDisposable
	{
		protected static DalvitixFramework mInstance;
		public static DalvitixFramework Instance { get { return mInstance; } }

		protected List<TouchData> mTouchDataList;
		public List<TouchData> TouchDataList { get { return this.mTouchDataList; } }

		protected AbstractScreenList mList = new AbstractScreenList();
		public AbstractScreenList List { get { return this.mList; } }

		protected bool mLoop = true;
		protected int mFps = 60;
		public int Fps
		{
			get { return this.mFps; }
			// Clamped to at least 1 so that RunSleep's 1000 / fps never divides by zero.
			set { this.mFps = Math.Max(1, value); }
		}

		/// <summary>
		/// Tick count taken after the previous frame's sleep; RunSleep uses it to measure the
		/// current frame's work time.
		/// </summary>
		private int mTick = Environment.TickCount;

		protected DalvitixFramework()
		{
			// Sets up the shared graphics context before any subclass code runs, because drawing
			// helpers read DalvitixGraphicsContext.Instance.
			DalvitixGraphicsContext.Initialize();
		}

		public void Dispose()
		{
			// Disposes every screen and empties the list; the loop itself is stopped by Abort, not
			// here.
			foreach (AbstractScreen screen in this.mList) { screen.Dispose(); }
			this.mList.Clear();
		}

		public void Run()
		{
			Initialize();

			// Abort only takes effect between frames; the current frame's update, render and sleep
			// still finish.
			while (this.mLoop)
			{
				RunUpdate();
				RunRender();
				RunSleep();
			}

			Terminate();
		}

		private void RunUpdate()
		{
			SystemEvents.CheckEvents();

			// Touch data for device 0 is refreshed once per frame before any hook, so all hooks
			// see the same snapshot through TouchDataList.
			this.mTouchDataList = Touch.GetData(0);

			try
			{
				UpdateBegin();
			}
			catch (Exception exception)
			{
				Debug.Log("FentaLin.DalvitixFramework.Run: UpdateBegin Exception\n" + exception);
				Error(exception);
			}

			try
			{
				Update();
			}
			catch (Exception exception)
			{
				Debug.Log("FentaLin.DalvitixFramework.Run: Update Exception\n" + exception);
				Error(exception);
			}

			try
			{
				UpdateEnd();
			}
			catch (Exception exception)
			{
				Debug.Log("FentaLin.DalvitixFramework.Run: UpdateEnd Exception\n" + exception);
				Error(exception);
			}
		}

		private void RunRender()
		{
			// Clears before the render hooks and swaps after them even if a hook throws, so a
			// failed frame is still presented.
			DalvitixGraphicsContext.Instance.GraphicsContext.Clear();

			try
			{
				RenderBegin();
			}
			catch (Exception exception)
			{
				Debug.Log("FentaLin.DalvitixFramework.Run: RenderBegin Exception\n" + exception);
				Error(exception);
			}

			try
			{
				Render();
			}
			catch (Exception exception)
			{
				Debug.Log("FentaLin.DalvitixFramework.Run: Render Exception\n" + exception);
				Error(exception);
			}

			try
			{
				RenderEnd();
			}
			catch (Exception exception)
			{
				Debug.Log("FentaLin.DalvitixFramework.Run: RenderEnd Exception\n" + exception);
				Error(exception);
			}

			DalvitixGraphicsContext.Instance.GraphicsContext.SwapBuffers();
		}

		private void RunSleep()
		{
			// Frame budget minus work time, in milliseconds. At 60 fps the budget is 16.67, so a
			// 10 ms frame sleeps (int)6.67 = 6 ms; an over-budget frame doesn't sleep at all.
			float sleep = 1000.0f / this.mFps - (Environment.TickCount - this.mTick);
			if (0 < sleep) { Thread.Sleep((int)sleep); }

			// Taken after the sleep, so the next frame measures only its own update and render
			// time.
			this.mTick = Environment.TickCount;
		}

		public void Abort()
		{
			this.mLoop = false;
		}

		protected virtual void Initialize()
		{ }

		protected virtual void Terminate()
		{ }

		protected virtual void UpdateBegin()
		{ }

		protected virtual void Update()
		{
			// Iterates a snapshot array, so a screen that changes mList during its Update doesn't
			// disturb this pass; such changes apply from the next call.
			AbstractScreen[] list = this.mList.ToArray();
			foreach (AbstractScreen screen in list) { screen.Update(); }
		}

		protected virtual void UpdateEnd()
		{ }

		protected virtual void RenderBegin()
		{ }

		protected virtual void Render()
		{
			AbstractScreen[] list = this.mList.ToArray();
			foreach (AbstractScreen screen in list) { screen.Render(); }
		}

		protected virtual void RenderEnd()
		{ }

		/// <summary>
		/// Receives every exception caught from a hook, after it has been logged; the default
		/// ignores it.
		/// </summary>
		protected virtual void Error(Exception e)
		{ }
	}
}
