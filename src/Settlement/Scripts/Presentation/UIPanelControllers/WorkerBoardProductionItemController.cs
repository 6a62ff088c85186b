/*
 * Runs one production order slot on the worker board. It shows the order's icon, name, duration,
 * ingredients and limit, highlights on hover, and turns clicks into events for the owning panel.
 * UpdateValues must run before the slot is used, since it sets Scheme and the tooltip controller
 * that ingredient hovers and OnDestroy rely on. SetLimit stores a new limit, raises OnLimitSet and
 * redraws through UpdateValues, and GetMaterialsValue adds up the worth of the order's inputs.
 */
#region Usings

using System;

using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;

using ElleLia.VF.Settlement.Data;
using ElleLia.VF.UI;

using TMPro;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
	public class WorkerBoardProductionItemController : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
	{
		#region Fields

		[SerializeField]
		private Image _icon;

		[SerializeField]
		private TextMeshProUGUI _label;

		[SerializeField]
		private TextMeshProUGUI _amountText;

		[SerializeField]
		private TextMeshProUGUI _durationText;

		[SerializeField]
		private CanvasGroup _selection;

		[SerializeField]
		private CanvasGroup _storageIcon;

		[SerializeField]
		private CanvasGroup _populationIcon;

		[SerializeField]
		private UiElement _ingredients;

		[SerializeField]
		private TruncatedStringController _trunkator;

		private ProductionOrderLimitType _limitType;
		private int _limitAmount;

		private TooltipController _tooltipController;

		#endregion

		#region Events

		public event Action<WorkerBoardProductionItemController> OnMouseOver;
		public event Action OnOrderAddInvoked;
		public event Action OnLimitPopupInvoked;
		public event Action OnMouseExit;
		public event Action OnMouseClick;
		public event Action<ProductionOrderSchemeSO, ProductionOrderLimitType, int> OnLimitSet;

		#endregion

		#region Properties

		public IInputSceneManager InputSceneManager { get; internal set; }

		public ProductionOrderSchemeSO Scheme { get; protected set; }
		public ProductionOrderLimitType LimitType => _limitType;
		public int LimitAmount => _limitAmount;
		#endregion

		#region Unity events

		private void OnDestroy()
        {
			// Hides any ingredient tooltip still open; needs UpdateValues to have stored a
			// controller.
			_tooltipController.HideTooltip();
		}

        #endregion

        #region Public methods
		
		public void NotifyOnMouseOver()
		{
			OnMouseOver?.Invoke(this);
		}
		
		public void NotifyOnMouseExit()
		{
			OnMouseExit?.Invoke();
		}

		public int GetMaterialsValue()
		{
			// Each item adds amount times item value, and each large resource adds amount times
			// its conventional value. For example, 3 items of value 5 plus 2 large resources worth
			// 10 give 15 + 20 = 35. Null entries are logged and skipped.
			int materialsValue = 0;

			foreach (var material in Scheme.InputResources.ItemsReferences) {

				if (material == null || material.ItemScheme == null) {
					Debug.LogError($"Material Scheme in \"{Scheme}\" is null");
					continue;
				}

				materialsValue += material.GetAmount() * material.ItemScheme.GetValue();
			}
			foreach (var material in Scheme.InputResources.LargeResourcesReferences) {

				if (material == null) {
					Debug.LogError($"Material Reference in \"{Scheme}\" is null");
					continue;
				}

				materialsValue += material.Amount * material.Type.ConvencionalValue;
			}

			return materialsValue;
		}

		#endregion

		#region Selection

		public void SelectSlot()
		{
			_selection.alpha = 1f;
		}

		public void DeselectSlot()
		{
			_selection.alpha = 0f;
		}

		#endregion

		#region Input

		public void OnPointerClick(PointerEventData p_eventData)
		{
			// Raised for every button before the button decides what follows.
			OnMouseClick?.Invoke();

			if (p_eventData.button is PointerEventData.InputButton.Right) {
				SetLimit(ProductionOrderLimitType.NoProduction, 0);
				return;
			}

			// A left click while the navigation hold action is pressed adds an order; any other
			// non-right click, including a plain left click, opens the limit popup.
			if (p_eventData.button is PointerEventData.InputButton.Left
				&& InputSceneManager.UiInputLayout.NavigationHold.Action.IsPressed()) {
				OnOrderAddInvoked?.Invoke();
			} else {
				OnLimitPopupInvoked?.Invoke();
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			SelectSlot();
			NotifyOnMouseOver();
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			DeselectSlot();
            NotifyOnMouseExit();
        }

		#endregion

		#region Limits

		public void SetLimit(ProductionOrderLimitType p_limitType, int p_limitAmount)
		{
			_limitType = p_limitType;
			_limitAmount = p_limitAmount;

			OnLimitSet?.Invoke(Scheme, p_limitType, p_limitAmount);
			// Passing null keeps the tooltip controller already stored.
			UpdateValues(Scheme, null);
		}

		internal void UpdateValues(ProductionOrderSchemeSO p_scheme, TooltipController p_tooltipController)
		{
			if (p_tooltipController != null) {
				_tooltipController = p_tooltipController;
			}

			Scheme = p_scheme;

			_icon.sprite = p_scheme.GetIcon();
			_label.text = p_scheme.GetName();

			// The storage icon shows when the limit type equals the enum's default value, and the
			// population icon shows when it is Percentage.
			_storageIcon.alpha = _limitType == default(ProductionOrderLimitType) ? 1f : 0f;
			_populationIcon.alpha = _limitType == ProductionOrderLimitType.Percentage ? 1f : 0f;

			// Time is split into minutes and seconds, so 125 shows "02:05".
			_durationText.text = $"{Mathf.Floor(p_scheme.Time / 60f):00}:{p_scheme.Time % 60f:00}";

			// Ingredient rows are rebuilt from scratch on each call, so earlier rows and their
			// hover handlers are destroyed with them.
			_ingredients.DestroyAllRuntimeElements();

			foreach (var ingredient in p_scheme.InputResources.ItemsReferences) {
				var item = _ingredients.AddRuntimeElement()
					.GetComponent<WorkerBoardSchemeItemController>();

				item.Icon.sprite = ingredient.ItemScheme.Data.Icon;
				item.Label.text = $"{ingredient.GetAmount()}";

				// The handler reads _tooltipController when the pointer moves, not when the row is
				// made, so it uses the latest stored controller.
				item.OnPointerChangeAction += value => {
					if (value) {
						_tooltipController.TooltipReferences.Texts["Text"].text = ingredient.ItemScheme.Data.Name;
						_tooltipController.ShowTooltipAndSnapToMouse();
					} else {
						_tooltipController.HideTooltip();
					}
				};
			}
			foreach (var ingredient in p_scheme.InputResources.LargeResourcesReferences) {
				var item = _ingredients.AddRuntimeElement()
					.GetComponent<WorkerBoardSchemeItemController>();

				item.Icon.sprite = ingredient.Type.Icon;
				item.Label.text = $"{ingredient.Amount}";

				item.OnPointerChangeAction += value => {
					if (value) {
						_tooltipController.TooltipReferences.Texts["Text"].text = ingredient.Type.Name;
						_tooltipController.ShowTooltipAndSnapToMouse();
					} else {
						_tooltipController.HideTooltip();
					}
				};
			}

			_trunkator.WasCheckedForTruncate = false;

			// A limit of 50 shows "50%" for Percentage and "50 " with a trailing space for other
			// finite types. Infinite shows "∞", and any limit of 0 or less leaves the text empty,
			// Infinite included.
			if (_limitAmount > 0) {
				_amountText.text = _limitType == ProductionOrderLimitType.Infinite
					? "∞"
					: $"{_limitAmount}{(_limitType == ProductionOrderLimitType.Percentage ? '%' : ' ')}";
			} else {
				_amountText.text = "";
			}
		}

		#endregion
	}
}
