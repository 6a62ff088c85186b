/*
 * Holds one work-station stage's display and playback data: localized interaction and stage texts,
 * start, loop, finish and action animations, an action sound, and whether to snap the player using
 * a layer mask. The two Has properties tell callers which animation setups are fully assigned.
 */
using AK.Wwise;
using ElleLia.Core.Animator.Data;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Configs/Production/Work Station Stage Config", fileName = "Work_Station_Stage_Config")]
	public class WorkStationStageConfigSO : SerializedScriptableObject
	{
		[SerializeField] private LocalizedString _interactionText;
		[SerializeField] private LocalizedString _stageName;
		[SerializeField] private AnimationDataSO _animationStart;
		[SerializeField] private AnimationDataSO _animationLoop;
		[SerializeField] private AnimationDataSO _animationFinish;
		[SerializeField] private AnimationDataSO _animationAction;
		[SerializeField] private AK.Wwise.Event _actionSfx;
		[SerializeField] private bool _snapPlayerToMask;
		[SerializeField] private LayerMask _snapMask;

		/// <summary>
		/// The localized string is looked up again on every access, so it follows the current
		/// locale.
		/// </summary>
		public string InteractionText => _interactionText.GetLocalizedString();
		public string StageName => _stageName.GetLocalizedString();
		public AnimationDataSO AnimationStart => _animationStart;
		public AnimationDataSO AnimationLoop => _animationLoop;
		public AnimationDataSO AnimationFinish => _animationFinish;
		public AnimationDataSO AnimationAction => _animationAction;
		public AK.Wwise.Event ActionSfx => _actionSfx;
		public bool SnapPlayerToMask => _snapPlayerToMask;
		public LayerMask SnapMask => _snapMask;


		/// <summary>
		/// True only when start, loop and finish are all assigned; if any one is missing, the loop
		/// setup counts as absent.
		/// </summary>
		public bool HasLoopAnimations
		{
			get
			{
				return _animationStart != null && _animationLoop != null && _animationFinish != null;
			}
		}

		/// <summary>
		/// Independent of the loop set; a stage can have both, one or neither.
		/// </summary>
		public bool HasActionAnimation
		{
			get
			{
				return _animationAction != null;
			}
		}
	}
}
