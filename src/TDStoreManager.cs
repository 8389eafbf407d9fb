using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases of the diamond packs (the items paid with money). Made on first use: it starts the
/// store with the packs' product ids, and when the store answers it fills the shop's prices. A paid
/// purchase goes to ItemManager.purchaseSucceededEvent, which grants the pack.
/// </summary>
public class TDStoreManager : IStoreListener
{
	static TDStoreManager _instance;
	public static TDStoreManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TDStoreManager();
				_instance.InitializePurchasing();
			}
			return _instance;
		}
	}

	IStoreController controller;

	void InitializePurchasing()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (ItemValues item in ItemParameters.GetInstance().itemValues)
		{
			if (!string.IsNullOrEmpty(item.GoogleSku))
				builder.AddProduct(item.GoogleSku, ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// The store's price text, or "-" until the store has answered (the shop label is then refreshed
	/// from OnInitialized).
	/// </summary>
	public static string GetLocalizedPrice(string productId)
	{
		Product product = instance.controller == null ? null : instance.controller.products.WithID(productId);
		if (product == null || !product.availableToPurchase)
			return "-";
		return product.metadata.localizedPriceString;
	}

	public void BuyProductID(string productId, string cartType)
	{
		if (controller == null)
		{
			Debug.Log("BuyProductID FAIL. Store not initialized.");
			return;
		}
		Product product = controller.products.WithID(productId);
		if (product == null || !product.availableToPurchase)
		{
			Debug.Log("BuyProductID FAIL. Product not available: " + productId);
			return;
		}
		Debug.Log("Purchasing product " + productId + " from " + cartType);
		controller.InitiatePurchase(product);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
		foreach (Product product in controller.products.all)
		{
			if (!product.availableToPurchase)
				continue;
			string price = product.metadata.localizedPriceString;
			if (ItemManager.instance == null)
				continue;
			// purchaseSucceededEvent reads the paid price back from here.
			ItemManager.instance.itemsPrices[product.definition.id] = price;
			if (ItemInfoViewer.instances == null)
				continue;
			foreach (ItemInfoViewer viewer in ItemInfoViewer.instances)
			{
				if (viewer != null && viewer.IDItemTracked < ItemManager.instance.itemsAvaiable.Count
					&& ItemManager.instance.itemsAvaiable[viewer.IDItemTracked].purchaseID == product.definition.id)
					viewer.costValueText.text = price;
			}
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Store initialization failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (ItemManager.instance == null)
		{
			Debug.Log("Purchase of " + args.purchasedProduct.definition.id + " kept pending: no shop loaded");
			return PurchaseProcessingResult.Pending;
		}
		ItemManager.instance.purchaseSucceededEvent(args);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("Purchase of " + product.definition.id + " failed: " + failureReason);
	}
}
