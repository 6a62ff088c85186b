/*
 * Starts quest nodes as runtime copies and ties their state into the scene save system under one
 * configured register. Saved node data is keyed by the source asset's name. On Load the whole map
 * is parked in _loadedNodes, and each entry reaches its node either at once, if that node is
 * already running, or later, when StartNode creates it. InitializeElement must run before saves or
 * loads reach this manager, and DisposeElement removes the same callback pair.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Quests.Data;
using ElleLia.VF.Save.Logic;
using Object = UnityEngine.Object;

namespace ElleLia.VF.Quests.Logic
{
    public class QuestSceneManager : LogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        private readonly QuestSceneConfigSO _config;
        private readonly Dictionary<string, QuestNode> _nodes = new Dictionary<string, QuestNode>();
        /// <summary>
        /// Saved node registers not yet delivered; each entry is removed as it is applied, so it
        /// loads at most once.
        /// </summary>
        private Dictionary<string, SaveRegister> _loadedNodes = new Dictionary<string, SaveRegister>();

        public QuestSceneManager(ISceneContainer p_container, QuestSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        public void InitializeElement()
        {
            Container.GetElement<ISaveSceneManager>(true).SubscribeRegister(_config.SaveReference, Save, Load);
        }

        public void DisposeElement()
        {
            Container.GetElement<ISaveSceneManager>(true).UnsubscribeRegister(_config.SaveReference, Save, Load);
        }

        public QuestNode StartNode(QuestNode p_node)
        {
            // Works on a copy so the source asset is untouched; the map key stays the asset's
            // name, and starting the same asset again replaces the earlier copy in the map.
            QuestNode node = Object.Instantiate(p_node);
            node.Initialize(Container.Project.Player);
            _nodes[p_node.name] = node;
            // Applies any pending saved state before Enable, so the node starts from loaded data.
            LoadNode(p_node.name);
            node.Enable();
            return node;
        }

        private void Save(ISaveRegisterController p_register)
        {
            Dictionary<string, SaveRegister> nodes = new Dictionary<string, SaveRegister>();
            foreach (KeyValuePair<string, QuestNode> node in _nodes)
            {
                // Nodes without a register ID are left out of the save.
                if (node.Value.SaveRegisterID != null)
                {
                    SaveRegister register = new SaveRegister { ID = node.Value.SaveRegisterID };
                    RegisterController.Save(register, node.Value.Save);
                    nodes[node.Key] = register;
                }
            }

            p_register.SetValue(0u, nodes);
        }

        private void Load(ILoadRegisterController p_register)
        {
            // A missing value yields an empty map, so later StartNode calls find nothing to apply.
            _loadedNodes = p_register.GetValue<Dictionary<string, SaveRegister>>(0u) ?? new Dictionary<string, SaveRegister>();
            foreach (string key in _nodes.Keys)
            {
                LoadNode(key);
            }
        }

        private void LoadNode(string p_key)
        {
            if (_loadedNodes.Remove(p_key, out SaveRegister register))
            {
                RegisterController.Load(new[] { new KeyValuePair<SaveRegister, Action<ILoadRegisterController>>(register, _nodes[p_key].Load) });
            }
        }
    }
}
