/*
 * Holds one run's battle progress: chapter, health, gold, experience, level, wave, win and loss
 * counts, shop and roster slots, and random seeds. The XmlIgnore lookup tables are not serialized;
 * instead both constructors rebuild them through ResetData. Each constructor then puts a count of
 * four for every level-1 role config into the card pool for its rarity. The parameterless
 * constructor leaves the run fields at their defaults, while the string constructor starts a fresh
 * run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;

public class BattleData
{
    public string ChapterId { get; set; }
    public int Hp { get; set; }
    public int Gold { get => gold; set => gold = value; }
    public int Exp { get; set; }
    public int Level { get; set; }
    public int Wave { get; set; }
    public int WinCount { get; set; }
    public int LoseCount { get; set; }

    public string[] Shops { get; set; }
    public string[] PlayerRoles { get; set; }
    public string[] KeepRoles { get; set; }

    public bool Locked { get; set; }
    public int ShopRandomSeed { get; set; }
    public int EnemyRandomSeed { get; set; }

    [XmlIgnoreAttribute]
    public Dictionary<int, int> ExpLevels;
    [XmlIgnoreAttribute]
    public Dictionary<int, int> LevelGolds;
    [XmlIgnoreAttribute]
    public Dictionary<int, int> WinGolds;
    [XmlIgnoreAttribute]
    public Dictionary<int, int> LoseGolds;
    [XmlIgnoreAttribute]
    public Dictionary<int, List<float>> Prioritys;
    [XmlIgnoreAttribute]
    public Dictionary<int, Dictionary<string, int>> CardPool;

    public bool NeedShowAD { get; set; }

    public bool LastWin { get; set; }

    private int gold;
    public float GoldRate = 0.1f;
    public BattleData()
    {
        ResetData();
        foreach (var item in ConfigManager.GetConfigList<RoleCfg>())
        {
            if (item.Level == 1)
            {
                int rare = item.Rare;
                // Rare must be 1 to 5 to match the CardPool keys created in ResetData; any other
                // value makes this indexer throw KeyNotFoundException.
                CardPool[rare][item.ID] = 4;
            }
        }
    }

    public BattleData(string id)
    {
        ResetData();
        ChapterId = id;
        Shops = new string[5];
        PlayerRoles = new string[GridSystem.NumPlayerGrid];
        KeepRoles = new string[GridSystem.NumKeepGrid];
        Level = 1;
        Exp = 0;
        Hp = 30;
        Gold = 1;
        Wave = 1;
        Locked = false;
        NeedShowAD = false;
        // The shop seed comes from the current millisecond (0 to 999) and the enemy seed from
        // Unity's random generator.
        ShopRandomSeed = DateTime.Now.Millisecond;
        EnemyRandomSeed = UnityEngine.Random.Range(0, int.MaxValue);

        foreach (var item in ConfigManager.GetConfigList<RoleCfg>())
        {
            if (item.Level == 1)
            {
                int rare = item.Rare;
                CardPool[rare][item.ID] = 4;
            }
        }
    }


    private void ResetData()
    {
        ExpLevels = new Dictionary<int, int>()
        {
           {0,0}, {1,1 }, {2,2 }, {3,4 }, {4,9 }, {5,21 }, {6,41 }, {7,71 }, {8,111}, {9,161}, {10,161},
        };

        LevelGolds = new Dictionary<int, int>()
        {
            {1 ,1 }, {2,2}, { 5,3 }, { 10,4}, {15,5 },
        };

        WinGolds = new Dictionary<int, int>()
        {
             {3 ,1 }, {6,2}, { 9,3},
        };

        LoseGolds = new Dictionary<int, int>()
        {
            {2,1 }, {4,2}, { 6,3},
        };

        // Each list for keys 1 to 10 sums to 100, and the lists grow from one to five entries as
        // the key rises.
        Prioritys = new Dictionary<int, List<float>>()
        {
            {1, new List<float> { 100} },
            {2, new List<float> { 70, 30} },
            {3, new List<float> {60, 35, 5} },
            {4, new List<float> {50, 35,15 } },
            {5, new List<float> {40, 35, 23, 2 } },
            {6, new List<float> {33, 30, 30, 7 } },
            {7, new List<float> {30, 30, 30, 10 } },
            {8, new List<float> {24, 30, 30, 15, 1 } },
            {9, new List<float> {22, 30, 25, 20, 3 } },
            {10, new List<float> {19, 25, 25, 25, 6} },
        };

        // There is one dictionary per rarity 1 to 5, mapping role ID to a count; the constructors
        // fill it after this reset.
        CardPool = new Dictionary<int, Dictionary<string, int>>()
        {
            {1, new Dictionary<string, int>() },
            {2, new Dictionary<string, int>() },
            {3, new Dictionary<string, int>() },
            {4, new Dictionary<string, int>() },
            {5, new Dictionary<string, int>() },
        };
    }
}
