/*
 * Abstract MonoBehaviour that a plant node's visual skin implements: set up from a node and an
 * index, return a list of 2D points, and refresh itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Plants.Components
{
    public abstract class BaseNodeSkin : MonoBehaviour
    {
        public abstract void Init(PlantNode node, int index);

        public abstract List<Vector2> NodeCreatePoints();


        public abstract void UpdateSkin();
    }
}
