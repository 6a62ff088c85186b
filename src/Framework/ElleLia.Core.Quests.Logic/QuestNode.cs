/*
 * Quest objective asset whose lifecycle is driven from outside. Initialize stores the player
 * container and calls OnInitialize, Enable runs OnEnabled once, and Save and Load pass register
 * controllers to the subclass hooks. Objective text is the format string fetched from the Quests
 * localization table by the serialized key, filled with GetLocalizedArgs. Subclasses call
 * PublishOnUpdate to log progress and notify listeners, and PublishOnProcess to mark the node
 * processed once.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using UnityEngine;

namespace ElleLia.Core.Quests.Logic
{
    public abstract class QuestNode : ScriptableObject
    {
        public event Action<QuestNode> OnUpdate;

        [SerializeField] private string _objectiveKey;

        /// <summary>
        /// Null until Initialize runs; calling Enable earlier passes null to OnEnabled.
        /// </summary>
        public IObjectContainer PlayerContainer { get; private set; }
        public bool IsEnabled { get; private set; }
        public bool IsProcessed { get; private set; }
        public string SaveRegisterID => SaveRegisterGuid();

        public void Initialize(IObjectContainer p_playerContainer)
        {
            PlayerContainer = p_playerContainer;
            OnInitialize(p_playerContainer);
        }

        public void Enable()
        {
            // Later Enable calls return here, so OnEnabled runs at most once while IsEnabled stays
            // true.
            if (IsEnabled)
            {
                return;
            }

            IsEnabled = true;
            OnEnabled(PlayerContainer);
        }

        public void Save(ISaveRegisterController p_register)
        {
            OnSave(p_register);
        }

        public void Load(ILoadRegisterController p_register)
        {
            OnLoad(p_register);
        }

        public virtual string GetObjectiveText()
        {
            // string.Format throws FormatException when the text refers to more arguments than
            // GetLocalizedArgs returns; with the default empty array, any placeholder such as {0}
            // throws.
            return string.Format(LocalizationManager.GetLocalizedText("Quests", _objectiveKey), GetLocalizedArgs());
        }

        protected virtual object[] GetLocalizedArgs()
        {
            return Array.Empty<object>();
        }

        protected virtual void OnInitialize(IObjectContainer p_playerContainer)
        {
        }

        protected virtual void OnEnabled(IObjectContainer p_playerContainer)
        {
        }

        protected virtual void OnDisabled(IObjectContainer p_playerContainer)
        {
        }

        protected virtual void ResetData()
        {
        }

        /// <summary>
        /// Null by default, so SaveRegisterID is null for nodes that do not override this.
        /// </summary>
        protected virtual string SaveRegisterGuid()
        {
            return null;
        }

        protected virtual void OnSave(ISaveRegisterController p_register)
        {
        }

        protected virtual void OnLoad(ILoadRegisterController p_register)
        {
        }

        /// <summary>
        /// Logs the current objective text, then raises OnUpdate with this node.
        /// </summary>
        protected void PublishOnUpdate()
        {
            Debug.Log("[Quest] " + GetObjectiveText());
            OnUpdate?.Invoke(this);
        }

        protected void PublishOnProcess()
        {
            // Only the first call marks the node and logs completion; no OnUpdate is raised here.
            if (IsProcessed)
            {
                return;
            }

            IsProcessed = true;
            Debug.Log("[Quest completed] " + GetObjectiveText());
        }
    }
}
