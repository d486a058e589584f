/*
 * Abstract MonoBehaviour base declaring ShowCard and HideCard for subclasses to implement.
 */
using UnityEngine;

namespace Game.Component
{
    public abstract class CardShower : MonoBehaviour
    {
        public abstract void ShowCard();
        public abstract void HideCard();
    }
}
