/*
 * Per-crop render switches: a list of rules keyed by plant stage type, each a set of flags for
 * seed, root, leaf, flower and fruit plus two flags pairing fruit with root.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "CropRenderConfig")]
public class CropRenderConfig : ScriptableObject
{
    public int CropId;

    public List<StageRenderRule> StageRules = new();

    [System.Serializable]
    public class StageRenderRule
    {
        public EPlantStageType StageType;

        public bool UseSeed;
        public bool UseRoot;
        public bool UseLeaf;
        public bool UseFlower;
        public bool UseFruit;

        public bool FruitOnRoot;
        public bool FruitReplaceRoot;
    }
}
