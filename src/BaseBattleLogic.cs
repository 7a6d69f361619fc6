/*
 * Runs a round-based battle. ChangeBattleStage switches between the Wait, Attack and Result stage
 * handlers, and OnUpdate ticks the current stage. During Attack, OnUpdate also updates the living
 * roles of both camps and moves dead ones into DyingRoles until they can be reaped. When either
 * camp is empty in Attack, the battle switches to Result. HandleFightResult scores a round, clears
 * the role lists and advances the wave. The remaining methods manage the BattleData economy: gold
 * capped at 100, HP capped at 30, experience levels, a seeded shop refresh, and buying, upgrading
 * and selling units, with each change reported through MsgManager messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using echo.common.structures;
using echo.common.container;


public class BaseBattleLogic : Aspect, IUpdate, IStart, IDestroy
{
    public eBattleStage CurrentStage { get; set; }

    public BattleData BattleData { get; set; }

    /// <summary>
    /// Built in the constructor with only Wait, Attack and Result, so these are the only stage
    /// values besides None that CurrentStage may hold when it is looked up here.
    /// </summary>
    Dictionary<eBattleStage, BattleStage> BattleStage;

 
    /// <summary>
    /// Living roles per camp. OnUpdate removes a role from its list as soon as its PropertyGroup
    /// reports it dead.
    /// </summary>
    public List<Role> PlayerRoles;
    public List<Role> EnemyRoles;
    /// <summary>
    /// Dead roles that are still updated each frame until CanReap allows their model to be
    /// destroyed.
    /// </summary>
    public List<Role> DyingRoles;

    /// <summary>
    /// Returns a copy of the opposing camp's list, so callers can loop over it even if the source
    /// list changes meanwhile. Any camp other than Player is treated as the enemy side, so its
    /// targets are PlayerRoles.
    /// </summary>
    public List<Role> GetTargetRoles(eCamp camp)
    {
        if (camp == eCamp.Player)
        {
            return new List<Role>(EnemyRoles);
        }
        return new List<Role>(PlayerRoles);
    }

    /// <summary>
    /// Same-camp counterpart of GetTargetRoles, which also returns a copy.
    /// </summary>
    public List<Role> GetFriendRoles(eCamp camp)
    {
        if (camp == eCamp.Player)
        {
            return new List<Role>(PlayerRoles);
        }
        return new List<Role>(EnemyRoles);
    }

    public BaseBattleLogic()
    {
        BattleStage = new Dictionary<eBattleStage, BattleStage>
        {
            {eBattleStage.Wait, new WaitStage(this)},
            {eBattleStage.Attack, new AttackStage(this) },
            {eBattleStage.Result, new ResultStage(this) },
        };

        PlayerRoles = new List<Role>();
        EnemyRoles = new List<Role>();
        DyingRoles = new List<Role>();
    }

    /// <summary>
    /// Ends the outgoing stage before starting the new one. The None check skips OnStageEnd when no
    /// stage is active yet. Passing the current stage ends it and then starts it again.
    /// </summary>
    public void ChangeBattleStage(eBattleStage stage)
    {
        if (CurrentStage != eBattleStage.None) BattleStage[CurrentStage].OnStageEnd();

        CurrentStage = stage;

        BattleStage[CurrentStage].OnStageStart();
    }

    /// <summary>
    /// Runs in this order each frame: stage update, role updates (Attack only), dying-role updates
    /// in any stage, then the end-of-fight check.
    /// </summary>
    public virtual void OnUpdate(float deltaTime)
    {
        if (CurrentStage != eBattleStage.None) BattleStage[CurrentStage].OnStageUpdate();

        if (CurrentStage == eBattleStage.Attack)
        {
            for (int i = 0; i < PlayerRoles.Count; i++)
            {
                var role = PlayerRoles[i];
                if (role.PropertyGroup.IsDead)
                {
                    DyingRoles.Add(role);
                    // Swap-with-last removal: the last role is copied into slot i, the tail is
                    // dropped, and i-- makes the loop revisit slot i so the moved role is also
                    // checked. For example, [A,B,C] with A dead becomes [C,B], and C is checked
                    // next. Role order is not kept.
                    PlayerRoles[i--] = PlayerRoles[PlayerRoles.Count - 1];
                    PlayerRoles.RemoveAt(PlayerRoles.Count - 1);

                    continue;
                }
                role.Update();
            }

            for (int i = 0; i < EnemyRoles.Count; i++)
            {
                var role = EnemyRoles[i];
                if (role.PropertyGroup.IsDead)
                {
                    DyingRoles.Add(role);
                    EnemyRoles[i--] = EnemyRoles[EnemyRoles.Count - 1];
                    EnemyRoles.RemoveAt(EnemyRoles.Count - 1);

                    continue;
                }

                role.Update();
            }
        }

        // Dying roles keep updating whatever the stage. Once CanReap is true, their model is
        // destroyed and they leave the list by the same swap-with-last step.
        for (int i = 0; i < DyingRoles.Count; i++)
        {
            var role = DyingRoles[i];
            if (role.CanReap)
            {
                role.DestroyModel();
                DyingRoles[i--] = DyingRoles[DyingRoles.Count - 1];
                DyingRoles.RemoveAt(DyingRoles.Count - 1);

                continue;
            }

            DyingRoles[i].Update();
        }

        if (CurrentStage == eBattleStage.Attack)
        {
            // This runs after the removal loops, so a role that died this frame already counts as
            // gone.
            if (PlayerRoles.Count <= 0 || EnemyRoles.Count <= 0)
            {
                ChangeBattleStage(eBattleStage.Result);
            }
        }

    }

    /// <summary>
    /// Slot i of the saved PlayerRoles goes to PlayerGrids[i], and slot i of KeepRoles goes to
    /// KeepGrids[i]. A null or empty ID leaves that grid slot untouched. The grid arrays must be at
    /// least as long as the saved arrays.
    /// </summary>
    protected void LoadBattleData(BattleData oldData)
    {
        BattleData = oldData;

        for (int i = 0; i < BattleData.PlayerRoles.Length; i++)
        {
            if (BattleData.PlayerRoles[i] != null && BattleData.PlayerRoles[i] != "")
            {
                Role role = new Role();
                role.OnInit(ConfigManager.GetConfigByID<RoleCfg>(BattleData.PlayerRoles[i]));

                BattleMono.GetSystem<GridSystem>().PlayerGrids[i].Item = role;
            }
        }

        for (int i = 0; i < BattleData.KeepRoles.Length; i++)
        {
            if (BattleData.KeepRoles[i] != null && BattleData.KeepRoles[i] != "")
            {
                Role role = new Role();
                role.OnInit(ConfigManager.GetConfigByID<RoleCfg>(BattleData.KeepRoles[i]));

                BattleMono.GetSystem<GridSystem>().KeepGrids[i].Item = role;
            }
        }

    }

    public virtual void Setup()
    {
        PlayerRoles.Clear();
        EnemyRoles.Clear();
        DyingRoles.Clear();

        // A fresh BattleData built from the string "1" replaces any previous one.
        BattleData = new BattleData(1.ToString());
    }

    public virtual void Clear()
    {
        // Resets the grids, the map and BattleData but leaves the role lists alone. Restart pairs
        // this with Setup so both are reset before "BattleRestart" is sent.
        BattleMono.GetSystem<GridSystem>().Clear();
        BattleMono.GetSystem<MapSystem>().ResetMap();

        BattleData = new BattleData(1.ToString());
    }

    public void Restart()
    {
        Clear();
        Setup();
        Singleton<MsgManager>.Instance.SendMessage("BattleRestart");
      
    }

    public virtual void GameWinContinue()
    {
        StartRound();
    }

    public virtual void StartRound()
    {
        ChangeBattleStage(eBattleStage.Wait);
    }

    public virtual void StartFight()
    {
        ChangeBattleStage(eBattleStage.Attack);
    }

    public virtual bool HandleFightResult()
    {
        // Any role left in EnemyRoles means a loss. An empty EnemyRoles counts as a win even when
        // PlayerRoles is also empty.
        if (EnemyRoles.Count > 0)
        {
            int count = 0;
            foreach (var item in EnemyRoles)
            {
                // The HP penalty is the sum of the remaining enemies' config levels. For example,
                // enemies of level 1 and 2 remove 3 HP.
                count += item.Config.Level;
            }
            // Win and loss streaks reset each other, so only one of them is non-zero after any
            // round.
            BattleData.WinCount = 0;
            BattleData.LoseCount++;
            RemoveHP(count);

            foreach (var item in EnemyRoles)
            {
                if (!item.PropertyGroup.IsDead)
                    item.SetState(eActionState.Cheer);
            }

            foreach (var item in PlayerRoles)
            {
                if (!item.PropertyGroup.IsDead)
                    item.SetState(eActionState.Idle);
            }

            Singleton<AudioManager>.Instance.PlayOnce("Battle_Lose");
            BattleData.LastWin = false;
        }
        else
        {
            BattleData.LoseCount = 0;
            BattleData.WinCount++;

            foreach (var item in PlayerRoles)
            {
                if (!item.PropertyGroup.IsDead)
                    item.SetState(eActionState.Cheer);
            }

            foreach (var item in EnemyRoles)
            {
                if (!item.PropertyGroup.IsDead)
                    item.SetState(eActionState.Idle);
            }

            Singleton<AudioManager>.Instance.PlayOnce("Battle_Win");
            BattleData.LastWin = true;
        }

        // Clearing the lists stops OnUpdate from updating these roles. The wave advances on both
        // outcomes.
        PlayerRoles.Clear();
        EnemyRoles.Clear();
        DyingRoles.Clear();

        BattleData.Wave++;

        return BattleData.LastWin;
    }

    public virtual void GainFixedInCome()
    {

    }

    public virtual void AwardFightPrizes(bool lastWin)
    {
        // lastWin is not read here. AddExp refuses at the level cap, in which case no experience
        // is granted.
        AddExp(1);

    }

    public void CheckFreshShop()
    {
        // A locked shop skips exactly one refresh and unlocks. Otherwise FreshShop runs, which
        // also clears Locked.
        if(!BattleData.Locked)
        FreshShop();
        else
            BattleData.Locked = false;
    }

    public virtual void CheckBattleResult()
    {
        // Only the loss path is checked here. The HP floor of 0 in RemoveHP makes <= 0 the same as
        // == 0.
        if (BattleData.Hp <= 0)
        {
            GameLose();
        }
    }

    public virtual List<EnemyCreateData> SetupEnemyRoleData()
    {
        return new List<EnemyCreateData>();
    }

    public virtual void GameWin()
    {
        var ui = UIManager.OpenUI<BattleResultUI>();
        ui.Setup(true);
    }

    public virtual void GameLose()
    {
        var ui = UIManager.OpenUI<BattleResultUI>();
        ui.Setup(false);
    }

    public virtual int GetCurProgress()
    {
        return 0;
    }

    public virtual int GetMaxProgress()
    {
        return 0;
    }

    public virtual void FreshShop()
    {
        // Seeding from ShopRandomSeed makes each refresh reproducible from BattleData. The global
        // Random state is saved first so other users of UnityEngine.Random are unaffected.
        UnityEngine.Random.State oldState;
        oldState = UnityEngine.Random.state;
        UnityEngine.Random.InitState(BattleData.ShopRandomSeed);

        // Five shop slots, each rolled independently and announced by index through
        // "RefreshShopItem".
        for (int i = 0; i < 5; i++)
        {
            int resultQulity = 1;

            // The roll in 0..99 walks the weights for the current level, subtracting each weight
            // it reaches and raising the quality by one. With weights [60,30,10], a roll of 75
            // gives 75-60 = 15, which is below 30, so quality is 2. A roll of 95 gives 35 and then
            // 5, so quality is 3.
            int sum = UnityEngine.Random.Range(0, 100);

            for (int j = 0; j < BattleData.Prioritys[BattleData.Level].Count; j++)
            {
                if (sum >= BattleData.Prioritys[BattleData.Level][j])
                {
                    sum -= (int)BattleData.Prioritys[BattleData.Level][j];
                    resultQulity++;
                }
                else
                {
                    break;
                }
            }

            // Each card ID appears as many times as its pool count, so draws are weighted by
            // remaining copies; an empty tier pool leaves the slot empty.
            List<string> list = new List<string>();
            foreach (var item in BattleData.CardPool[resultQulity].Keys)
            {
                for (int j = 0; j < BattleData.CardPool[resultQulity][item]; j++)
                {
                    list.Add(item);
                }
            }

            // If the pool for the rolled quality is empty, the slot becomes null.
            string id = list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)] : null;
            BattleData.Shops[i] = id;

          
            Singleton<MsgManager>.Instance.SendMessage("RefreshShopItem", i);
        }

        // The hash of the state after drawing becomes the next seed, so successive refreshes
        // differ while staying reproducible.
        BattleData.ShopRandomSeed = UnityEngine.Random.state.GetHashCode();
        UnityEngine.Random.state = oldState;

        BattleData.Locked = false;
    }

    public virtual void Btn_AddExp()
    {

        // Gold is taken only when AddExp accepts, so nothing is charged at the level cap.
        if (CheckCoin(5))
        {

            if (AddExp(5))
            {
                RemoveCoin(5);
            }

        }
        else
        {
            UIManager.ShowTip(TextManager.GetText("UI_NoGold"));
            Singleton<MsgManager>.Instance.SendMessage("行为阻挡");
        }
    }

    public virtual void Btn_FreshShop()
    {
        // Costs 2 gold, rerolls all five slots and opens the shop UI.
        if (CheckCoin(2))
        {
            RemoveCoin(2);
            FreshShop();
            UIManager.OpenUI<ShopUI>();
        }
        else
        {
            UIManager.ShowTip(TextManager.GetText("UI_NoGold"));
            Singleton<MsgManager>.Instance.SendMessage("行为阻挡");
        }
    }

    public virtual void BuyGrid(int index, Vector3 pos)
    {
        var cfg = ConfigManager.GetConfigByID<RoleCfg>(BattleData.Shops[index]);
        // The config's Rare value is used as the price.
        var price = cfg.Rare;

        if (CheckCoin(price))
        {
            // Gold is spent and the slot nulled only after GridSystem places the role in the keep
            // area. A failure shows the full-grid tip.
            if (BattleMono.GetSystem<GridSystem>().AddRoleToPlayerKeep(BattleData.Shops[index], pos))
            {
                RemoveCoin(price);
                BattleData.Shops[index] = null;

            
                Singleton<MsgManager>.Instance.SendMessage("RefreshShopItem", index);

                Singleton<MsgManager>.Instance.SendMessage("RefreshShopPurchaseItem", cfg);
            }
            else
            {
                Singleton<MsgManager>.Instance.SendMessage("行为阻挡");

                UIManager.ShowTip(TextManager.GetText("UI_FullGrids"));
            }

        }
        else
        {
            UIManager.ShowTip(TextManager.GetText("UI_NoGold"));
            Singleton<MsgManager>.Instance.SendMessage("行为阻挡");
        }
    }

    public virtual void BurGridAndUpgrade(int index)
    {
        var cfg = ConfigManager.GetConfigByID<RoleCfg>(BattleData.Shops[index]);
        var price = cfg.Rare;

        if (CheckCoin(price))
        {
            // Same flow as BuyGrid, but GridSystem tries to upgrade an existing role instead of
            // placing a new one.
            if (BattleMono.GetSystem<GridSystem>().CheckAndUpgradeRole(BattleData.Shops[index]))
            {
                RemoveCoin(price);
                BattleData.Shops[index] = null;

                Singleton<MsgManager>.Instance.SendMessage("RefreshShopItem", index);
                Singleton<MsgManager>.Instance.SendMessage("RefreshShopPurchaseItem", cfg);
            }
            else
            {
                Singleton<MsgManager>.Instance.SendMessage("行为阻挡");
                UIManager.ShowTip(TextManager.GetText("UI_FullGrids"));
            }

        }
        else
        {
            UIManager.ShowTip(TextManager.GetText("UI_NoGold"));
            Singleton<MsgManager>.Instance.SendMessage("行为阻挡");
        }
    }

    public virtual int GetSellPrice(Role role)
    {
        int level = role.Config.Level ;

        // Level 1 refunds its Rare price, level 2 sells for 3, and every other level sells for 5.
        switch (level)
        {
            case 1: return role.Config.Rare;
            case 2: return 3;
            default: return 5;
        }

    }

    public virtual int GetInterestCoin()
    {
        // Interest is the floored gold times the rate, capped at 5. At a rate of 0.1, 37 gold
        // gives 3 and 80 gold gives 5. The base rate of 0 always gives 0.
        return Mathf.Min(Mathf.FloorToInt((BattleData.Gold) * GetInterest()),5);
    }

    public virtual int GetFixedIncome()
    {
        return 1;
    }

    public virtual float GetInterest()
    {
        return 0;
    }

    public virtual void SellGrid(Role role)
    {
        // Removes the role's card object if there is one, then refunds the sell price through
        // AddCoin, which respects the 100-gold cap.
        Singleton<MsgManager>.Instance.SendMessage("RefreshPlayerTeamCount");
        if (role.Card != null)
            UnityEngine.Object.Destroy(role.Card);
        AddCoin(GetSellPrice(role));
    }

    public void WatchAdsDone()
    {
        // The integer Range excludes its upper bound, so the reward is 3, 4 or 5 gold.
        AddCoin(UnityEngine.Random.Range(3, 6));
    }

    public bool AddExp(int count)
    {
        // Level 10 is a hard cap checked before any experience is added.
        if (BattleData.Level >= 10)
        {
            UIManager.ShowTip(TextManager.GetText("UI_LevelMax"));
            Singleton<MsgManager>.Instance.SendMessage("行为阻挡");
            return false;
        }

  
        BattleData.Exp += count;
        int oldLv = BattleData.Level;
        // Exp is cumulative and compared against ExpLevels[Level], so one call can raise several
        // levels. With ExpLevels [2,6,12], Level 0 and adding 7, the level goes to 1 and then 2.
        // It stops at ExpLevels.Count - 1.
        while (BattleData.Level < BattleData.ExpLevels.Count - 1 && BattleData.Exp >= BattleData.ExpLevels[BattleData.Level])
        {
            BattleData.Level++;
        }

        if(BattleData.Level > oldLv)
        {
            Singleton<MsgManager>.Instance.SendMessage("RefreshPlayerTeamCount");
        }

        Singleton<MsgManager>.Instance.SendMessage("获得经验", count);

        Singleton<MsgManager>.Instance.SendMessage("RefreshPlayerExp");
     
        // Returns true even when no level was gained.
        return true;
    }

    public void AddCoin(int count)
    {
        // At 100 gold or more nothing is added and no message is sent. Otherwise the total is
        // clamped, so 98 + 5 gives 100.
        if (BattleData.Gold < 100)
        {
            BattleData.Gold += count;
            if (BattleData.Gold > 100) BattleData.Gold = 100;


            Singleton<MsgManager>.Instance.SendMessage("RefreshPlayerCoin");
            Singleton<MsgManager>.Instance.SendMessage("获得金币", count);
        }
    }

    public void RemoveCoin(int count)
    {
        BattleData.Gold -= count;
        // Gold never goes below 0. Callers check CheckCoin before spending.
        BattleData.Gold = Mathf.Max(BattleData.Gold, 0);

        
        Singleton<MsgManager>.Instance.SendMessage("消耗金币", count);
        Singleton<MsgManager>.Instance.SendMessage("RefreshPlayerCoin");
    }
    public void AddHP(int amount)
    {
        BattleData.Hp += amount;
        // HP is capped at 30.
        if (BattleData.Hp > 30) BattleData.Hp = 30;

        Singleton<MsgManager>.Instance.SendMessage("RefreshPlayerHP");
    }

    public void RemoveHP(int amount)
    {
        BattleData.Hp -= amount;
        // Floors HP at 0, which CheckBattleResult treats as a loss.
        if (BattleData.Hp < 0) BattleData.Hp = 0;

        Singleton<MsgManager>.Instance.SendMessage("RefreshPlayerHP");
    }

    public bool CheckCoin(int count)
    {
        return BattleData.Gold >= count;
    }

    public virtual int GetNextTurnCoin()
    {
        return 1;
    }

    public virtual void OnStart()
    {

    }

    public virtual void OnDestroy()
    {
     
    }
}
