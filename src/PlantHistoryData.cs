/*
 * Plain record of a plant's quality level, money lost and gained, explore count and two flags, all
 * set together by Init.
 */
using System;
using Framework.Utils.SingletonTemplate;
using Game;
using Game.Data;
using UnityEngine;
using Random = System.Random;

public class PlantHistoryData
{
  public EQualityLevel qualityLevel;
  public int lostMoney;
  public bool isMinLostMoney;
  public int exploreCount;
  public bool isMaxQuality;
  public int getMoney;
  /// <summary>
  /// The parameter order differs from the field order: getMoney comes third and isMinLostMoney
  /// comes last.
  /// </summary>
  public void Init(EQualityLevel qualityLevel,int lostMoney,int getMoney,int exploreCount,bool isMaxQuality,bool isMinLostMoney)
  {
    this.qualityLevel = qualityLevel;
    this.lostMoney = lostMoney;
    this.getMoney = getMoney;
    this.exploreCount = exploreCount;
    this.isMaxQuality = isMaxQuality;
    this.isMinLostMoney = isMinLostMoney;
  }
}
