/*
 * Runs the daily consumption of settler needs. InitializeElement registers save and load and
 * starts a timer at the configured hour. Each time the timer fires, ConsumptionInterval runs
 * Consume, updates the critical-day counters and schedules the next firing one day later. Consume
 * builds a per-settler controller in _consumingSettler and has the helpers fill that settler's
 * remaining points from several sources: pooled leftover points, large fuel resources, the house
 * chest and the storages. Points that overshoot a need go back into the storage pools for later
 * settlers. TickElement separately totals the available points for display. The player item-use
 * handlers scale nutrition and hydration effects while an item is in use.
 */
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Effects.Data;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.Core.Statistics.Data;
using ElleLia.Helpers;
using ElleLia.Utility;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Notification.Data;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using JetBrains.Annotations;
using UnityEngine;
using DefaultNotification = ElleLia.VF.Notification.Logic.DefaultNotification;

namespace ElleLia.VF.Settlement.Logic
{

	/// <summary>
	/// This Manager controls the logic for all aspects of managing the settler consumption mechanic.They will 
	/// consume on a certain Interval of a day, based on SettlersConsumptionConfigSO
	/// </summary>
	public class SettlersConsumptionSceneManager : LogicManager<ISceneContainer>, ISettlersConsumptionSceneManager
	{
		public event System.Action OnConsume;
		public event System.Action OnConsumeDailyInterval;
		/// <summary>
		/// The combined result of each FloatDelegate event from InvokeAllMembers is added to 1.
		/// With no subscribers the ?? yields 0 and the multiplier is exactly 1.
		/// </summary>
		public event FloatDelegate OnGetConsumptionModifiers;
		public event FloatDelegate OnGetHydrationModifier;
		public event FloatDelegate OnGetNutritionModifier;

		public SettlersConsumptionConfigSO Config { get; }

		/// <summary>
		/// These totals are only rebuilt by TickElement, so they can lag behind storage changes by
		/// several ticks.
		/// </summary>
		public int NutritionAmount => _calculatedNutritionAmount;
		public int MedsAmount => _calculatedMedsAmount;
		public int HydrationAmount => _calculatedHydrationAmount;
		public int FuelAmount => _calculatedFuelAmount;
		public int ClothingAmount => _calculatedClothingAmount;
		/// <summary>
		/// The need toggles default to true and are persisted by Save and Load. Turning one off
		/// makes the matching Has*Points check report no points and skips that need's pooled draw,
		/// so items stop counting toward it.
		/// </summary>
		public bool EnableNutritionNeed { get; set; } = true;
		public bool EnableMedsNeed { get; set; } = true;
		public bool EnableHydrationNeed { get; set; } = true;
		public bool EnableFuelNeed { get; set; } = true;
		public bool EnableClothingNeed { get; set; } = true;
		public bool EnableHousingNeed { get; set; } = true;

		/// <summary>
		/// Compared against the ElementID value of an effect's definition in the player item-use
		/// handlers to pick out nutrition and hydration effects.
		/// </summary>
		private const int NUTRITION_STATISTIC_ID = 1114126;
		private const int HYDRATION_STATISTIC_ID = 1114125;

		private ISaveSceneManager _saveManager = null;
		private ISettlersSceneManager _settlersManager = null;
		private IStorageSceneManager _storagesManager = null;
		private IDateTimeSceneManager _dateTimeManager = null;
		private INotificationSceneManager _notificationsManager = null;
		private IConstructionSceneManager _constructionManager = null;
		private IItemUsageObjectManager _itemUsagePlayerManager = null;

		/// <summary>
		/// Holds the controller of the settler currently being served. Consume replaces it for each
		/// settler, and the consumption helpers read and update it, so they may only run after it
		/// has been assigned.
		/// </summary>
		private SettlerConsumptionController _consumingSettler = null;

		/// <summary>
		/// Counts whole water items taken during consumption. RestoreWaterskins turns the count
		/// into new waterskins and resets it to 0. The count is also saved, so it survives a save
		/// and load.
		/// </summary>
		private int _waterskinsToAdd = 0;

		private int _calculationDropFrames = 0;
		private int _calculatedNutritionAmount = 0;
		private int _calculatedMedsAmount = 0;
		private int _calculatedHydrationAmount = 0;
		private int _calculatedFuelAmount = 0;
		private int _calculatedClothingAmount = 0;

		private List<ISettlerAiManager> _settlers = null;

		/// <summary>
		/// Holds the unscaled ValueToAdd from PlayerUsingItemHandler until PlayerUsedItemHandler
		/// writes it back.
		/// </summary>
		private float _cacheUsingItemNutritionValue = 0f;
		private float _cacheUsingItemHydrationValue = 0f;

		public SettlersConsumptionSceneManager(ISceneContainer p_scene, SettlersConsumptionConfigSO p_config) : base(p_scene)
		{
			Config = p_config;
		}

		/// <summary>
		/// The managers are fetched first because SetFirstInterval reads _dateTimeManager. The
		/// player handlers are subscribed last and stay attached to the player's item-usage
		/// manager.
		/// </summary>
		public void InitializeElement()
		{
			_saveManager = Container.GetElement<ISaveSceneManager>(true);
			_settlersManager = Container.GetElement<ISettlersSceneManager>(true);
			_constructionManager = Container.GetElement<IConstructionSceneManager>(true);
			_storagesManager = Container.GetElement<IStorageSceneManager>(true);
			_dateTimeManager = Container.GetElement<IDateTimeSceneManager>(true);
			_notificationsManager = Container.GetElement<INotificationSceneManager>(true);

			_saveManager.SubscribeRegister(Config.SaveRef, Save, Load);
			
			SetFirstInterval();

			_itemUsagePlayerManager = Container.Project.Player.GetElement<IItemUsageObjectManager>(true);
			_itemUsagePlayerManager.OnUsingItem += PlayerUsingItemHandler;
			_itemUsagePlayerManager.OnUsedItem += PlayerUsedItemHandler;
		}

		/// <summary>
		/// Create first timer based on config
		/// </summary>
		private void SetFirstInterval()
		{
			// Minutes from the game's starting time to the consumption hour. For example, a
			// consumption hour of 8:30 gives 510 and a starting time of 6:00 gives 360, so the
			// first timer fires 150 minutes after the current time.
			float time = Config.HourOfConsumption.Minute + Config.HourOfConsumption.Hour * 60;
			time -= _dateTimeManager.Config.StartingTime.Hour * 60 + _dateTimeManager.Config.StartingTime.Minute;
			
			CreateTimer((ulong)Mathf.Round(time));
		}

		/// <summary>
		/// Create timer that fires after the given amount of minutes from the current time
		/// </summary>
		/// <param name="p_minutes"></param>
		private void CreateTimer(ulong p_minutes)
		{
			// The timer takes an absolute minute. For example, at TotalGameMinutes 1000 with
			// p_minutes 1440 it fires at minute 2440.
			ulong intervalTime = _dateTimeManager.Day.TotalGameMinutes + p_minutes;
			_dateTimeManager.CreateTimer(intervalTime, this, ConsumptionInterval);
		}

		/// <summary>
		/// Trigger Consumption event from the Settlers
		/// </summary>
		private void ConsumptionInterval()
		{
			// Consume runs first so that DailyCriticalConsumptionUpdate reads this interval's
			// consumed fractions. Each firing schedules exactly one successor a full day later,
			// which keeps the daily cycle going.
			Consume();
			DailyCriticalConsumptionUpdate();

			// Trigger the next interval
			CreateTimer(Day.MINUTES_PER_DAY);

			OnConsumeDailyInterval?.Invoke();
		}

		/// <summary>
		/// Basically when player uses item - we need to save values and modify it for consumption time (since consumption items are actually arrays with lists inside of them)
		/// </summary>
		/// <param name="p_usableItem"></param>
		private void PlayerUsedItemHandler(UsableItem p_usableItem)
		{
			// Writes the cached unscaled values back onto the item's effect parameters, so the
			// multiplier applied in PlayerUsingItemHandler does not stay on the item for its next
			// use. The cache is written regardless of which item set it.
			if (p_usableItem is not BufferItem statisticItem)
			{
				return;
			}

			foreach (EffectWithParameters effect in statisticItem.Effects)
			{
				if (effect.Definition.ElementID.Value == NUTRITION_STATISTIC_ID)
				{
					((ExStatisticEffect.Parameters)effect.Parameters).ValueToAdd = _cacheUsingItemNutritionValue;
				}

				if (effect.Definition.ElementID.Value == HYDRATION_STATISTIC_ID)
				{
					((ExStatisticEffect.Parameters)effect.Parameters).ValueToAdd = _cacheUsingItemHydrationValue;
				}
			}
		}

		/// <summary>
		/// When player uses item - we need to consume less points if player has specific perks
		/// </summary>
		/// <param name="p_usableItem"></param>
		private void PlayerUsingItemHandler(UsableItem p_usableItem)
		{
			// Caches the original ValueToAdd and then scales it for the duration of the use. For
			// example, a value of 30 with a perk sum of 0.5 becomes 45, and PlayerUsedItemHandler
			// restores the 30 afterwards.
			if (p_usableItem is not BufferItem statisticItem)
			{
				return;
			}

			foreach (EffectWithParameters effect in statisticItem.Effects)
			{
				if (effect.Definition.ElementID.Value == NUTRITION_STATISTIC_ID)
				{
					ExStatisticEffect.Parameters parameters = effect.Parameters as ExStatisticEffect.Parameters;
					_cacheUsingItemNutritionValue = parameters.ValueToAdd;

					parameters.ValueToAdd *= GetNutritionModifier();
				}

				if (effect.Definition.ElementID.Value == HYDRATION_STATISTIC_ID)
				{
					ExStatisticEffect.Parameters parameters = effect.Parameters as ExStatisticEffect.Parameters;
					_cacheUsingItemHydrationValue = parameters.ValueToAdd;

					parameters.ValueToAdd *= GetHydrationModifier();
				}
			}
		}

		/// <summary>
		/// Get bonus to this modifier based on what player perks are
		/// </summary>
		/// <returns></returns>
		private float GetHydrationModifier()
		{
			// The perk bonus is additive on top of 1, so a summed bonus of 0.25 yields a
			// multiplier of 1.25.
			float modifier = OnGetHydrationModifier?.InvokeAllMembers() ?? 0f;
			return 1f + modifier;
		}

		/// <summary>
		/// Get bonus to this modifier based on what player perks are
		/// </summary>
		/// <returns></returns>
		private float GetNutritionModifier()
		{
			float modifier = OnGetNutritionModifier?.InvokeAllMembers() ?? 0f;
			return 1f + modifier;
		}

		/// <summary>
		/// Keep track of how much consumption items for settlers are there in storage and buildings
		/// </summary>
		public void TickElement()
		{
			// Calculate it once in 0.1 second
			if (_calculationDropFrames < 6)
			{
				// The counter runs from 0 to 5 across six early returns and is reset after a
				// calculation, so the totals are rebuilt on every seventh call.
				_calculationDropFrames++;
				return;
			}

			var storageItemsLookup = GetItemsFromStorages();
			var houseItemsLookup = GetItemsFromHouses();

			// The totals are zeroed before both lists are summed, so storage and house points add
			// together without carrying over from the previous calculation.
			_calculatedNutritionAmount = 0;
			_calculatedMedsAmount = 0;
			_calculatedHydrationAmount = 0;
			_calculatedFuelAmount = 0;
			_calculatedClothingAmount = 0;

			UpdateCalculationsFromList(storageItemsLookup);
			UpdateCalculationsFromList(houseItemsLookup);

			_calculationDropFrames = 0;
		}

		/// <summary>
		/// Go through all the items in the storage/building inventory and add the points from their consumption promise to display the total in UI
		/// </summary>
		/// <param name="p_itemsLookup"></param>
		private void UpdateCalculationsFromList(List<KeyValuePair<UlongID, Dictionary<string, ItemStack>>> p_itemsLookup)
		{
			// Each stack adds its per-item points times its amount. For example, 4 items worth 5
			// fuel add 20. Clothing counts each item's durability capped at
			// ClothesDurabilityUsage: durability 80 with a usage of 30 counts as 30 per item.
			foreach (KeyValuePair<UlongID, Dictionary<string, ItemStack>> idStackGroup in p_itemsLookup)
			{
				if (idStackGroup.Value == null || idStackGroup.Value.Count <= 0)
				{
					continue;
				}

				foreach (ItemStack stack in idStackGroup.Value.Values)
				{
					if (HasFuelPoints(stack.Item, out int fuelPoints))
					{
						_calculatedFuelAmount += fuelPoints * stack.Amount;
					}

					if (HasMedsPoints(stack.Item, out int medsPoints))
					{
						_calculatedMedsAmount += medsPoints * stack.Amount;
					}

					if (HasNutritionOrWaterPoints(stack.Item, out int nutritionPoints, out int hydrationPoints))
					{
						_calculatedNutritionAmount += nutritionPoints * stack.Amount;
						_calculatedHydrationAmount += hydrationPoints * stack.Amount;
					}

					if (HasClothDurability(stack.Item, out float durability))
					{
						_calculatedClothingAmount += Mathf.Min((int)durability, Config.ClothesDurabilityUsage) * stack.Amount;
					}
				}
			}
		}

		/// <summary>
		/// Invoke Consumption action
		/// Go through each Settler and check if we have enough consumption items in the storages/their houses to drain the needs.
		/// Apply negative effects to the settlers digging into low inventory supply
		/// </summary>
		public void Consume()
		{
			// Order by house - cause when place is grouped by what is positioned together
			_settlers = _settlersManager.AliveSettlers
				.OrderByDescending(p_x => p_x.House?.Construction.GameObject.name)
				.ToList();

			// _settlers is sorted descending by house object name. The default string comparer
			// ranks a null name lowest, so homeless settlers come after housed ones. With no alive
			// settlers the method returns before waterskins, notifications and OnConsume run.
			if (_settlers.Count <= 0)
			{
				return;
			}

			// The consumption modifier is computed once and shared by every settler's controller
			// in this call.
			float additionalConsumptionModifier = 1f + (OnGetConsumptionModifiers?.InvokeAllMembers() ?? 0f);

			for (var index = 0; index < _settlers.Count; index++)
			{
				ISettlerAiManager settler = _settlers[index];

				// Settlers flagged IGNORE_NEEDS take nothing here and are also skipped by the
				// critical-day update and the notifications.
				if (settler.Flags.HasFlag(SettlerFlags.IGNORE_NEEDS))
				{
					continue;
				}

				_consumingSettler = new SettlerConsumptionController(settler, Config, additionalConsumptionModifier);
				_consumingSettler.ResetConsumption();

				// Housed settlers draw pooled points, then large fuel items, then their own chest,
				// then the shared storages. Homeless settlers get no pooled fuel, no large fuel
				// and no chest, only the other pooled needs and the storages.
				if (settler.House != null)
				{
					_consumingSettler.DebugText += (" (" + settler.House.Construction.GameObject.name + ")\n").Replace("_", " ");

					ConsumeStorageAdditionalResources();
					
					ConsumeLargeFuelFromStorage();

					HouseItemsConsumption();
					StorageItemsConsumption();
				}
				else
				{
					_consumingSettler.DebugText += " (Homeless)\n";

					ConsumeStorageAdditionalResources();

					StorageItemsConsumption();
				}

				// Called only after every source has been drawn from, so the controller's
				// remaining points reflect all the items taken for this settler. Each call
				// receives its need toggle.
				_consumingSettler.UpdateFuelConsumption(EnableFuelNeed);
				_consumingSettler.UpdateMedsConsumption(EnableMedsNeed);
				_consumingSettler.UpdateNutritionConsumption(EnableNutritionNeed);
				_consumingSettler.UpdateHydrationConsumption(EnableHydrationNeed);
				_consumingSettler.UpdateClothingConsumption(EnableClothingNeed);

				_consumingSettler.DebugText += "\n\nConsumption Stats:\n";
				// The logged fraction is scaled by the usage. For example, FuelConsumed 0.5 with a
				// FuelUsage of 40 prints "50% (20/40)".
				_consumingSettler.DebugText += $"- Fuel: {settler.Needs.Consumption.FuelConsumed * 100f}% ({settler.Needs.Consumption.FuelConsumed * Config.FuelUsage}/{Config.FuelUsage})\n";
				_consumingSettler.DebugText +=
					$"- Meds: {settler.Needs.Consumption.MedsConsumed * 100f}% ({settler.Needs.Consumption.MedsConsumed * _consumingSettler.TotalMedsToConsume}/{_consumingSettler.TotalMedsToConsume})\n";
				_consumingSettler.DebugText +=
					$"- Nutrition: {settler.Needs.Consumption.NutritionConsumed * 100f}% ({settler.Needs.Consumption.NutritionConsumed * Config.NutritionUsage}/{Config.NutritionUsage})\n";
				_consumingSettler.DebugText +=
					$"- Hydration: {settler.Needs.Consumption.HydrationConsumed * 100f}% ({settler.Needs.Consumption.HydrationConsumed * Config.HydrationUsage}/{Config.HydrationUsage})\n";
				_consumingSettler.DebugText +=
					$"- Clothing: {settler.Needs.Consumption.ClothingConsumed * 100f}% ({settler.Needs.Consumption.ClothingConsumed * Config.ClothesDurabilityUsage}/{Config.ClothesDurabilityUsage})\n";

				Debug.Log(_consumingSettler.DebugText);
			}

			// A second pass gives every settler in _settlers a fresh controller and lets it draw
			// any points still left in the storage pools. Its debug text is logged only when
			// something was drawn.
			if (_storagesManager.HasAdditionalConsumption)
			{
				for (var index = 0; index < _settlers.Count; index++)
				{
					ISettlerAiManager settler = _settlers[index];

					_consumingSettler = new SettlerConsumptionController(settler, Config, additionalConsumptionModifier)
					{
						DebugText = settler.BaseInfo.Name + " | Second Additional Iteration\n"
					};

					if (ConsumeStorageAdditionalResources())
					{
						Debug.Log(_consumingSettler.DebugText);
					}
				}
			}

			Debug.Log("Storage Additional Points Left:\n" +
				$"- Fuel: {_storagesManager.AdditionalFuel}\n" +
				$"- Meds: {_storagesManager.AdditionalMeds}\n" +
				$"- Nutrition: {_storagesManager.AdditionalNutrition}\n" +
				$"- Hydration: {_storagesManager.AdditionalHydration}\n" +
				$"- Clothes: {_storagesManager.AdditionalClothing}\n");

			// Waterskins and notifications run after both passes, using the _settlers list sorted
			// at the start of this call.
			RestoreWaterskins();

			SetNotifications();

			OnConsume?.Invoke();
		}

		/// <summary>
		/// Update which settlers receive a critical strike daily (for each critical need with count X in a row they lose moral and may run away)
		/// </summary>
		private void DailyCriticalConsumptionUpdate()
		{
			// The alive list is fetched again here, so settlers added or removed since Consume are
			// taken into account.
			_settlers = _settlersManager.AliveSettlers
				.OrderByDescending(p_x => p_x.House?.Construction.GameObject.name)
				.ToList();

			for (var index = 0; index < _settlers.Count; index++)
			{
				ISettlerAiManager settler = _settlers[index];

				if (settler.Flags.HasFlag(SettlerFlags.IGNORE_NEEDS))
				{
					continue;
				}

				// Each need's counter is updated independently against its own threshold.
				SetCriticalParams(settler.Needs.Consumption.FuelConsumed, Config.CriticalFuelThreshold, ref settler.Needs.Consumption.CriticalFuelDaysPenalty);
				SetCriticalParams(settler.Needs.Consumption.NutritionConsumed, Config.CriticalNutritionThreshold, ref settler.Needs.Consumption.CriticalNutritionDaysPenalty);
				SetCriticalParams(settler.Needs.Consumption.HydrationConsumed, Config.CriticalHydrationThreshold, ref settler.Needs.Consumption.CriticalHydrationDaysPenalty);
				SetCriticalParams(settler.Needs.Consumption.MedsConsumed, Config.CriticalMedsThreshold, ref settler.Needs.Consumption.CriticalMedsDaysPenalty);
				SetCriticalParams(settler.Needs.Consumption.ClothingConsumed, Config.CriticalClothesThreshold, ref settler.Needs.Consumption.CriticalClothingDaysPenalty);
			}
		}

		private void SetCriticalParams(float p_consumed, int threshold, ref int criticalDays)
		{
			// The consumed fraction is compared as a percentage. For example, 0.45 becomes 45,
			// which is below a threshold of 50, so the counter grows by one. Reaching 0.6 resets
			// it to 0, so the counter measures consecutive days below the threshold.
			if (p_consumed * 100f < threshold)
			{
				criticalDays++;
			}
			else
			{
				criticalDays = 0;
			}
		}

		/// <summary>
		/// Add actual notifications showing that some needs are untouched (not consumer by a settler) based on settlers flags
		/// </summary>
		private void SetNotifications()
		{
			// Each flag turns true if any counted settler got less than the full amount of that
			// need, so at most one notification per need is printed however many settlers fall
			// short.
			bool runOutOfFuel = false;
			bool runOutOfMeds = false;
			bool runOutOfNutrition = false;
			bool runOutOfHydration = false;
			bool runOutOfClothes = false;

			foreach (ISettlerAiManager settlerAiManager in _settlers)
			{
				if (settlerAiManager.Flags.HasFlag(SettlerFlags.IGNORE_NEEDS))
				{
					continue;
				}

				if (settlerAiManager.Needs.Consumption.FuelConsumed < 1f)
				{
					runOutOfFuel = true;
				}

				if (settlerAiManager.Needs.Consumption.MedsConsumed < 1f)
				{
					runOutOfMeds = true;
				}

				if (settlerAiManager.Needs.Consumption.NutritionConsumed < 1f)
				{
					runOutOfNutrition = true;
				}

				if (settlerAiManager.Needs.Consumption.HydrationConsumed < 1f)
				{
					runOutOfHydration = true;
				}

				if (settlerAiManager.Needs.Consumption.ClothingConsumed < 1f)
				{
					runOutOfClothes = true;
				}

				// Once all five flags are set, further settlers cannot change the result.
				if (runOutOfFuel && runOutOfMeds && runOutOfNutrition && runOutOfHydration && runOutOfClothes)
				{
					break;
				}
			}

			if (runOutOfFuel)
			{
				_notificationsManager.Print(new DefaultNotification(Config.RunOutOfFuelNotification.GetLocalizedString(), Config.RunOutOfFuelIcon));
			}

			if (runOutOfMeds)
			{
				_notificationsManager.Print(new DefaultNotification(Config.RunOutOfMedsNotification.GetLocalizedString(), Config.RunOutOfMedsIcon));
			}

			if (runOutOfNutrition)
			{
				_notificationsManager.Print(new DefaultNotification(Config.RunOutOfFoodNotification.GetLocalizedString(), Config.RunOutOfFoodIcon));
			}

			if (runOutOfHydration)
			{
				_notificationsManager.Print(new DefaultNotification(Config.RunOutOfWaterNotification.GetLocalizedString(), Config.RunOutOfWaterIcon));
			}

			if (runOutOfClothes)
			{
				_notificationsManager.Print(new DefaultNotification(Config.MissingClothesNotification.GetLocalizedString(), Config.MissingClothesIcon));
			}

			// The voice line plays at most once per call, whenever any need fell short.
			if (runOutOfFuel || runOutOfMeds || runOutOfNutrition || runOutOfHydration || runOutOfClothes)
			{
				_notificationsManager.Say(VoiceNotificationType.SettlersRunningOut);
			}
		}

		/// <summary>
		/// Add usable items here from storages to points we need 
		/// </summary>
		/// <param name="p_itemsLookup"></param>
		/// <param name="p_consumptionList"></param>
		private void SetConsumptionList(IEnumerable<KeyValuePair<UlongID, Dictionary<string, ItemStack>>> p_itemsLookup, List<Consumption> p_consumptionList)
		{
			// The stack groups are ordered by random keys, and ToList fixes that order before
			// iterating, so which source is drained first differs between calls.
			var rng = new System.Random();

			foreach (KeyValuePair<UlongID, Dictionary<string, ItemStack>> idStackGroup in p_itemsLookup.OrderBy(p_x => rng.Next()).ToList())
			{
				if (idStackGroup.Value == null || idStackGroup.Value.Count <= 0)
				{
					continue;
				}

				// CreateConsumption returns null for items worth nothing to an enabled need, and
				// AddConsumption ignores null, so such stacks are skipped.
				foreach (KeyValuePair<string, ItemStack> stack in idStackGroup.Value)
				{
					Consumption consumption = CreateConsumption(stack.Value);
					AddConsumption(consumption, p_consumptionList);
				}
			}
		}

		/// <summary>
		/// Create consumption item which will be either removed or updated after buildings and storages were parsed
		/// </summary>
		/// <param name="p_itemStack"></param>
		/// <returns></returns>
		private Consumption CreateConsumption(ItemStack p_itemStack)
		{
			// Only needs whose Has* check succeeds get points. Clothing points per item are capped
			// at ClothesDurabilityUsage.
			var consumption = new Consumption()
			{
				Stack = p_itemStack
			};

			bool hasItemsPoints = false;

			if (HasFuelPoints(p_itemStack.Item, out int fuelPoints))
			{
				consumption.FuelPoints = fuelPoints;
				hasItemsPoints = true;
			}

			if (HasMedsPoints(p_itemStack.Item, out int medsPoints))
			{
				consumption.MedPoints = medsPoints;
				hasItemsPoints = true;
			}

			if (HasNutritionOrWaterPoints(p_itemStack.Item, out int nutritionPoints, out int hydrationPoints))
			{
				consumption.NutritionPoints = nutritionPoints;
				consumption.HydrationPoints = hydrationPoints;
				hasItemsPoints = true;
			}

			if (HasClothDurability(p_itemStack.Item, out float clothesDurability))
			{
				consumption.ClothingPoints = Mathf.Min((int)clothesDurability, Config.ClothesDurabilityUsage);
				hasItemsPoints = true;
			}

			if (hasItemsPoints)
			{
				if (p_itemStack.Item is UsableItem usableItem)
				{
					consumption.Usable = usableItem;
				}
			}
			else
			{
				// A null result means the item serves no enabled need.
				return null;
			}

			return consumption;
		}

		/// <summary>
		/// Add $points from item itself and modify it in storage/building
		/// Since stacks can go < 1 usability, we need to keep track of how many usages of the item for the amounts we removed and take all the points we need for them (based on total item amount inside the stack)
		/// </summary>
		/// <param name="p_consumption"></param>
		/// <param name="p_consumptionList"></param>
		private void AddConsumption([CanBeNull] Consumption p_consumption, List<Consumption> p_consumptionList)
		{
			if (p_consumption == null)
			{
				return;
			}

			// usesPerCons is the number of usages one item of the stack provides. A usable item
			// gives at least 1. A clothing item gives its durability divided by
			// ClothesDurabilityUsage, rounded up: 70 with a usage of 30 gives 3. Anything else
			// gives 1.
			bool isUsable = p_consumption.Usable != null;
			bool isClothing = p_consumption.Stack.Item.ItemCategory.TypeID == Config.ClothType.ElementID;
			ClothItem clothItem = isClothing ? (ClothItem)p_consumption.Stack.Item : null;

			float usesPerCons = 1f;
			if (isUsable)
			{
				usesPerCons = Mathf.Max(1f, p_consumption.Usable.UsageValue);
			}
			else if (isClothing)
			{
				usesPerCons = Mathf.CeilToInt((float)clothItem.Durability / Config.ClothesDurabilityUsage);
			}

			// A stack of 2 clothing items at 3 usages each offers 6 usages in total.
			float totalStackUsages = usesPerCons * p_consumption.Stack.Amount;
			float usagesConsumedFromStack = 0f;

			// Returns true while any need this item serves would still be short after the given
			// number of usages.
			bool CanConsumeAnyPoints(Consumption p_toConsume, float p_usagesConsumed)
			{
				bool needFuel = p_toConsume.FuelPoints > 0 && p_usagesConsumed * p_toConsume.FuelPoints < _consumingSettler.FuelToConsumeLeft;
				bool needMeds = p_toConsume.MedPoints > 0 && p_usagesConsumed * p_toConsume.MedPoints < _consumingSettler.MedsToConsumeLeft;
				bool needNutrition = p_toConsume.NutritionPoints > 0 && p_usagesConsumed * p_toConsume.NutritionPoints < _consumingSettler.NutritionToConsumeLeft;
				bool needHydration = p_toConsume.HydrationPoints > 0 && p_usagesConsumed * p_toConsume.HydrationPoints < _consumingSettler.HydrationToConsumeLeft;
				bool needClothes = p_toConsume.ClothingPoints > 0 && p_usagesConsumed * p_consumption.ClothingPoints < _consumingSettler.ClothingPointsToConsumeLeft;

				return needFuel || needMeds || needNutrition || needHydration || needClothes;
			}

			// Adds one usage at a time and may overshoot. For example, at 20 nutrition per usage
			// with 50 left, the checks at 0, 20 and 40 all pass, giving 3 usages (60 points).
			// UpdateDataWithNewConsumption then returns the extra 10 to the pool.
			while (CanConsumeAnyPoints(p_consumption, usagesConsumedFromStack) && usagesConsumedFromStack < totalStackUsages)
			{
				usagesConsumedFromStack++;
			}

			// This mean we also have clothes in that stack but no fuel need left and don't use any cloth from it cause of it 
			if (usagesConsumedFromStack == 0f)
			{
				return;
			}

			// Only whole items are removed from the source. For example, 3 usages at 2 per item
			// take 1 item.
			int amountTaken = Mathf.FloorToInt(usagesConsumedFromStack / usesPerCons);
			float decimalUsableCopy = isUsable ? p_consumption.Usable.UsageValue : 0f;

			if (isUsable)
			{
				p_consumption.Usable.UsageValue = Mathf.Max(0f, p_consumption.Usable.UsageValue - usagesConsumedFromStack - amountTaken * usesPerCons);
			}
			else if (isClothing)
			{
				clothItem.Durability = (ushort)Mathf.Max(0f, clothItem.Durability - usagesConsumedFromStack * Config.ClothesDurabilityUsage - amountTaken * usesPerCons);
			}

			// The recorded stack is a copy holding only the taken amount, and the caller removes
			// exactly that amount. It can be 0 when only part of an item was used, and the callers
			// skip removal in that case.
			p_consumption.Stack = new ItemStack(p_consumption.Stack) { Amount = amountTaken };

			// NOTE: if we take the whole stack of item with decimal usability we don't need to modify the UsageValue
			if (isUsable && p_consumption.Stack.Amount > 0)
			{
				UsableItem usableItem = p_consumption.Stack.Item as UsableItem;
				if (usableItem != null)
				{
					usableItem.UsageValue = decimalUsableCopy;
				}
			}

			p_consumptionList.Add(p_consumption);

			// Each whole water item taken adds one waterskin for RestoreWaterskins to give back.
			if (p_consumption.Stack.Item.IsWater())
			{
				_waterskinsToAdd += amountTaken;
			}

			UpdateDataWithNewConsumption(p_consumption, amountTaken, usagesConsumedFromStack);
		}

		/// <summary>
		/// Update and distribute needed points between storage additional points and the rest for settlerX
		/// </summary>
		/// <param name="p_consumption"></param>
		/// <param name="p_amountTaken"></param>
		/// <param name="p_usageTaken"></param>
		private void UpdateDataWithNewConsumption(Consumption p_consumption, int p_amountTaken, float p_usageTaken)
		{
			// The overshoot for each need is its points taken minus the points left, floored at 0.
			// It must be computed before the remaining points are reduced. For example, taking 60
			// with 50 left adds 10 to the pool and leaves 0.
			int fuelConsumed = Mathf.Max(0, Mathf.RoundToInt((p_usageTaken * p_consumption.FuelPoints) - _consumingSettler.FuelToConsumeLeft));
			int medsConsumed = Mathf.Max(0, Mathf.RoundToInt((p_usageTaken * p_consumption.MedPoints) - _consumingSettler.MedsToConsumeLeft));
			int nutritionConsumed = Mathf.Max(0, Mathf.RoundToInt((p_usageTaken * p_consumption.NutritionPoints) - _consumingSettler.NutritionToConsumeLeft));
			int hydrationConsumed = Mathf.Max(0, Mathf.RoundToInt((p_usageTaken * p_consumption.HydrationPoints) - _consumingSettler.HydrationToConsumeLeft));
			int clothingConsumed = Mathf.Max(0, Mathf.RoundToInt((p_usageTaken * p_consumption.ClothingPoints) - _consumingSettler.ClothingPointsToConsumeLeft));

			_storagesManager.AdditionalFuel += fuelConsumed;
			_storagesManager.AdditionalMeds += medsConsumed;
			_storagesManager.AdditionalNutrition += nutritionConsumed;
			_storagesManager.AdditionalHydration += hydrationConsumed;
			_storagesManager.AdditionalClothing += clothingConsumed;

			_consumingSettler.FuelToConsumeLeft = Mathf.Max(0, Mathf.RoundToInt(_consumingSettler.FuelToConsumeLeft - p_usageTaken * p_consumption.FuelPoints));
			_consumingSettler.MedsToConsumeLeft = Mathf.Max(0, Mathf.RoundToInt(_consumingSettler.MedsToConsumeLeft - p_usageTaken * p_consumption.MedPoints));
			_consumingSettler.NutritionToConsumeLeft = Mathf.Max(0, Mathf.RoundToInt(_consumingSettler.NutritionToConsumeLeft - p_usageTaken * p_consumption.NutritionPoints));
			_consumingSettler.HydrationToConsumeLeft = Mathf.Max(0, Mathf.RoundToInt(_consumingSettler.HydrationToConsumeLeft - p_usageTaken * p_consumption.HydrationPoints));
			_consumingSettler.ClothingPointsToConsumeLeft = Mathf.Max(0, Mathf.RoundToInt(_consumingSettler.ClothingPointsToConsumeLeft - p_usageTaken * p_consumption.ClothingPoints));

			// The debug text records, for each need, the points kept by this settler and the
			// overshoot sent to the storage pool.
			p_consumption.DebugText = $"x{p_amountTaken} ({p_usageTaken} usages) {p_consumption.Stack.Item.Name} ";

			if (p_consumption.FuelPoints > 0)
			{
				p_consumption.DebugText += $"| {(p_usageTaken * p_consumption.FuelPoints) - fuelConsumed} Fuel taken ({fuelConsumed} additional left)";
			}

			if (p_consumption.MedPoints > 0)
			{
				p_consumption.DebugText += $"| {(p_usageTaken * p_consumption.MedPoints) - medsConsumed} Meds taken ({medsConsumed} additional left)";
			}

			if (p_consumption.NutritionPoints > 0)
			{
				p_consumption.DebugText += $"| {(p_usageTaken * p_consumption.NutritionPoints) - nutritionConsumed} Nutrition taken ({nutritionConsumed} additional left)";
			}

			if (p_consumption.HydrationPoints > 0)
			{
				p_consumption.DebugText += $"| {(p_usageTaken * p_consumption.HydrationPoints) - hydrationConsumed} Hydration taken ({hydrationConsumed} additional left)";
			}

			if (p_consumption.ClothingPoints > 0)
			{
				p_consumption.DebugText += $"| {(p_usageTaken * p_consumption.ClothingPoints) - clothingConsumed} Cloths Durability taken ({clothingConsumed} additional left)";
			}
		}

		/// <summary>
		/// Get additional consumption resources from storage separately from the stack items
		/// </summary>
		/// <returns></returns>
		private bool ConsumeStorageAdditionalResources()
		{
			// Each pool is clamped to at least 0 before use, and the settler takes the smaller of
			// the pool and its remaining need. For example, 30 left with 12 pooled takes 12,
			// leaving 18 needed and the pool empty.
			int fuelConsumed = 0 ;
			int medsConsumed = 0;
			int nutritionConsumed = 0;
			int hydrationConsumed = 0;
			int clothingConsumed = 0;

			if (EnableFuelNeed)
			{
				// Pooled fuel only goes to settlers with a house.
				if (_consumingSettler.Settler.House != null)
				{
					_storagesManager.AdditionalFuel = Mathf.Max(0, _storagesManager.AdditionalFuel);
					fuelConsumed = Mathf.Min(_consumingSettler.FuelToConsumeLeft, _storagesManager.AdditionalFuel);
					_consumingSettler.FuelToConsumeLeft -= fuelConsumed;
					_storagesManager.AdditionalFuel = Mathf.Max(0, _storagesManager.AdditionalFuel - fuelConsumed);
				}

				if (fuelConsumed > 0)
				{
					_consumingSettler.DebugText += $"\n- Additional Fuel: {fuelConsumed}";
				}
			}

			if (EnableMedsNeed)
			{
				_storagesManager.AdditionalMeds = Mathf.Max(0, _storagesManager.AdditionalMeds);
				medsConsumed = Mathf.Min(_consumingSettler.MedsToConsumeLeft, _storagesManager.AdditionalMeds);
				_consumingSettler.MedsToConsumeLeft -= medsConsumed;
				_storagesManager.AdditionalMeds = Mathf.Max(0, _storagesManager.AdditionalMeds - medsConsumed);

				if (medsConsumed > 0)
				{
					_consumingSettler.DebugText += $"\n- Additional Meds: {medsConsumed}";
				}
			}

			if (EnableNutritionNeed)
			{
				_storagesManager.AdditionalNutrition = Mathf.Max(0, _storagesManager.AdditionalNutrition);
				nutritionConsumed = Mathf.Min(_consumingSettler.NutritionToConsumeLeft, _storagesManager.AdditionalNutrition);
				_consumingSettler.NutritionToConsumeLeft -= nutritionConsumed;
				_storagesManager.AdditionalNutrition = Mathf.Max(0, _storagesManager.AdditionalNutrition - nutritionConsumed);

				if (nutritionConsumed > 0)
				{
					_consumingSettler.DebugText += $"\n- Additional Nutrition: {nutritionConsumed}";
				}
			}

			if (EnableHydrationNeed)
			{
				_storagesManager.AdditionalHydration = Mathf.Max(0, _storagesManager.AdditionalHydration);
				hydrationConsumed = Mathf.Min(_consumingSettler.HydrationToConsumeLeft, _storagesManager.AdditionalHydration);
				_consumingSettler.HydrationToConsumeLeft -= hydrationConsumed;
				_storagesManager.AdditionalHydration = Mathf.Max(0, _storagesManager.AdditionalHydration - hydrationConsumed);

				if (hydrationConsumed > 0)
				{
					_consumingSettler.DebugText += $"\n- Additional Hydration: {hydrationConsumed}";
				}
			}

			if (EnableClothingNeed)
			{
				_storagesManager.AdditionalClothing = Mathf.Max(0, _storagesManager.AdditionalClothing);
				clothingConsumed = Mathf.Min(_consumingSettler.ClothingPointsToConsumeLeft, _storagesManager.AdditionalClothing);
				_consumingSettler.ClothingPointsToConsumeLeft -= clothingConsumed;
				_storagesManager.AdditionalClothing = Mathf.Max(0, _storagesManager.AdditionalClothing - clothingConsumed);

				if (clothingConsumed > 0)
				{
					_consumingSettler.DebugText += $"\n- Additional Cloth Durability: {clothingConsumed}";
				}
			}

			// The true result is what the second pass in Consume uses to decide whether to log.
			return fuelConsumed > 0 || medsConsumed > 0 || nutritionConsumed > 0 || hydrationConsumed > 0 || clothingConsumed > 0;
		}

		/// <summary>
		/// Go through all the storages and remove large items until we fulfill the fuel need for this current settler
		/// </summary>
		private void ConsumeLargeFuelFromStorage()
		{
			// Skipped when fuel is disabled, already covered, or the settler has no house.
			if (!EnableFuelNeed || _consumingSettler.FuelToConsumeLeft <= 0 || _consumingSettler.Settler.House == null)
			{
				return;
			}

			// The shuffle works on a copy, so the order of the config's list is not changed.
			var fuelLargeItems = new List<LargeConsumptionItem>(Config.FuelLargeItems);
			fuelLargeItems.Shuffle();

			int fuelConsumedByStorage = 0;

			foreach (LargeConsumptionItem largeItem in fuelLargeItems)
			{
				// Take 1 large items each time until we remove all of them in container or fulfill the fuel amount
				while (fuelConsumedByStorage < _consumingSettler.FuelToConsumeLeft &&
					_storagesManager.RemoveLargeResource(largeItem.LargeItem, 1))
				{
					fuelConsumedByStorage += largeItem.ConsumptionPoints;
					_consumingSettler.DebugText += $"\n- {largeItem.LargeItem.Name} ({largeItem.ConsumptionPoints} Fuel) / Storage";
				}
			}

			if (fuelConsumedByStorage > 0f)
			{
				_storagesManager.AdditionalFuel += Mathf.Max(0, fuelConsumedByStorage - _consumingSettler.FuelToConsumeLeft);
				_consumingSettler.FuelToConsumeLeft = Mathf.Max(0, _consumingSettler.FuelToConsumeLeft - fuelConsumedByStorage);
			}
		}
		
		/// <summary>
		/// Take needed points from storages themselves (not additional)
		/// </summary>
		private void StorageItemsConsumption()
		{
			// The storages are read again for every settler, so items removed for earlier settlers
			// are no longer offered.
			var items = GetItemsFromStorages();

			if (items == null || items.Count <= 0)
			{
				return;
			}

			SetConsumptionList(items, _consumingSettler.StorageConsumedItems);

			if (_consumingSettler.StorageConsumedItems.Count > 0)
			{
				foreach (Consumption cons in _consumingSettler.StorageConsumedItems)
				{
					_consumingSettler.DebugText += $"\n- {cons.DebugText} / Storage";

					// Only stacks with a positive amount are removed, and a failed removal is
					// logged without being retried.
					if (cons.Stack.Amount > 0 && !_storagesManager.Remove(cons.Stack))
					{
						Debug.LogError("Couldn't remove item from storage during consumption! " +
							$"({cons.Stack.Item.Name} x{cons.Stack.Amount}) from storages\"");
					}
				}

				// The list is cleared so that the next read of the controller's list starts empty.
				_consumingSettler.StorageConsumedItems.Clear();
			}
		}

		/// <summary>
		/// Restore waterskins that player had drank at the end of day
		/// </summary>
		private void RestoreWaterskins()
		{
			// Each counted water item yields one new waterskin. It goes to the storages first,
			// otherwise to the chest of the first housed settler in _settlers, otherwise to the
			// player's inventory. If storage refuses it and no settler has a house, that waterskin
			// is not placed.
			IInventoryObjectManager playerInventory = Container.Project.Player.GetElement<IInventoryObjectManager>(true);

			for (var i = 0; i < _waterskinsToAdd; i++)
			{
				Item waterskinInstance = Config.Waterskin.CreateEntityInstance(Container, 0u, "", true);
				var waterskinStack = new ItemStack(Container, waterskinInstance, 1);

				if (!_storagesManager.Add(waterskinStack))
				{
					foreach (ISettlerAiManager settler in _settlers)
					{
						if (settler.House != null)
						{
							if (settler.House.Chest.Inventory.Add(waterskinStack) == false)
							{
								playerInventory.Add(waterskinStack);
							}

							break;
						}
					}
				}
			}

			// The counter is reset even when some waterskins were not placed.
			_waterskinsToAdd = 0;
		}

		/// <summary>
		/// Get all items of storages (storage has ItemCategory restricted by type)
		/// </summary>
		/// <returns></returns>
		private List<KeyValuePair<UlongID, Dictionary<string, ItemStack>>> GetItemsFromStorages()
		{
			// Only non-empty storages contribute. The pairs refer to the storages' own stack
			// dictionaries, so later changes to those inventories show through them.
			List<KeyValuePair<UlongID, Dictionary<string, ItemStack>>> allAvailable = new(16);

			foreach (StorageCapacity storage in _storagesManager.StorageItemsLookup.Values)
			{
				if (storage.Inventory != null && !storage.Inventory.IsEmpty)
				{
					allAvailable.AddRange(storage.Inventory.ItemStacksLookup);
				}
			}

			return allAvailable;
		}

		/// <summary>
		/// Take needed points from houses of settlers themselves 
		/// </summary>
		private void HouseItemsConsumption()
		{
			// A settler only draws from its own house's chest, and an empty or missing chest adds
			// nothing.
			if (_consumingSettler.Settler.House?.Chest?.Inventory == null || _consumingSettler.Settler.House.Chest.Inventory.IsEmpty)
			{
				return;
			}

			SetConsumptionList(_consumingSettler.Settler.House.Chest.Inventory.ItemStacksLookup, _consumingSettler.HouseConsumedItems);

			if (_consumingSettler.HouseConsumedItems.Count > 0)
			{
				foreach (Consumption cons in _consumingSettler.HouseConsumedItems)
				{
					_consumingSettler.DebugText += $"\n- {cons.DebugText} / House";

					if (cons.Stack.Amount > 0 && !_consumingSettler.Settler.House.Chest.Inventory.Remove(cons.Stack))
					{
						Debug.LogError("Couldn't remove item from inventory during consumption! " +
							$"({cons.Stack.Item.Name} x{cons.Stack.Amount}) from p_house " +
							"\"" + _consumingSettler.Settler.House.Construction.GameObject.name + "\"");
					}
				}

				_consumingSettler.HouseConsumedItems.Clear();
			}
		}

		/// <summary>
		/// Get all items from building storages (has capacity restrictions by amount max)
		/// </summary>
		/// <returns></returns>
		public List<KeyValuePair<UlongID, Dictionary<string, ItemStack>>> GetItemsFromHouses()
		{
			// Gathers every house's chest and is used only for the display totals in TickElement,
			// not for consumption.
			var allAvailable = new List<KeyValuePair<UlongID, Dictionary<string, ItemStack>>>(16);

			foreach (IHouseBuildingManager house in _constructionManager.GetWithImplementer<IHouseBuildingManager>())
			{
				if (house.Chest != null && house.Chest.Inventory != null && !house.Chest.Inventory.IsEmpty)
				{
					allAvailable.AddRange(house.Chest.Inventory.ItemStacksLookup);
				}
			}

			return allAvailable;
		}

		/// <summary>
		/// HasFuelPoints and HasMedsPoints return false with 0 points when their need is disabled.
		/// Otherwise the first config entry whose ElementID equals the item's uint ID supplies the
		/// points.
		/// </summary>
		private bool HasFuelPoints(Item p_item, out int p_fuelPoints)
		{
			p_fuelPoints = 0;

			if (!EnableFuelNeed)
			{
				return false;
			}

			foreach (ConsumptionItem itemDetails in Config.FuelItems)
			{
				if (itemDetails.Item.ElementID == p_item.ID.GetUintID())
				{
					p_fuelPoints = itemDetails.ConsumptionPoints;
					return true;
				}
			}

			return false;
		}

		private bool HasMedsPoints(Item p_item, out int p_medsPoints)
		{
			p_medsPoints = 0;
			
			if (!EnableMedsNeed)
			{
				return false;
			}

			foreach (ConsumptionItem itemDetails in Config.MedItems)
			{
				if (itemDetails.Item.ElementID == p_item.ID.GetUintID())
				{
					p_medsPoints = itemDetails.ConsumptionPoints;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Nutrition points are the effect's ValueToAdd times the config modifier times the perk
		/// multiplier, rounded. For example, 10 × 1.5 × 1.2 gives 18. A later effect with the same
		/// definition overwrites an earlier one.
		/// </summary>
		private bool HasNutritionOrWaterPoints(Item p_item, out int p_nutritionPoints, out int p_hydrationPoints)
		{
			p_nutritionPoints = 0;
			p_hydrationPoints = 0;

			if (p_item.ItemCategory.TypeID != Config.FoodType.ElementID)
			{
				return false;
			}

			if (p_item is not BufferItem bufferItem)
			{
				return false;
			}

			foreach (EffectWithParameters effect in bufferItem.Effects)
			{
				if (EnableNutritionNeed && effect.Definition == Config.AddNutritionEffectDefinition)
				{
					var effectParameters = (ExStatisticEffect.Parameters)effect.Parameters;
					p_nutritionPoints = Mathf.RoundToInt(effectParameters.ValueToAdd * Config.NutritionModifier * GetNutritionModifier());
				}
				else if (EnableHydrationNeed && effect.Definition == Config.AddHydrationEffectDefinition)
				{
					var effectParameters = (ExStatisticEffect.Parameters)effect.Parameters;
					p_hydrationPoints = Mathf.RoundToInt(effectParameters.ValueToAdd * Config.HydrationModifier * GetHydrationModifier());
				}
			}

			return p_nutritionPoints > 0 || p_hydrationPoints > 0;
		}

		/// <summary>
		/// Reports only clothing items with positive durability, and outputs the raw durability
		/// without any cap.
		/// </summary>
		private bool HasClothDurability(Item p_item, out float p_clothesDurability)
		{
			p_clothesDurability = 0f;
			if (!EnableClothingNeed)
			{
				return false;
			}

			if (p_item.ItemCategory.TypeID != Config.ClothType.ElementID)
			{
				return false;
			}

			if (p_item is not ClothItem clothHolder)
			{
				return false;
			}

			p_clothesDurability = clothHolder.Durability;
			return clothHolder.Durability > 0;
		}

		/// <summary>
		/// Runtime elements are removed first, then seven values are written under the config keys.
		/// Load must read the same keys with the same types.
		/// </summary>
		private void Save(ISaveRegisterController p_register)
		{
			p_register.RemoveAllRuntimeElements();

			p_register.SetValue<int>(Config.WaterskinAmountID, _waterskinsToAdd, true);
			p_register.SetValue<bool>(Config.EnableNutritionNeedID, EnableNutritionNeed, true);
			p_register.SetValue<bool>(Config.EnableMedsNeedID, EnableMedsNeed, true);
			p_register.SetValue<bool>(Config.EnableHydrationNeedID, EnableHydrationNeed, true);
			p_register.SetValue<bool>(Config.EnableFuelNeedID, EnableFuelNeed, true);
			p_register.SetValue<bool>(Config.EnableClothingNeedID, EnableClothingNeed, true);
			p_register.SetValue<bool>(Config.EnableHousingNeedID, EnableHousingNeed, true);
		}

		private void Load(ILoadRegisterController p_register)
		{
			// Reads back the exact keys and types Save wrote, restoring the waterskin counter and
			// every need toggle.
			_waterskinsToAdd = p_register.GetValue<int>(Config.WaterskinAmountID, true);
			EnableNutritionNeed = p_register.GetValue<bool>(Config.EnableNutritionNeedID, true);
			EnableMedsNeed = p_register.GetValue<bool>(Config.EnableMedsNeedID, true);
			EnableHydrationNeed = p_register.GetValue<bool>(Config.EnableHydrationNeedID, true);
			EnableFuelNeed = p_register.GetValue<bool>(Config.EnableFuelNeedID, true);
			EnableClothingNeed = p_register.GetValue<bool>(Config.EnableClothingNeedID, true);
			EnableHousingNeed = p_register.GetValue<bool>(Config.EnableHousingNeedID, true);
		}
	}
}
