using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// A coin product of the store, set in the scene.
/// </summary>
[Serializable]
public class IAPProduct
{
	public string id;
	public string name;
	public float amount;
}

/// <summary>
/// The scene's in-app purchase script. Main listens to OnPurchaseSuccess and OnPurchaseFailure to
/// credit the coins and show the result.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	public delegate void PurchaseSuccess(IAPProduct product);
	public static event PurchaseSuccess OnPurchaseSuccess;
	public delegate void PurchaseFailure();
	public static event PurchaseFailure OnPurchaseFailure;

	public IAPProduct[] products;

	private static Purchaser purchaser;
	private IStoreController storeController;

	public static Purchaser SharedInstance()
	{
		return purchaser;
	}

	private void Awake()
	{
		if (purchaser == null)
		{
			purchaser = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (purchaser != this)
		{
			Destroy(gameObject);
			return;
		}
	}

	private void Start()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (IAPProduct product in products)
		{
			builder.AddProduct(product.id, ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// Without an initialised store the purchase fails at once.
	/// </summary>
	public void OnClickBuy(string productId)
	{
		if (storeController == null)
		{
			OnPurchaseFailed(null, PurchaseFailureReason.PurchasingUnavailable);
			return;
		}
		storeController.InitiatePurchase(productId);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Purchasing failed to initialize: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		foreach (IAPProduct product in products)
		{
			if (product.id == args.purchasedProduct.definition.id && OnPurchaseSuccess != null)
			{
				OnPurchaseSuccess(product);
			}
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("Purchase failed: " + failureReason);
		if (OnPurchaseFailure != null)
		{
			OnPurchaseFailure();
		}
	}
}
