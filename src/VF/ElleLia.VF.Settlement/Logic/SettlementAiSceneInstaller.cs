/*
 * Zenject installer asset that binds ISettlementAiSceneManager to one SettlementAiSceneManager.
 * That manager gets the inspector-assigned config and is created at install time instead of on
 * first request.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;
using ElleLia.VF.Settlement.Data;
using Zenject;

namespace ElleLia.VF.Settlement.Logic
{
	[CreateAssetMenu(menuName = "Installers/Settlement/Settlement Scene Ai Installer",
		fileName = "Settlement_Scene_Ai_Installer")]
	public class SettlementAiSceneInstaller : ScriptableObjectInstaller
	{
		[SerializeField] private SettlementAiSceneConfigSO _config;
		
		public override void InstallBindings()
		{
			Container.Bind<ISettlementAiSceneManager>()
				.To<SettlementAiSceneManager>()
				.AsSingle()
				.WithArguments(_config)
				.NonLazy();
		}
	}
}
