/*
 * Keeps one persistent instance that runs purchase requests and passes the success result back
 * through the frame loop. Each Buy method stores one of three callbacks and clears the other two.
 * BuyConsumable and BuySubscription also copy the product id into the static kProductID. Every Buy
 * method then calls BuyProductID. When Store.Buy returns true, successpurchase queues a closure.
 * Update later runs that closure, which invokes whichever callback is set, checking the UnityEvent
 * first, then the Action<bool>, then the Action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Events;

public class PurchaseInappHandler : MonoBehaviour
{
   
	public static PurchaseInappHandler mInstance;
	private UnityEngine.Events.UnityEvent onSuccessEvent;
    private Action<bool> OnCompleted;
    private Action OnCompletedAction;

    public static string kProductID = "consumable";
	void Start ()
	{
		// A later copy, for example one from a reloaded scene, destroys its own GameObject, so
		// mInstance keeps pointing at the first one.
		if (mInstance) {
			Destroy (gameObject);
		} else {
			mInstance = this;
			DontDestroyOnLoad (gameObject);
		}
	}
	
    /// <summary>
    /// Queued work runs in Update on the main thread. The while loop empties the queue each frame,
    /// including any action that an earlier action enqueues while it drains.
    /// </summary>
    public Queue<Action> ExecuteOnMainThread = new Queue<Action>();
    private void Update()
    {
        while (ExecuteOnMainThread.Count > 0)
        {
            ExecuteOnMainThread.Dequeue()();
        }
    }
    public void InitializePurchasing() 
	{
	}
	
	private bool IsInitialized()
	{
        return false;
	}
	
	
	
	private void successpurchase()
	{

		ExecuteOnMainThread.Enqueue(() =>
			{
				// The callback fields are read when the closure runs, not when it is queued, so a
				// Buy call made in between decides which callback fires.
				if (this.onSuccessEvent != null)
				{
					this.onSuccessEvent.Invoke();
				}
				else if (this.OnCompleted != null)
				{
					this.OnCompleted(true);
				}
				else if (this.OnCompletedAction != null)
				{
					this.OnCompletedAction();
				}
			}
		);
	}
	
	private static void CompletedAndroidPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string Receipt, string Signature)
	{

	}

	private static void CompletedIosPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string TransactionId, string Receipt)
	{
	}
	
    public void BuyConsumable(UnityEngine.Events.UnityEvent e, string namesku)
    {

        ShowAds.Instance.settimeshowad(Time.time);
        this.onSuccessEvent = e;
		this.OnCompleted = null;
		this.OnCompletedAction = null;

		kProductID = namesku;
        
        this.BuyProductID(namesku);
    }

    public void BuyConsumable(Action<bool> OnCompleted,string namesku)
    {

        ShowAds.Instance.settimeshowad(Time.time);
        this.onSuccessEvent = null;
        this.OnCompleted = OnCompleted;
        this.OnCompletedAction = null;

        kProductID = namesku;

        this.BuyProductID(namesku);
    }

    public void BuyNonConsumable(UnityEngine.Events.UnityEvent e, string namesku)
    {

        ShowAds.Instance.settimeshowad(Time.time);
        this.onSuccessEvent = e;
		this.OnCompleted = null;
		this.OnCompletedAction = null;

        this.BuyProductID(namesku);
    }
    
    /// <summary>
    /// Unlike the other Buy methods, this one does not report the time to ShowAds.Instance before
    /// buying.
    /// </summary>
    public void BuySubscription(Action e, string namesku)
    {


        this.onSuccessEvent = null;
        this.OnCompleted = null;
        this.OnCompletedAction = e;

        kProductID = namesku;

        this.BuyProductID(namesku);
    }
    
    /// <summary>
    /// The store answers at once; only a paid product completes the request.
    /// </summary>
    private void BuyProductID(string productId)
	{
        if (Store.Buy(productId))
            successpurchase();
    }
    
    public void RestorePurchases(UnityEngine.Events.UnityEvent e)
    {


    }
	
	private bool checkIfProductIsAvailableForSubscriptionManager(string receipt) {
		return false;
	}
}
