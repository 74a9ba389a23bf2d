/*
 * Holds the tuning for upgrade costs and effects, reading the upgrade levels from
 * GameManager.Instance. Each cost compounds as CostBase × (1 + rate)^level and is truncated, so
 * level 2 at 0.1 costs 60 (50 × 1.21 = 60.5). Effects grow linearly: coin level 3 gives CoinBase ×
 * 1.3.
 */
using UnityEngine;
using TalraTia.Tech;

[CreateAssetMenu(fileName = "IncrementalDefinition", menuName = "Data/IncrementalDefinition")]
public class IncrementalDefinition : ScriptableObject
{
    public int CostBase = 50;
    public int CoinBase = 1;
    public int OfflineEarningBase = 50;

    public float AccuracyCost = 0.1f;
    public float AccuracyValue = 0.01f;
    
    public float CoinBonusCost = 0.1f;
    public float CoinBonusValue = 0.1f;
    
    public float OfflineEarningsCost = 0.1f;
    public float OfflineEarningsValue = 0.1f;

    public int MaxOfflineSpan = 24;
    
    
    
    public int CurrentAccuracyCost => (int) (CostBase * Mathf.Pow(AccuracyCost + 1, GameManager.Instance.AccuracyLevel));
    
    public int CurrentCoinCost => (int) (CostBase * Mathf.Pow(CoinBonusCost + 1, GameManager.Instance.CoinsLevel));
    
    public int CurrentOfflineCost => (int) (CostBase * Mathf.Pow(OfflineEarningsCost + 1, GameManager.Instance.OfflineLevel));
    

    /// <summary>
    /// Accuracy grows by AccuracyValue per level up to level 100, and is 1 above that.
    /// </summary>
    public float CurrentAccuracy => GameManager.Instance.AccuracyLevel <= 100 ? AccuracyValue * GameManager.Instance.AccuracyLevel : 1;

    public float CurrentCoinBonus => CoinBase * (1+ CoinBonusValue * GameManager.Instance.CoinsLevel);

    public float CurrentOfflineEarnings => OfflineEarningBase * (1+OfflineEarningsValue * GameManager.Instance.OfflineLevel);

    public int OfflineEarnings
    {
        get
        {
            int value = 0;
            long now = System.DateTime.Now.ToFileTime();
            var time = System.DateTime.FromFileTime(now);

            Debug.Log(now);
            Debug.Log(time);
            
            // There are no earnings unless the current time is later than the stored OfflineTime.
            // The tick difference is divided as integers first, so partial seconds are dropped
            // before the conversion to hours.
            if (now > GameManager.Instance.OfflineTime)
            {

                // File-time ticks are 100 ns, so dividing by TicksPerSecond gives seconds and by
                // 3600 gives hours; 2.5 hours at 55 per hour pays 137.
                var offlineSpan =  (now - GameManager.Instance.OfflineTime)/System.TimeSpan.TicksPerSecond/3600f;
                
                // Time beyond MaxOfflineSpan hours is dropped: 30 hours away counts as 24.
                if (offlineSpan > MaxOfflineSpan)
                {
                    offlineSpan = MaxOfflineSpan;
                }

                value = (int)(offlineSpan * CurrentOfflineEarnings);
            }
            
            return value;
        }
    }
}
