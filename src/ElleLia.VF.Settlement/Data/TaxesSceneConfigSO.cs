/*
 * Holds the tax settings: a whole-number tax per settler, and the icon, localized text and Wwise
 * sound for the tax-collected notification. It also holds the save reference that the tax data is
 * stored under.
 */
using UnityEngine;
using ElleLia.Core.Save.Data;
using UnityEngine.Localization;

namespace ElleLia.VF.Settlement.Data
{
	[CreateAssetMenu(menuName = "Configs/Settlement/Taxes Scene Config")]
	public class TaxesSceneConfigSO : ScriptableObject
	{
		[SerializeField] private int _taxPerSettler;
		public int TaxPerSettler => _taxPerSettler;

		[SerializeField] private Sprite _collectedTaxIcon = null;
		public Sprite CollectedTaxIcon => _collectedTaxIcon;

		[SerializeField] private LocalizedString _collectedTaxNotification = null;
		public LocalizedString CollectedTaxNotification => _collectedTaxNotification;

		[SerializeField] private AK.Wwise.Event _collectedTaxNotificationSfx = null;
		public AK.Wwise.Event CollectedTaxNotificationSfx => _collectedTaxNotificationSfx;

		[SerializeField] private SaveContainerElementRefSO _saveReference;
		public SaveContainerElementRefSO SaveReference => _saveReference;
	}
}
