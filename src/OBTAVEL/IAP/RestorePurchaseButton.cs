/*
 * Keeps a restore-purchases button only on the iPhone player, where clicking asks the billing
 * manager to restore products. Elsewhere it deactivates itself in Awake and skips the base Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL.IAP
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Restore iOS Purchase Button")]
    public class RestorePurchaseButton : PointerClickBase
    {
        protected void Awake()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                base.Awake();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public override void Click(PointerEventData eventData = null)
        {
            BillingManagerBase.RestoreProducts();
        }
    }
}
