/*
 * Base for objects that a guide step arms when it starts and disarms when it is left.
 */
using UnityEngine;

namespace System.Guide.TriggerModel
{
    public abstract class BaseGuideTrigger : MonoBehaviour
    {
        internal abstract void OnNodeActive(GuideNode node);

        internal abstract void OnNodeDeActive(GuideNode node);
    }
}
