/*
 * A card face that shows or hides by toggling its own GameObject, then raises events assigned in
 * the inspector; the getters expose those events so listeners can be added in code.
 */
using UnityEngine;

namespace Game.Component
{
    /// <summary>
    /// NoneCardShower
    /// </summary>
    public class NoneCardShower : CardShower
    {
        [SerializeField] UnityEngine.Events.UnityEvent onCardShow;
        [SerializeField] UnityEngine.Events.UnityEvent onCardHide;
        public override void ShowCard()
        {
            gameObject.SetActive(true);
            // The event fires after activation, so listeners already see the object active.
            onCardShow?.Invoke();
        }

        public override void HideCard()
        {
            gameObject.SetActive(false);
            onCardHide?.Invoke();
        }

        public UnityEngine.Events.UnityEvent OnCardShow => onCardShow;

        public UnityEngine.Events.UnityEvent OnCardHide => onCardHide;
    }
}
