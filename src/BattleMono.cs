/*
 * Hosts the battle scene's container of systems and drives it from Unity's lifecycle. Awake opens
 * two UIs, builds the systems, publishes the instance and binds each scene node to a player or
 * enemy grid slot. Start sets up the map, starts the container and the mode's battle logic, then
 * opens the remaining UIs. Update ticks the container every frame, and OnDestroy tears it down and
 * closes UI. Other code reaches systems through the static GetSystem, which reads the published
 * instance.
 */
using echo.common.container;
using echo.common.structures;
using System;
using UnityEngine;

public class BattleMono : MonoBehaviour
{
    public GroupNodes[] GroupNodes;
    public Color[] RareColors;
    public Transform UnitParent;
    private Container m_battle;
    public static BattleMono Instance { get; private set; }

    private void Awake()
    {
        UIManager.OpenUI<BattleInfoUI>();
        UIManager.OpenUI<BattleEffectUI>();
        InitSystems();
        // Set before the binding loops below because GetSystem reads Instance.
        Instance = this;
        // Group 0 holds player nodes and group 1 enemy nodes; a node's array index becomes its
        // grid slot index.
        Transform[] playerNodes = GroupNodes[0].Nodes;
        for (int i = 0; i < playerNodes.Length; i++)
        {
            GetSystem<GridSystem>().BindGridHandler(GridType.player, playerNodes[i].GetComponent<BaseGridHandler>(), i);
        }
        Transform[] enemyNodes = GroupNodes[1].Nodes;
        for (int j = 0; j < enemyNodes.Length; j++)
        {
            GetSystem<GridSystem>().BindGridHandler(GridType.enemy, enemyNodes[j].GetComponent<BaseGridHandler>(), j);
        }
    }

    private void Start()
    {
        AudioManager.Instance.PlayMusic("Kings Trailer");
        GetSystem<MapSystem>().SetupMap();
        // The container starts after the map exists and before the battle logic's Setup.
        m_battle.OnStart();
        GetSystem<BaseBattleLogic>().Setup();
        UIManager.OpenUI<KeepGridsUI>();
        UIManager.OpenUI<DamageStatisticUI>();
        UIManager.OpenUI<FateDetailUI>();
        UIManager.OpenUI<PlayerStatusUI>();
    }

    private void OnDestroy()
    {
        m_battle.OnDestroy();
        UIManager.CloseUI<BattleInfoUI>();
        UIManager.CloseUI<BattleEffectUI>();
        UIManager.CloseUI<KeepGridsUI>();
        UIManager.CloseUI<DamageStatisticUI>();
        UIManager.CloseUI<FateDetailUI>();
        UIManager.CloseUI<PlayerStatusUI>();
        UIManager.CloseUI<ShopUI>();
        UIManager.CloseUI<RoleDetailUI>();
    }

    private void Update()
    {
        m_battle.OnUpdate(Time.deltaTime);
        GetSystem<MapSystem>().DebugUpdate(Time.deltaTime);
    }

    public static T GetSystem<T>() where T : IAspect
    {
        // Valid only after Awake has set Instance.
        return Instance.m_battle.GetAspect<T>(null);
    }

    private void InitSystems()
    {
        m_battle = new Container();
        m_battle.AddAspect<EffectSystem>(null);
        m_battle.AddAspect<ProjectileSystem>(null);
        m_battle.AddAspect<HandleMsgSystem>(null);
        m_battle.AddAspect<PoolSystem>(null);
        m_battle.AddAspect<FateSystem>(null);
        m_battle.AddAspect<MapSystem>(null);
        m_battle.AddAspect<NavSystem>(null);
        m_battle.AddAspect<GridSystem>(null);
        switch (Singleton<ModeManager>.Instance.CurGameMode)
        {
            case GameMode.Endless:
                // Registered under BaseBattleLogic's name so lookups by the base type resolve to
                // this mode's logic.
                m_battle.AddAspect<EndlessBattleLogic>(typeof(BaseBattleLogic).Name);
                break;
            case GameMode.Explore:
                m_battle.AddAspect<ExploreBattleLogic>(typeof(BaseBattleLogic).Name);
                // Explore mode also adds the node map, dialog, trader and item systems.
                m_battle.AddAspect<ExploreSystem>();
                m_battle.AddAspect<DialogSystem>();
                m_battle.AddAspect<TraderSystem>();
                m_battle.AddAspect<ItemSystem>();
                break;
        }
    }
}
[Serializable]
public class GroupNodes
{
    public Transform[] Nodes;
}
