/*
 * Serializable tree of crop nodes, where each node carries its type, a config id, its children and
 * the layout that CropNodeEntity applies (position, scale, rotation, sprite and pivot).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.CropSystem
{
    [Serializable]
    public class CropNodeData
    {
        public ECropNodeType Type;
        public int ConfigId;
        public List<CropNodeData> ChildNodes;
        public CropNodeEntityData EntityData;
    } 
    
    [Serializable]
    public class CropNodeEntityData
    {
        // 位置信息
        public Vector2 Position;
        public Vector2 Scale;
        public float RotationEuler;
        public string SpriteName;
        public Vector2 ImgPivot;
    } 
}
