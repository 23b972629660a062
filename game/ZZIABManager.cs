/*
 * Keeps one persistent instance that wraps GoogleIAB billing. Awake registers the instance and
 * initialises billing. The query, purchase and consume calls map ITEM_TYPE values to SKU strings
 * equal to their enum names.
 */
using UnityEngine;
using System;

public class ZZIABManager : MonoBehaviour
{


	public enum ITEM_TYPE
	{
		cash_01,
		cash_02,
		cash_03,
		cash_04,
		/// <summary>
		/// num counts the items and matches no case in the switches below.
		/// </summary>
		num,
	};

	// my singleton instance.
	private static ZZIABManager instance;
	
	// returns my singleton instance.
	public static ZZIABManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		// Each Awake overwrites the static reference, so the most recently awakened copy becomes
		// Instance.
		instance = this; // init the singleton.
		DontDestroyOnLoad(gameObject); // keeps this object alive between scene transitions.
		// Calling Init here runs billing setup before this object's Start.
		Init ();
	}
	
	void Start ()
	{
	
	}


	/// <summary>
	/// 초기화
	/// </summary>
	public void Init ()
	{
		string ios_publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		GoogleIAB.init(ios_publicKey);
	}
	
	public void QueryInventory ()
	{
		// These are the same four SKUs as the enum values, excluding num.
		String[] skus = new string[] { "cash_01","cash_02","cash_03","cash_04" };
		GoogleIAB.queryInventory(skus);
	}

	
	public void PurchaseProduct (ITEM_TYPE itemType)
	{
		string item = string.Empty;
		switch (itemType)
		{
			case ITEM_TYPE.cash_01:
				item = "cash_01";
				break;
			case ITEM_TYPE.cash_02:
				item = "cash_02";
				break;
			case ITEM_TYPE.cash_03:
				item = "cash_03";
				break;
			case ITEM_TYPE.cash_04:
				item = "cash_04";
				break;
		}
		GoogleIAB.purchaseProduct (item);
	}
	
	public void ConsumeProduct (ITEM_TYPE itemType)
	{
		string item = string.Empty;
		switch (itemType)
		{
			case ITEM_TYPE.cash_01:
				item = "cash_01";
				break;
			case ITEM_TYPE.cash_02:
				item = "cash_02";
				break;
			case ITEM_TYPE.cash_03:
				item = "cash_03";
				break;
			case ITEM_TYPE.cash_04:
				item = "cash_04";
				break;
		}
		GoogleIAB.consumeProduct (item);
	}
	

}
