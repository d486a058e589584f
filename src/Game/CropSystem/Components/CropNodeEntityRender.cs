/*
 * Builds one pooled CropNodeEntity under this transform for every node of a CropNodeData tree.
 * Init creates the pool from the serialized template and must run before Refresh. Refresh destroys
 * the previous entities, then walks the tree depth first, each parent before its children, and
 * gives each entity its visiting order as Index. For a root with children A (which has child A1)
 * and B, the indices are root 0, A 1, A1 2 and B 3.
 */
using System.Collections.Generic;
using Framework.GamePool;
using UnityEngine;

namespace Game.CropSystem.Components
{
    public class CropNodeEntityRender : MonoBehaviour
    {
        [SerializeField]
        private CropNodeEntity CropNodeEntity;

        private MiniGameObjectPool<CropNodeEntity> _pool;
        private List<CropNodeEntity> _activeEntities;

        public void Init()
        {
            _pool = new MiniGameObjectPool<CropNodeEntity>(CropNodeEntity);
            _pool.InitPool(CropNodeEntity);
            _activeEntities = new List<CropNodeEntity>();
        }  
        

        public void Refresh(CropNodeData data)
        {
            _pool.DestroyAll();
            _activeEntities.Clear();
            
            // 从根节点开始遍历
            TraverseAndCreateEntities(data);
        }
        
        /// <summary>
        /// 遍历所有节点并创建对应的Entity实例
        /// </summary>
        private void TraverseAndCreateEntities(CropNodeData node)
        {
            // A null root leaves the renderer empty, and null children are skipped the same way.
            if (node == null) return;

            // 为当前节点创建Entity
            CreateEntityFromNode(node);

            // 递归处理子节点
            if (node.ChildNodes != null)
            {
                foreach (var childNode in node.ChildNodes)
                {
                    TraverseAndCreateEntities(childNode);
                }
            }
        }
        
        /// <summary>
        /// 从节点数据创建Entity
        /// </summary>
        private void CreateEntityFromNode(CropNodeData nodeData)
        {
            var entity = _pool.Create(transform);
            entity.Index = _activeEntities.Count;
            entity.RefreshSkin(nodeData);
            _activeEntities.Add(entity);
        }
    }
}
