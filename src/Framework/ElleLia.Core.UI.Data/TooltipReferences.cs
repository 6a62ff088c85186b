/*
 * Builds a lookup of every TextMeshProUGUI under this object, inactive ones included, keyed by
 * GameObject name. The lookup is built lazily the first time Texts is read.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace ElleLia.Core.UI.Data
{
    public class TooltipReferences : MonoBehaviour
    {
        /// <summary>
        /// Null until Texts is first read; text children added after that are not picked up.
        /// </summary>
        private Dictionary<string, TextMeshProUGUI> _texts;

        public Transform Transform => transform;

        public Dictionary<string, TextMeshProUGUI> Texts
        {
            get
            {
                if (_texts == null)
                {
                    _texts = new Dictionary<string, TextMeshProUGUI>();
                    foreach (TextMeshProUGUI text in GetComponentsInChildren<TextMeshProUGUI>(true))
                    {
                        // Indexer assignment means a later child with the same name replaces an
                        // earlier one instead of throwing.
                        _texts[text.gameObject.name] = text;
                    }
                }

                return _texts;
            }
        }
    }
}
