/*
 * Loads the game data with GameData.Init and checks it in two ways. First, fixed values are read
 * back from the data. Second, cross-references among cars, colors, decals, races and store ids
 * must all resolve, with every store id priced through Unibiller. The remaining tests check single
 * parts against that data or on their own: special offer variants, boss group progress, race
 * opponents and decal rewards, InstancePool sizing, the Price save format, gear perfect windows,
 * the session's won-race count, best-time saving and text labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void GameDataLoadsEveryValue()
    {
        GameData.Init();
        GameData data = GameData.instance;

        Assert.True(data.fixedStep);
        Assert.Equal(10, data.mechanic.fullRefillCost);
        Assert.Equal(1.15f, data.mechanic.helpPowerMultiplier);
        Assert.Equal(3.5f, data.tutorialData.changedTooFastDuration);
        Assert.False(data.GetLevelData(1).refillFuel);
        Assert.Equal(150, data.GetLevelData(2).xpToNextLevel);
        Assert.Equal(1200, data.GetLevelData(99).xpToNextLevel);
        Assert.Contains("\nThanks for playing!", data.creditsJoined);

        CarData car = data.GetCar("51");
        Assert.Equal("Hyperion", car.displayName);
        Assert.Equal(800, car.price.PremiumCurrency);
        Assert.Equal(2500, car.GetDecal("2").price.Cash);
        Assert.Equal(1200f, car.stats.Power);
        EngineProfile.GearData gear = car.GetEngineProfile(5).gears[1];
        Assert.Equal(7050, gear.OverRPM);
        Assert.Equal(44f, gear.minSpeed);
        // The expected color is built from 0-255 channels scaled to Unity's 0-1 range.
        Assert.Equal(new Color(200 / 255f, 30 / 255f, 30 / 255f), data.GetColor(1).bodyColor);

        TierData tier2 = data.tiers[1];
        RaceData rookie = tier2.zoneRaceGroup.GetRace(ZoneRaceData.Rank.Rookie);
        Assert.Equal(RaceDistance.Half, rookie.distance);
        // Tier and Variant come from where the race sits in the data: the tier at index 1 gives
        // Tier 2.
        Assert.Equal(2, rookie.Tier);
        Assert.Equal(RaceVariant.Zone, rookie.Variant);
        Assert.Equal(new Reward(1125, 0, 40), rookie.winReward);
        Assert.Equal(-150f, tier2.difficulty.challengingTime);
        // Ranking races are ProgressableRaceData; race 4 is at step 4 and has a fixed opponent.
        ProgressableRaceData ranking = (ProgressableRaceData)tier2.influenceRaceGroup.races[4];
        Assert.Equal(new[] { 4, 2, (int)RaceVariant.Influence }, new[] { ranking.step, ranking.Tier, (int)ranking.Variant });
        Assert.Equal("Marco", ranking.GetOpponent().Name);
        DailyRaceData daily = data.dailyRaces[6];
        Assert.Equal(new[] { 7, 5, 35 }, new[] { daily.day, daily.Tier, daily.winReward.PremiumCurrency });

        ShopData.Item item = data.shopData.items["cash_2"];
        // A shop item's amount and free amount add up as Rewards.
        Assert.Equal(new Reward(33000, 0, 0), item.amount + item.freeAmount);
        // GetItemsByType returns the premium items in this order.
        Assert.Equal(new[] { "gold_1", "gold_2", "gold_3" }, data.shopData.GetItemsByType(CurrencyType.Premium).Select(i => i.id));
        Assert.Equal("refill", data.shopData.items["gold_3"].extra);
        Assert.Equal(6.99f, data.shopData.bossCarReferenceCosts[4]);
        Assert.Equal("72", data.shopData.starterPacks[2].carId);
        Assert.Equal(CurrencyType.Premium, data.shopData.starterPacks[2].currency1.type);
    }

    [Fact]
    public void DataReferencesResolve()
    {
        GameData.Init();
        GameData data = GameData.instance;
        Unibiller.Initialise();

        // These car ids must exist in the data.
        foreach (string id in new[] { "51", "66", "67", "68", "69", "70" })
            Assert.NotNull(data.GetCar(id));
        foreach (CarData car in data.cars)
        {
            Assert.All(car.colorIds, id => Assert.NotNull(data.GetColor(id)));
            Assert.All(car.decals, d => Assert.NotNull(data.GetDecal(d.decalId)));
            // Every car needs engine profiles for levels 0 to 5.
            for (int level = 0; level <= 5; level++)
                Assert.NotNull(car.GetEngineProfile(level));
        }

        // Covers every race of each tier's three groups, each tier's modified race, the daily
        // races and the tutorial races. Races without an opponent are skipped.
        var races = data.tiers.SelectMany(t => t.zoneRaceGroup.races.Concat(t.influenceRaceGroup.races).Concat(t.bossRaceGroup.races).Append(t.modifiedRace))
            .Concat(data.dailyRaces).Concat(data.tutorialRaces);
        foreach (RaceData race in races.Where(r => r.opponent != null))
            Assert.NotNull(data.GetCar(race.opponent.carParams.id));
        foreach (TierData tier in data.tiers)
        {
            Assert.All(tier.bossRaceGroup.bossCarIds, id => Assert.NotNull(data.GetCar(id)));
            // At least step 4, so ranking race index 4, used above, is part of every ladder.
            Assert.True(tier.influenceRaceGroup.MaxStep >= 4);
        }

        ShopData shop = data.shopData;
        // Store ids are every shop item, every starter pack, the cash, gold and combo variants of
        // each special item, and the fixed purchase ids.
        var ids = shop.items.Keys.Concat(shop.starterPacks.Select(p => p.id))
            .Concat(shop.specialItems.Keys.SelectMany(id => new[] { id + "_cash", id + "_gold", id + "_combo" }))
            .Concat(new[] { "ext_fuel", "unlimited_fuel", "bosscar_1", "bosscar_2", "bosscar_3", "bosscar_4", "bosscar_5" });
        // The ?. turns an unknown id into null, and null > 0 is false, so a missing item fails
        // with its id as the message.
        Assert.All(ids, id => Assert.True(Unibiller.GetPurchasableItemById(id)?.priceInLocalCurrency > 0, id));
    }

    [Fact]
    public void SpecialOfferVariantFollowsWhatThePlayerLacks()
    {
        GameData.Init();
        ShopData.SpecialItem offer = GameData.instance.shopData.GetSpecialItemForTier(4);

        // Both arguments at zero pick the combo variant, a large first argument picks gold, and a
        // positive second argument picks cash.
        Assert.Equal("special_2_combo", offer.GetCurrentVariantId(0, 0));
        Assert.Equal("special_2_gold", offer.GetCurrentVariantId(1000000, 0));
        Assert.Equal("special_2_cash", offer.GetCurrentVariantId(0, 1000));
        Assert.Equal(new Reward(0, 90, 0), offer.GetCurrentVariantAmount(1000000, 0));
        // The combo variant's amount is the Reward that GetRewardById stores for its id.
        Assert.Equal(offer.GetRewardById("special_2_combo"), offer.GetCurrentVariantAmount(0, 0));
    }

    [Fact]
    public void BossGroupCompletionFollowsProgress()
    {
        GameData.Init();
        SaveManager.Create();
        RaceManager.Create();
        BossRaceGroup group = GameData.instance.tiers[0].bossRaceGroup;

        // At step 0: boss 0, step 0 of 1, not last. At step 2: step 1 of 2, last. At step 3, past
        // the end: no race, boss index 2, completion [2, 2, 1].
        Assert.Equal(0, group.CurrentBoss);
        Assert.Equal(new[] { 0, 1, 0 }, Completion(group));
        group.CurrentTotalStep = 2;
        Assert.Equal(new[] { 1, 2, 1 }, Completion(group));
        Assert.Equal("66", group.CarIdFromBoss(group.CurrentBoss));
        group.CurrentTotalStep = 3;
        Assert.Null(group.GetCurrentRace());
        Assert.Equal(2, group.CurrentBoss);
        Assert.Equal(new[] { 2, 2, 1 }, Completion(group));
    }

    static int[] Completion(BossRaceGroup group)
    {
        BossCompletion c = group.GetCurrentBossCompletion();
        return new[] { c.currentStep, c.totalSteps, c.isLast ? 1 : 0 };
    }

    [Fact]
    public void DecalRewardsAndOpponentsComeFromTheData()
    {
        GameData.Init();
        RaceData raceData = GameData.instance.tiers[4].bossRaceGroup.races[0];
        // Only the car id and decal id are set, and this same object is passed to the Race.
        CarParams player = new CarParams { id = "51", decalId = "2" };

        Race race = new Race(raceData, player);
        Assert.Equal("Titan", race.opponent.Name);
        Assert.Equal("3", race.opponent.currentDecal);
        Assert.Same(GameData.instance.GetColor(3), race.opponent.currentColor);
        Assert.Equal(new Reward(100, 0, 0), race.GetDecalReward());
        // Changing the decal after the Race was built changes the reward, so the reward is worked
        // out from the params at call time.
        player.decalId = "6";
        Assert.Equal(new Reward(1000, 5, 50), race.GetDecalReward());

        // A zone opponent is drawn from the shared names and from car "1"'s colors and decals, so
        // only membership is checked.
        Race zone = new Race(GameData.instance.tiers[0].zoneRaceGroup.GetRace(ZoneRaceData.Rank.Amateur), player);
        Assert.Contains(zone.opponent.Name, GameData.instance.opponentNames);
        Assert.Contains(zone.opponent.currentColor.id, GameData.instance.GetCar("1").colorIds);
        Assert.NotNull(GameData.instance.GetCar("1").GetDecal(zone.opponent.currentDecal));
    }

    [Fact]
    public void InstancePoolTopsUpToItsSizeAndKeepsWhatItHolds()
    {
        var prefab = new GameObject("Item");
        prefab.AddComponent<PoolItem>();
        var pool = new GameObject("Pool").AddComponent<InstancePool>();
        pool.prefabs = new[] { prefab };

        // Init(3) fills three instances; the later Init(1) leaves the size at three, since the
        // pool only tops up.
        pool.Init(3);
        Assert.Equal(3, pool.Size);
        pool.Init(1);
        Assert.Equal(3, pool.Size);
    }

    [Fact]
    public void PriceSaveRoundTrips()
    {
        GameData.Init();
        Price price = GameData.instance.GetCar("51").GetDecal("3").price;

        // The save form is cash, a dot, then premium: "0.50" is 0 cash and 50 premium, which is
        // why the loaded price has a premium price.
        Assert.Equal("0.50", price.GetSave());
        Assert.True(Price.LoadFrom(price.GetSave()).HasPremiumPrice());
        Price loaded = Price.LoadFrom("150.20");
        Assert.Equal(new[] { 150, 20 }, new[] { loaded.Cash, loaded.PremiumCurrency });
        Assert.Equal("150.20", loaded.GetSave());
    }

    [Fact]
    public void LoadedGearScalesItsPerfectWindow()
    {
        GameData.Init();
        CarGear gear = new CarGear();
        gear.SetData(GameData.instance.GetCar("1").GetEngineProfile(0).gears[0]);

        Assert.Equal(new[] { 1000, 4350, 5250, 5750, 6150, 7000 }, new[] { gear.minRPM, gear.earlyRPM, gear.goodRPM, gear.perfectRPM, gear.perfectMaxRPM, gear.maxRPM });
        Assert.Equal(36f, gear.maxSpeed);
        gear.ScalePerfect(0.5f);
        // Scaling by 0.5 turns the 400-wide perfect window 5750-6150 into a 200-wide one around
        // the same 5950 center, 5850-6050. goodRPM moves to 5849, one below the new start.
        Assert.Equal(new[] { 5849, 5850, 6050 }, new[] { gear.goodRPM, gear.perfectRPM, gear.perfectMaxRPM });
    }

    [Fact]
    public void WonRaceCountWrapsAroundTheBuffer()
    {
        RaceData race = new RaceData();

        for (int i = 0; i < 3; i++)
            GameSessionInfo.RaceCompleted(race, true);
        // Three races can't fill a five-race window, so the count is null.
        Assert.Null(GameSessionInfo.GetWonRaceCountIn(5));

        // Nine more, of which only i = 7 and 8 are won, make 12 in all. The last five (i = 4 to 8)
        // hold 2 wins. The last ten add the first batch's final race, a win, to these nine, making
        // 3.
        for (int i = 0; i < 9; i++)
            GameSessionInfo.RaceCompleted(race, i >= 7);
        Assert.Equal(2, GameSessionInfo.GetWonRaceCountIn(5));
        Assert.Equal(3, GameSessionInfo.GetWonRaceCountIn(10));
        Assert.True(GameSessionInfo.IsLastRaceWon());
    }

    [Fact]
    public void BestTimesSurviveTheProfileSave()
    {
        // Every tier slot starts empty so that only the times set below are saved.
        for (int i = 0; i < ProfileData.tierBestTimes.Length; i++)
            ProfileData.tierBestTimes[i] = new BestTimePair();
        Assert.True(ProfileData.overallBestTime.TrySetBest(RaceDistance.Quarter, 12500));
        // A slower time is refused, and the best stays at 12500.
        Assert.False(ProfileData.overallBestTime.TrySetBest(RaceDistance.Quarter, 13000));
        Assert.True(ProfileData.overallBestTime.TrySetBest(RaceDistance.Half, 20100));
        Assert.True(ProfileData.tierBestTimes[2].TrySetBest(RaceDistance.Quarter, 11900));
        string save = ProfileData.GetSaveString();

        ProfileData.overallBestTime = new BestTimePair();
        ProfileData.tierBestTimes[2] = new BestTimePair();
        // Wiping the values and loading the save string brings them back, and the half time never
        // set in tier slot 2 comes back as 0.
        ProfileData.Load(save);

        Assert.Equal(new[] { 12500, 20100, 11900, 0 }, new[] { ProfileData.overallBestTime.BestQuarterTime, ProfileData.overallBestTime.BestHalfTime,
            ProfileData.tierBestTimes[2].BestQuarterTime, ProfileData.tierBestTimes[2].BestHalfTime });
    }

    [Fact]
    public void LabelsShowTheirTexts()
    {
        GameData.Init();
        ResultsPlayerDisplay display = CreationHelper.Spawn<ResultsPlayerDisplay>("Prefabs/ResultsPlayerDisplay");
        // 12345 ms shows as "12.345s", and the true flag shows WINNER.
        display.Set(0.5f, "PLAYER", 12345, true);
        TextMesh result = display.resultDisplay.GetComponent<TextMesh>();

        Assert.Equal("12.345s", display.timeDisplay.text);
        Assert.Equal("WINNER", result.text);
        // Clearing the text and refreshing the font writes it again from its string id.
        result.text = "";
        StringManager.RefreshCurrentFont();
        Assert.Equal("WINNER", result.text);
        // Refresh fills the id's text with its argument; an unknown id shows the id itself.
        display.resultDisplay.Refresh("dealer_tier", "3");
        Assert.Equal("Tier 3", result.text);
        display.resultDisplay.RefreshWithId("no_such_id");
        Assert.Equal("no_such_id", result.text);
    }
}
