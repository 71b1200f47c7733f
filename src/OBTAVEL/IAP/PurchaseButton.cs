/*
 * Shows a buy button only while its product is unpurchased and buys the product on click. Start
 * subscribes to the static purchase success and cancel events and sets the initial visibility.
 * Success hides the button, cancel shows it again, and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using OBTAVEL.IAP;

namespace OBTAVEL.IAP
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Purchase Button")]
    public class PurchaseButton : PointerClickBase
    {
        public Products product = Products.SKU_ADMOB;

        private void Start()
        {
            BillingManagerBase.OnPurchaseSucceded += OnPurchaseSucceded;
            BillingManagerBase.OnPurchaseCanceled += OnPurchaseCancelled;

            // Off editor and mobile, the button starts hidden and Click does nothing.
            bool enableState = false;

            if (Application.isEditor || Application.isMobilePlatform)
            {
                enableState = !BillingManager.IsProductPurchased(product);
            }

            EnableButton(BillingManager.GetProperty(product), enableState);
        }

        void OnDestroy()
        {
            BillingManagerBase.OnPurchaseSucceded -= OnPurchaseSucceded;
            BillingManagerBase.OnPurchaseCanceled -= OnPurchaseCancelled;
        }

        void OnPurchaseSucceded(ProductProperties prop)
        {
            EnableButton(prop, false);
        }

        void OnPurchaseCancelled(ProductProperties prop)
        {
            EnableButton(prop, true);
        }

        void EnableButton(ProductProperties prop, bool enable)
        {
            // Events for other products, or for types other than UNMANAGED, are ignored, so every
            // button can share the same static events.
            if (prop.product == product.ToString() && prop.type == ProductType.UNMANAGED)
            {
                gameObject.SetActive(enable);
            }
        }

        public override void Click(PointerEventData eventData = null)
        {
            if (Application.isEditor || Application.isMobilePlatform)
            {
                BillingManagerBase.Purchase(product.ToString());
            }
        }
    }
}
