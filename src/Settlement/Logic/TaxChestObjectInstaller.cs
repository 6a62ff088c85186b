/*
 * Unity installer that, on Install, builds a TaxChestObjectManager for this container. It passes
 * the inspector-set name, collect sound event, coin item scheme and three timelines, plus the
 * PlayableDirector that RequireComponent keeps on the same GameObject.
 */
using AK.Wwise;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace ElleLia.VF.Settlement.Logic
{
    [RequireComponent(typeof(PlayableDirector))]
    public class TaxChestObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private LocalizedString _localizedName;
        [SerializeField] private AK.Wwise.Event _collcetEvent;
        [SerializeField] private ItemSchemeSO _itemScheme;
        [SerializeField] private TimelineAsset _openingTimeline;
        [SerializeField] private TimelineAsset _closingTimeline;
        [SerializeField] private TimelineAsset _halfCloseTimeline;

        public override void Install() => new TaxChestObjectManager(Container, _localizedName, _collcetEvent, _itemScheme, _openingTimeline, _closingTimeline, _halfCloseTimeline, GetComponent<PlayableDirector>());
    }
}
