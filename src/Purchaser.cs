/*
 * Links the game to the store through IStoreClient. Set starts the store once and reads prices,
 * and BuyNonConsumable and RestorePurchases send requests. The Started, Paid and Failed callbacks
 * arrive later to fill prices, record a purchase and update the UI.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

//=========================
// 課金 (広告削除・寄付). ストアとのやりとり.
//=========================
public class Purchaser : MonoBehaviour, IStoreClient
{
	//-----------------------
	// 列挙型.
	//-----------------------
	// 商品.
	public enum eTYPE
	{
		IGNORE = -1,	// 無視.
		ADS = 0,		// 広告削除.
		DONATION_1,		// 寄付1.
		DONATION_2,		// 寄付2.
		DONATION_3,		// 寄付3.
		MAX,
	}

	// ストアの商品ID (eTYPE順).
	private static readonly string[]	tPRODUCT_ID = {	"no_ads",
														"donation_1",
														"donation_2",
														"donation_3" };

	// ストアが返した価格 (eTYPE順、表示用).
	public static string[]	price = { string.Empty, string.Empty, string.Empty, string.Empty };

	public bool	m_InitializeSuccess;	// ストアの初期化が済んだ.
	public bool	m_PurchaseProcessing;	// 購入の返事待ち.

	/// <summary>
	/// Blocks a second Store.Start while the first is pending; Started clears it.
	/// </summary>
	private bool	_initializing;			// ストアの初期化中.

	//-----------------------
	// 設定画面を開いたとき: ストアを一度だけ起動し、価格を取り込む.
	//-----------------------
	public void Set()
	{
		if (m_InitializeSuccess)
		{
			SetPrice();
		}
		else if (!_initializing)
		{
			_initializing = true;
			Store.Start(tPRODUCT_ID, this);
		}
	}

	//-----------------------
	// 購入 (返事はストアから後で来る).
	//-----------------------
	public void BuyNonConsumable(eTYPE type)
	{
		m_PurchaseProcessing = true;
		Store.Buy(tPRODUCT_ID[(int)type]);
	}

	//-----------------------
	// 購入の復元 (iOS/OSX). 復元された商品は購入成功として返ってくる.
	//-----------------------
	public void RestorePurchases()
	{
		Store.Restore();
	}

	//-----------------------
	// 価格.
	//-----------------------
	private void SetPrice()
	{
		// MAX gives the count, so tPRODUCT_ID and price each need MAX entries in eTYPE order.
		for (int i = 0; i < (int)eTYPE.MAX; i++)
		{
			price[i] = Store.Price(tPRODUCT_ID[i]);
		}
	}

	//-----------------------
	// ストアからの返事.
	//-----------------------
	void IStoreClient.Started()
	{
		_initializing = false;
		m_InitializeSuccess = true;
		SetPrice();
	}

	void IStoreClient.Paid(string productId)
	{
		// The position in tPRODUCT_ID is cast to eTYPE, so the array must keep eTYPE order; for
		// example, "donation_2" at index 2 becomes DONATION_2.
		eTYPE type = (eTYPE)Array.IndexOf(tPRODUCT_ID, productId);
		o.d.SetPurchase(type, 1);
		if (type == eTYPE.ADS)
		{
			o.ui.DecideNoAds();
		}
		else
		{
			o.ui.DecideDonation(type);
		}
		// 箱は処理中のあいだに成功を表示するので、最後に下ろす.
		m_PurchaseProcessing = false;
	}

	void IStoreClient.Failed(string productId, PurchaseFailureReason reason)
	{
		o.ui.FailurePurchase(reason);
		// Lowered after the UI call, as in Paid.
		m_PurchaseProcessing = false;
	}
}
