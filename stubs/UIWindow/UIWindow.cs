/*
 * Stands in for Inventory Pro's UIWindow (Devdog.InventorySystem.UI). Show activates the window's
 * object and sets isVisible, and it cancels a pending delayed Hide. Hide deactivates the object
 * and clears isVisible, either at once or after the given delay.
 */
using System.Collections;
using UnityEngine;

namespace Devdog.InventorySystem.UI
{
    public class UIWindow : MonoBehaviour
    {
        public bool isVisible { get; private set; }

        public void Show()
        {
            StopAllCoroutines();
            gameObject.SetActive(true);
            isVisible = true;
        }

        public void Hide()
        {
            StopAllCoroutines();
            gameObject.SetActive(false);
            isVisible = false;
        }

        public void Hide(float delay)
        {
            if (delay <= 0f || !gameObject.activeInHierarchy)
            {
                Hide();
                return;
            }
            StopAllCoroutines();
            StartCoroutine(HideLater(delay));
        }

        private IEnumerator HideLater(float delay)
        {
            yield return new WaitForSeconds(delay);
            Hide();
        }
    }
}
