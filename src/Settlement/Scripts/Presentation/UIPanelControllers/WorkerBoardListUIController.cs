/*
 * Sorts the worker board's settler rows by name, profession, happiness or one of several
 * attributes when a column label is clicked, and shows or hides the list. InitializeSortingLabels
 * must run first: it stores the camera and the row container, rewires every label button and maps
 * labels to sort actions. SetSorting picks the current label through SortingProcess, which also
 * sets arrow and icon state. UpdateSlotsWithCurrentSorting then rebuilds the row list from the
 * container, runs the mapped sort and reorders the rows to match.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;

using ElleLia.VF.Settlement.Data;

using ElleLia.Core.UI.Data;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

using AK.Wwise;

using TMPro;

using ElleLia.Utility;

using Zenject;
using ElleLia.VF.Save;

#endregion

namespace ElleLia.VF.Settlement.Presentation
{
	public class WorkerBoardListUIController : MonoBehaviour
	{
		#region Fields

		[SerializeField]
		protected Button _toggleArrow;

		[SerializeField]
		protected GameObject _labels;

		[SerializeField]
		protected GameObject _workerList;

		[SerializeField]
		protected AK.Wwise.Event _sortButtonSFX;

		[SerializeField]
		private List<SettlerAttributeDefinitionSO> _sortAttributeOrder;

		/// <summary>
		/// Holds entries only for Name, Profession and Happiness labels and for attribute labels
		/// that have a matching entry in _sortAttributeOrder; other labels get click listeners but
		/// no sort action.
		/// </summary>
		private readonly Dictionary<WorkerBoardUISortingLabelRef, Action> _labelsSortMap = new();

		private List<WorkerBoardSettlerReferences> _listWorkers = new();

		private WorkerBoardUISortingLabelRef _defaultSortLabel;
		private WorkerBoardUISortingLabelRef _currentSortLabel;
		private Camera _currentCamera;
		protected UiElement _currentElement;

		protected bool isHidden;
		protected bool _ascendingSorting;

#endregion

		#region Properties

		public IReadOnlyList<SettlerAttributeDefinitionSO> SortAttributeOrder => _sortAttributeOrder;

		public Button ToggleArrow => _toggleArrow;
#endregion

		#region Public methods

		public void ToggleContent()
		{
			// The first call hides the labels and list, since isHidden starts false; the arrow
			// turns to 180 degrees at once because the tween duration is zero.
			isHidden = !isHidden;

			_labels.SetActive(!isHidden);
			_workerList.SetActive(!isHidden);
			_toggleArrow.transform
				.DORotate(new Vector3(0f, 0f, !isHidden ? 0f : 180f), 0.0f, RotateMode.Fast);
		}

		public virtual void InitializeSortingLabels(UiElement p_labelsGroup)
		{
			_currentCamera = Camera.main;
			_currentElement = p_labelsGroup;

			RefreshElements();

			var labels = p_labelsGroup
				.Transform.GetComponentsInChildren<WorkerBoardUISortingLabelRef>()
				.ToArray();

			// Counts attribute labels only, so the nth attribute label in child order sorts by the
			// nth entry of _sortAttributeOrder and by each row's Attributes[n].
			int attributeIndex = 0;
			foreach (var label in labels) {
				if (label.Arrow != null) {
					label.Arrow.gameObject.SetActive(false);
				}
				
				label.Button.onClick.RemoveAllListeners();
				var localLabel = label;
				label.Button.onClick.AddListener(() => { SetSorting(localLabel, false); });

				if (label.Sorting == WorkerSortingType.Attribute) {
					if (attributeIndex >= _sortAttributeOrder.Count) {
						Debug.LogError($"[{gameObject.GetPathOnScene()}]\nThere is less sorting attributes order then labels!");
						continue;
					}
					
					label.AttributeIcon.sprite = _sortAttributeOrder[attributeIndex].Icon;

					// Copied because the lambda would otherwise capture attributeIndex itself and
					// see its final value when clicked.
					int localAttributeIndex = attributeIndex;

					_labelsSortMap[label] = () => { SortByAttribute(localAttributeIndex); };

					attributeIndex++;
					continue;
				}

				switch (label.Sorting) {
					case WorkerSortingType.Name: {
						// The Name label becomes the default, so SetDefaultSorting needs one among
						// the children.
						_defaultSortLabel = label;
						_labelsSortMap[label] = SortByName;
						break;
					}

					case WorkerSortingType.Profession: {
						_labelsSortMap[label] = SortByProfession;
						break;
					}
					
					case WorkerSortingType.Happiness: {
						_labelsSortMap[label] = SortByHappiness;
						break;
					}

					default: {
						continue;
					}
				}
			}
		}

		public virtual void SetDefaultSorting(bool p_playSFX = true)
		{
			SetSorting(_defaultSortLabel, true, p_playSFX);
		}

		private void SetSorting(WorkerBoardUISortingLabelRef p_sortingLabel, bool p_force, bool p_playSFX = true)
		{
			if (p_playSFX) {
				// Posted on the camera stored by InitializeSortingLabels, so sounds need that call
				// first.
				_sortButtonSFX?.Post(_currentCamera.gameObject);
			}
				
			SortingProcess(p_sortingLabel, p_force);
			UpdateSlotsWithCurrentSorting();
		}

		public virtual void UpdateSlotsWithCurrentSorting()
		{
			RefreshElements();

			// Requires a current label with a map entry, so a sort must already have been chosen
			// through SetSorting or SetDefaultSorting.
			_labelsSortMap[_currentSortLabel]();

			int index = 0;
			foreach (WorkerBoardSettlerReferences element in _listWorkers) {
				// Setting sibling indices in list order makes the layout show rows in the sorted
				// order.
				element.transform.SetSiblingIndex(index);
				index++;
			}
		}

		protected virtual void RefreshElements()
        {
			_listWorkers.Clear();

			foreach (RectTransform rectTransform in _currentElement.RuntimeElements) {
				_listWorkers.Add(rectTransform.GetComponent<WorkerBoardSettlerReferences>());
			}
		}

		protected virtual void ReverseSortingArrow()
		{
			if (_currentSortLabel.Arrow == null) {
				return;
			}

			Vector3 localScale = _currentSortLabel.Arrow.transform.localScale;
			_currentSortLabel.Arrow.transform.localScale =
				new Vector3(localScale.x, -localScale.y, localScale.z);
		}

		private void SortingProcess(WorkerBoardUISortingLabelRef p_newSortingLabel, bool p_force = false)
		{
			// Clicking the already current label without force only flips the direction and the
			// arrow, keeping the label.
			if (_currentSortLabel == p_newSortingLabel && p_force == false) {
				_ascendingSorting = !_ascendingSorting;
				ReverseSortingArrow();

				UpdateSlotsWithCurrentSorting();
				return;
			}

			if (_currentSortLabel != null) {
				if (_currentSortLabel.Arrow != null) {
					_currentSortLabel.Arrow.gameObject.SetActive(false);
				}

				if (_currentSortLabel.AttributeIcon != null) {
					_currentSortLabel.AttributeIcon.color = Color.white;
				}
			}

			if (p_newSortingLabel.Arrow != null) {
				Vector3 localScale = p_newSortingLabel.Arrow.transform.localScale;
				// A newly chosen label's arrow is reset upright, matching the direction reset to
				// false below.
				p_newSortingLabel.Arrow.transform.localScale = new Vector3(localScale.x, 1f, localScale.z);

				p_newSortingLabel.Arrow.gameObject.SetActive(true);
			}

			if (p_newSortingLabel.AttributeIcon != null) {
				p_newSortingLabel.AttributeIcon.color = Color.gray;
			}

			_ascendingSorting = false;
			_currentSortLabel = p_newSortingLabel;
		}

		#endregion

		#region Sorting logic

		private void SortByName()
		{
			// With _ascendingSorting false, name, profession and happiness sort in increasing
			// order; happiness is compared as text.
			_listWorkers = _ascendingSorting
				? _listWorkers.OrderByDescending(x => x.Name.text).ToList()
				: _listWorkers.OrderBy(x => x.Name.text).ToList();
		}

		private void SortByProfession()
		{
			_listWorkers = _ascendingSorting
				? _listWorkers.OrderByDescending(x => x.Profession.text).ToList()
				: _listWorkers.OrderBy(x => x.Profession.text).ToList();
		}

		private void SortByHappiness()
		{
			_listWorkers = _ascendingSorting
				? _listWorkers.OrderByDescending(x => x.Happiness.text).ToList()
				: _listWorkers.OrderBy(x => x.Happiness.text).ToList();
		}

		private void SortByAttribute(int p_index)
		{
			// Attributes use the opposite direction from the other columns, so the default order
			// puts the highest level first; levels are compared as text, so "9" ranks above "10"
			// in that order.
			_listWorkers = _ascendingSorting
				? _listWorkers.OrderBy(x => x.Attributes[p_index].Level.text).ToList()
				: _listWorkers.OrderByDescending(x => x.Attributes[p_index].Level.text).ToList();
		}

		#endregion
	}
}
