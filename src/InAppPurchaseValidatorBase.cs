using UnityEngine;

/**
* Base of the in-app purchase validator: the results a purchase can end with and the callbacks the
* store setup, the restore and the purchases report through. The store answers some time after a
* request, so every result arrives through a callback on a later frame.
*/
public abstract class InAppPurchaseValidatorBase : MonoBehaviour
{
    /**
    * How a purchase request ended.
    */
    public enum InAppPurchaseResult_e
    {
        IAR_SUCCESS,                // Bought now
        IAR_PURCHASED,              // The store reports the product purchased earlier (restored)
        IAR_ALREADY_PURCHASED,      // The user already owns the product
        IAR_USER_CANCELLED,         // The purchase was not completed
        IAR_PRODUCT_NOT_VALIDATED,  // The store does not know the product or refused it
        IAR_NO_CONNECT_TO_SERVERS   // The store could not be reached
    }

    public delegate void OnFirstTimeSetupComplete();
    public delegate void OnFirstTimeSetupFail();
    public delegate void OnPurchaseResult(InAppPurchaseResult_e result);

    /**
    * Connects to the store. onComplete or onFail is called when the store has answered; both may be null.
    */
    public abstract void Setup(OnFirstTimeSetupComplete onComplete, OnFirstTimeSetupFail onFail);

    /**
    * Asks the store which products the user owns. onComplete is called when the list has been read,
    * onFail when the store could not be asked.
    */
    public abstract void RestoreTransactions(OnFirstTimeSetupComplete onComplete, OnFirstTimeSetupFail onFail);

    protected bool m_bSetup;    // True once the store has been set up
}
