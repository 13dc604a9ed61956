/*
 * Keeps a map from product label to ticket validity, stored in a binary file under
 * /Documents/Save/. CreateInstance loads the file. TicketUpdate merges a product list into the map
 * and rewrites the whole file. IsTicket answers false for any label it has never seen.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Sce.PlayStation.Core.Services;

namespace Tubo
{
	public class StorageGlobal
	{
		private const string SAVE_ROOT = "/Documents/Save/";
		private const string SAVE_TICKET = "Ticket.bin";
		
		protected static StorageGlobal mInstance;

		// ローカル
		private Dictionary<string, bool> mTicket;
		
		public static void CreateInstance()
		{
			mInstance = new StorageGlobal();
			mInstance.mTicket = new Dictionary<string, bool>();
			mInstance.Load(SAVE_TICKET, mInstance.mTicket);
		}
		public static void TicketUpdate(InAppPurchaseProductList list)
		{
			foreach (InAppPurchaseProduct product in list)
			{
				if (mInstance.mTicket.ContainsKey(product.Label))
				{
					mInstance.mTicket[product.Label] = product.IsTicketValid;
				}
				else
				{
					mInstance.mTicket.Add(product.Label, product.IsTicketValid);
				}
			}
			mInstance.Save(SAVE_TICKET, mInstance.mTicket);
		}
		public static bool IsTicket(string label)
		{
			if (mInstance.mTicket.ContainsKey(label))
			{
				return mInstance.mTicket[label];
			}
			return false;
		}
		/// <summary>
		/// The file holds an Int32 count followed by that many pairs of a length-prefixed string
		/// and a boolean, as BinaryWriter writes them. A missing file leaves the map empty.
		/// </summary>
		private void Load(string file, Dictionary<string, bool> data)
		{
			data.Clear();
			if (!File.Exists(SAVE_ROOT+file))
			{
				return;
			}
			FileInfo info = new FileInfo(SAVE_ROOT+file);
			using (BinaryReader reader = new BinaryReader(new FileStream(info.FullName, FileMode.Open)))
			{
				int cnt = reader.ReadInt32();
				for (int i = 0; i < cnt; i++)
				{
					data.Add(reader.ReadString(), reader.ReadBoolean());
				}
			}
		}
		/// <summary>
		/// The directory is created if it is absent. FileMode.Create replaces any existing file, so
		/// only the current map remains.
		/// </summary>
		private void Save(string file, Dictionary<string, bool> data)
		{
			FileInfo info = new FileInfo(SAVE_ROOT+file);
			if (!info.Directory.Exists)
			{
				info.Directory.Create();
			}
			using (BinaryWriter writer = new BinaryWriter(new FileStream(info.FullName, FileMode.Create)))
			{
				writer.Write(data.Count);
				foreach (string key in data.Keys)
				{
					writer.Write(key);
					writer.Write(data[key]);
				}
			}
		}
	}
}
