/*
 * Base screen: Show and Hide switch the GameObject on and off, and subclasses override them to add
 * work around that.
 */
using UnityEngine;

namespace TowerRunner
{
    public class Screen : MonoBehaviour
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
