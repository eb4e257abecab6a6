using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The store receipts not yet confirmed by the game server, kept in PlayerPrefs "PurchasedReceipt"
/// where the store writes each paid purchase ("pid/tid/yyyyMMddHHmmss;"). An unpaid purchase leaves
/// no receipt, so nothing is sent for it. Also holds the step of the garage item check.
/// </summary>
public class ReceiptManager
{
	public const string REGISTRY_KEY = "PurchasedReceipt";

	public enum ItemCheckStep
	{
		ITEM_CHECK_STEP_NONE = 0,
		ITEM_CHECK_STEP_START,
		ITEM_CHECK_STEP_END,
	}

	private static ReceiptManager instance_ = null;
	public static ReceiptManager Instance
	{
		get
		{
			if (instance_ == null)
				instance_ = new ReceiptManager();
			return instance_;
		}
	}

	private List<ReceiptData> receipts_ = new List<ReceiptData>();

	public ItemCheckStep GarageItemCheck = ItemCheckStep.ITEM_CHECK_STEP_NONE;
	public bool bIsNotReceiptProcessing = true;
	public int nCheckCount = -1;
	public int nCheckIndex = -1;

	public void LoadRegistry()
	{
		receipts_.Clear();
		foreach (string item in PlayerPrefs.GetString(REGISTRY_KEY).Split(';'))
		{
			string[] values = item.Split('/');
			if (values.Length < 3)
				continue;
			receipts_.Add(new ReceiptData(int.Parse(values[0]), values[1],
				DateTime.ParseExact(values[2], "yyyyMMddHHmmss", CultureInfo.InvariantCulture)));
		}
	}

	/// <summary>
	/// Points at the newest receipt: -1 when there is none.
	/// </summary>
	public void ResetIndex()
	{
		nCheckIndex = receipts_.Count - 1;
	}

	/// <summary>
	/// The newest receipt, null when there is none.
	/// </summary>
	public ReceiptData LastReceiptItem()
	{
		return receipts_.Count > 0 ? receipts_[receipts_.Count - 1] : null;
	}

	/// <summary>
	/// The server has granted the product: its receipt is done with and leaves the registry.
	/// </summary>
	public void CheckReceiptInfo(int productId)
	{
		int index = receipts_.FindLastIndex(r => r._pid == productId);
		if (index < 0)
			return;
		receipts_.RemoveAt(index);
		string cont = string.Empty;
		foreach (ReceiptData r in receipts_)
			cont += string.Format("{0}/{1}/{2:yyyyMMddHHmmss};", r._pid, r._tid, r._time);
		PlayerPrefs.SetString(REGISTRY_KEY, cont);
		PlayerPrefs.Save();
	}
}
