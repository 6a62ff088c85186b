/*
 * UI row for one upgrade stage element. It shows the element's name and a build button that asks
 * the owning construction to build it. The button is hidden once the element is built.
 */
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.LargeResources.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Construction.Presentation
{
    public class ConstructionUpgradeUiController : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _nameText;
        [SerializeField] private Button _buildButton;

        private ConstructionStageElement _element;

        public void Initialize(ConstructionStageElement p_element, LargeResourcesDatabaseSO p_largeResourcesDatabase,
            IConstructionSceneManager p_constructionSceneManager)
        {
            _element = p_element;
            _nameText.text = p_element.Blueprint.Name;
            _buildButton.gameObject.SetActive(!p_element.IsBuilt);
            _buildButton.onClick.AddListener(BuildClickedHandler);
        }

        /// <summary>
        /// Call this before reusing the row; otherwise the next Initialize adds a second click
        /// listener.
        /// </summary>
        public void Dispose()
        {
            _buildButton.onClick.RemoveListener(BuildClickedHandler);
            _element = null;
        }

        private void BuildClickedHandler()
        {
            _element.Construction.BuildUpgrade(_element);
            // The build call can be refused, for example before the construction is built, so the
            // button's visibility follows the element's flag instead of assuming success.
            _buildButton.gameObject.SetActive(!_element.IsBuilt);
        }
    }
}
